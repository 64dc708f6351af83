/*
 * Fans each logging call out to an array of inner loggers, forwarding the same arguments to the
 * same overload on each in array order. It adds no filtering or formatting of its own, so each
 * inner logger applies its own level rules and output format. Calls are synchronous: the composite
 * returns after the last inner logger returns.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class CompositeLogger : ILogger
    {
        /// <summary>
        /// Held as given rather than copied, so later changes to the caller's array show up here;
        /// an empty array makes every call a no-op, and a null element throws when it is reached.
        /// </summary>
        private readonly ILogger[] _innerLoggers;

        /// <summary>
        /// Name belongs to the composite itself and need not match the inner loggers' names.
        /// </summary>
        public CompositeLogger(string name, ILogger[] innerLoggers)
        {
            Name = name;
            _innerLoggers = innerLoggers;
        }

        public string Name { get; private set; }

        public void Debug(string msg)
        {
            // If an inner logger throws, the exception escapes and the loggers after it in the
            // array do not get this message.
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debug(msg);
        }

        public void Debug(Exception ex)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debug(ex);
        }

        public void Debug(Exception ex, string msg)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debug(ex, msg);
        }

        public void Debugf(string format, params object[] items)
        {
            // Format and items are passed through unformatted, so string.Format runs once in each
            // inner logger that does not filter the call, and a malformed format string may throw
            // from the first such logger.
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debugf(format, items);
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debugf(ex, format, items);
        }

        public void Debug(DebugVerbosity verbosity, string msg)
        {
            // Verbosity is passed on unchanged, so each inner logger decides whether it is used.
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debug(verbosity, msg);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debug(verbosity, ex);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debug(verbosity, ex, msg);
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debugf(verbosity, format, items);
        }

        public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Debugf(verbosity, ex, format, items);
        }

        public void Info(string msg)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Info(msg);
        }

        public void Infof(string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Infof(format, items);
        }

        public void Warn(string msg)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Warn(msg);
        }

        public void Warnf(string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Warnf(format, items);
        }

        public void Warn(Exception ex, string msg)
        {
            // Each overload maps one-to-one onto the same overload of the inner loggers, so the
            // composite offers exactly the shapes ILogger offers.
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Warn(ex, msg);
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Warnf(ex, format, items);
        }

        public void Error(string msg)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Error(msg);
        }

        public void Error(Exception ex)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Error(ex);
        }

        public void Error(Exception ex, string msg)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Error(ex, msg);
        }

        public void Errorf(string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Errorf(format, items);
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Errorf(ex, format, items);
        }

        public void Fatal(string msg)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Fatal(msg);
        }

        public void Fatal(Exception ex)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Fatal(ex);
        }

        public void Fatal(Exception ex, string msg)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Fatal(ex, msg);
        }

        public void Fatalf(string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Fatalf(format, items);
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
            foreach (var innerLogger in _innerLoggers)
                innerLogger.Fatalf(ex, format, items);
        }
    }
}
