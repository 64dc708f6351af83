/*
 * Writes timestamped log lines to a caller-supplied TextWriter, in the same prefix layout as the
 * file logger, with the LogLevel name as the mode tag. Every public method formats its text if
 * needed and passes it, with an optional exception, to WriteToWriter. WriteToWriter builds the
 * prefix outside a lock and does the writes inside it. The writer is neither flushed nor closed
 * here; whoever supplied it keeps ownership and decides when output reaches its destination.
 */
using System;
using System.Globalization;
using System.IO;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class TextLogger : ILogger
    {
        /// <summary>
        /// This writer is shared with every other logger created by the same TextLoggerFactory.
        /// </summary>
        private readonly TextWriter _textWriter;
        /// <summary>
        /// The lock belongs to this instance. It orders writes made through this logger, but
        /// another TextLogger on the same writer locks a different object.
        /// </summary>
        private readonly object _syncRoot = new object();

        public TextLogger(TextWriter textWriter, string name)
        {
            this._textWriter = textWriter;
            this.Name = name;
        }

        private void WriteToWriter(String mode, String line, Exception ex)
        {
            // Nothing is written when both message and exception are absent; an empty message with
            // an exception still logs the exception.
            if (string.IsNullOrEmpty(line) && ex == null)
                return;

            var dtTime = DateTime.Now;
            string fmt_time = dtTime.ToString(CultureInfo.InvariantCulture);
            // The prefix ends in a colon and the output adds ": ", giving "time:[Error]:[Orders]::
            // text".
            var prefix = $"{fmt_time}:[{mode}]:[{Name}]:";
            // Holding the lock across all writes keeps a message and its exception together
            // against other calls on this instance.
            lock (_syncRoot)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    // WriteLine ends with the writer's own NewLine rather than a fixed \r\n.
                    this._textWriter.WriteLine("{0}: {1}", prefix, line);
                    if (ex != null)
                    {
                        // The exception text is written, then WriteLine(NewLine) outputs the
                        // newline twice, so one blank line follows the exception block.
                        this._textWriter.Write(ex.ToString());
                        this._textWriter.WriteLine(this._textWriter.NewLine);
                    }
                }
                else
                {
                    // The composite format calls the exception's ToString, so its type, message
                    // and stack trace follow the prefix on the same line.
                    this._textWriter.WriteLine("{0}: {1}", prefix, ex);
                }
            }
        }

        public string Name { get; private set; }

        public void Debug(string msg)
        {
            WriteToWriter(LogLevel.Debug.ToString(), msg, null);
        }

        public void Debug(Exception ex)
        {
            WriteToWriter(LogLevel.Debug.ToString(), null, ex);
        }

        public void Debug(Exception ex, string msg)
        {
            WriteToWriter(LogLevel.Debug.ToString(), msg, ex);
        }

        public void Debugf(string format, params object[] items)
        {
            // string.Format runs first, so a null format or a placeholder index past the items
            // throws before the lock and nothing is written.
            WriteToWriter(LogLevel.Debug.ToString(), string.Format(format, items), null);
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
            WriteToWriter(LogLevel.Debug.ToString(), string.Format(format, items), ex);
        }

        /// <summary>
        /// The verbosity is ignored here; these overloads behave like the plain Debug ones unless
        /// the logger is wrapped in VerbosityFilterLogger.
        /// </summary>
        public void Debug(DebugVerbosity verbosity, string msg)
        {
            WriteToWriter(LogLevel.Debug.ToString(), msg, null);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
            WriteToWriter(LogLevel.Debug.ToString(), null, ex);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
            WriteToWriter(LogLevel.Debug.ToString(), msg, ex);
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
            WriteToWriter(LogLevel.Debug.ToString(), string.Format(format, items), null);
        }

        public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
        {
            WriteToWriter(LogLevel.Debug.ToString(), string.Format(format, items), ex);
        }

        public void Info(string msg)
        {
            WriteToWriter(LogLevel.Info.ToString(), msg, null);
        }

        public void Infof(string format, params object[] items)
        {
            WriteToWriter(LogLevel.Info.ToString(), string.Format(format, items), null);
        }

        public void Warn(string msg)
        {
            WriteToWriter(LogLevel.Warn.ToString(), msg, null);
        }

        public void Warnf(string format, params object[] items)
        {
            WriteToWriter(LogLevel.Warn.ToString(), string.Format(format, items), null);
        }

        public void Warn(Exception ex, string msg)
        {
            WriteToWriter(LogLevel.Warn.ToString(), msg, ex);
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
            WriteToWriter(LogLevel.Warn.ToString(), string.Format(format, items), ex);
        }

        public void Error(string msg)
        {
            WriteToWriter(LogLevel.Error.ToString(), msg, null);
        }

        public void Error(Exception ex)
        {
            WriteToWriter(LogLevel.Error.ToString(), null, ex);
        }

        public void Error(Exception ex, string msg)
        {
            WriteToWriter(LogLevel.Error.ToString(), msg, ex);
        }

        public void Errorf(string format, params object[] items)
        {
            WriteToWriter(LogLevel.Error.ToString(), string.Format(format, items), null);
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
            WriteToWriter(LogLevel.Error.ToString(), string.Format(format, items), ex);
        }

        public void Fatal(string msg)
        {
            WriteToWriter(LogLevel.Fatal.ToString(), msg, null);
        }

        public void Fatal(Exception ex)
        {
            WriteToWriter(LogLevel.Fatal.ToString(), null, ex);
        }

        public void Fatal(Exception ex, string msg)
        {
            WriteToWriter(LogLevel.Fatal.ToString(), msg, ex);
        }

        public void Fatalf(string format, params object[] items)
        {
            WriteToWriter(LogLevel.Fatal.ToString(), string.Format(format, items), null);
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
            WriteToWriter(LogLevel.Fatal.ToString(), string.Format(format, items), ex);
        }
    }
}
