/*
 * Turns each logging call into a LogMessage and adds it to a queue shared with other loggers, so
 * the caller returns without waiting for output. A call is dropped before any work when the
 * configured severity compares greater than the call's severity. Otherwise the text is built on
 * the calling thread, and the entry is timestamped and enqueued. Whatever consumes the queue
 * decides where entries end up; this class only adds to it.
 */
using System;
using System.Collections.Concurrent;

namespace Landeno.Infrastructure.Logging.Impl
{
    internal class AsyncLogger : ILogger
    {
        /// <summary>
        /// Shared queue owned by the creating factory; every logger from that factory adds to the
        /// same instance, so entries from all of them interleave in the order Add is reached.
        /// </summary>
        private readonly BlockingCollection<LogMessage> _outputConsumer;
        /// <summary>
        /// Threshold severity; each method compares it with its own level using the enum's
        /// underlying values and lets the call through only when the threshold is not greater.
        /// </summary>
        private readonly LogSeverity _severity;

        public string Name { get; private set; }

        /// <summary>
        /// The queue reference is stored as given; the logger holds no other state, so instances
        /// are cheap and many can share one queue.
        /// </summary>
        public AsyncLogger(string name, LogSeverity severity, BlockingCollection<LogMessage> outputConsumer)
        {
            Name = name;
            _severity = severity;
            _outputConsumer = outputConsumer;
        }

        public void Debug(string msg)
        {
            // Returning before GenerateMessage means a filtered call costs one comparison and
            // allocates nothing.
            if (_severity > LogSeverity.Debug)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, msg, null));
        }

        public void Debug(Exception ex)
        {
            if (_severity > LogSeverity.Debug)
                return;

            // An exception-only call stores string.Empty as Message, so the entry carries an empty
            // text rather than null.
            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, string.Empty, ex));
        }

        public void Debug(Exception ex, string msg)
        {
            if (_severity > LogSeverity.Debug)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, msg, ex));
        }

        public void Debugf(string format, params object[] items)
        {
            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, string.Format(format, items), null));
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
            if (_severity > LogSeverity.Debug)
                return;

            // string.Format runs on the caller's thread before enqueueing, so a malformed format
            // string or a missing item throws here to the caller instead of reaching the queue
            // consumer.
            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, string.Format(format, items), ex));
        }

        /// <summary>
        /// The verbosity argument is ignored: these overloads produce exactly the same entry as the
        /// ones without it.
        /// </summary>
        public void Debug(DebugVerbosity verbosity, string msg)
        {
            if (_severity > LogSeverity.Debug)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, msg, null));
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
            if (_severity > LogSeverity.Debug)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, string.Empty, ex));
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
            if (_severity > LogSeverity.Debug)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, msg, ex));
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
            if (_severity > LogSeverity.Debug)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, string.Format(format, items), null));
        }

        public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
        {
            if (_severity > LogSeverity.Debug)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Debug, string.Format(format, items), ex));
        }

        public void Info(string msg)
        {
            if (_severity > LogSeverity.Info)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Info, msg, null));
        }

        public void Infof(string format, params object[] items)
        {
            if (_severity > LogSeverity.Info)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Info, string.Format(format, items), null));
        }

        /// <summary>
        /// Warn methods compare against LogSeverity.Warning; the enum member is Warning even though
        /// the method names use Warn.
        /// </summary>
        public void Warn(string msg)
        {
            if (_severity > LogSeverity.Warning)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Warning, msg, null));
        }

        public void Warnf(string format, params object[] items)
        {
            if (_severity > LogSeverity.Warning)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Warning, string.Format(format, items), null));
        }

        public void Warn(Exception ex, string msg)
        {
            if (_severity > LogSeverity.Warning)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Warning, msg, ex));
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
            if (_severity > LogSeverity.Warning)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Warning, string.Format(format, items), ex));
        }

        public void Error(string msg)
        {
            if (_severity > LogSeverity.Error)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Error, msg, null));
        }

        public void Error(Exception ex)
        {
            if (_severity > LogSeverity.Error)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Error, string.Empty, ex));
        }

        public void Error(Exception ex, string msg)
        {
            if (_severity > LogSeverity.Error)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Error, msg, ex));
        }

        public void Errorf(string format, params object[] items)
        {
            if (_severity > LogSeverity.Error)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Error, string.Format(format, items), null));
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
            if (_severity > LogSeverity.Error)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Error, string.Format(format, items), ex));
        }

        public void Fatal(string msg)
        {
            if (_severity > LogSeverity.Fatal)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Fatal, msg, null));
        }

        public void Fatal(Exception ex)
        {
            if (_severity > LogSeverity.Fatal)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Fatal, string.Empty, ex));
        }

        public void Fatal(Exception ex, string msg)
        {
            if (_severity > LogSeverity.Fatal)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Fatal, msg, ex));
        }

        public void Fatalf(string format, params object[] items)
        {
            if (_severity > LogSeverity.Fatal)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Fatal, string.Format(format, items), null));
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
            if (_severity > LogSeverity.Fatal)
                return;

            _outputConsumer.Add(GenerateMessage(LogSeverity.Fatal, string.Format(format, items), ex));
        }

        /// <summary>
        /// Timestamp is taken with local DateTime.Now at call time, not when the consumer writes
        /// the entry, so queued entries keep the moment they were logged even if output lags
        /// behind.
        /// </summary>
        private LogMessage GenerateMessage(LogSeverity severity, string msg, Exception ex)
        {
            return new LogMessage
            {
                LoggerName = Name,
                Exception = ex,
                Message = msg,
                Severity = severity,
                Timestamp = DateTime.Now
            };
        }
    }
}
