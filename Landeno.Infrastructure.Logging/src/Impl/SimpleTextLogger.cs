/*
 * Appends timestamped log lines to a text file. Writers take turns through a named system mutex
 * derived from the file path, so logger instances in this or other processes that use the same
 * path do not interleave. Every public method funnels into WriteToFile with a mode tag from the
 * LogLevel name, the message (formatted first for the "f" variants) and an optional exception. The
 * file is opened, appended and closed on each call, and neither a file handle nor the mutex is
 * held between calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class SimpleTextLogger : ILogger
    {
        /// <summary>
        /// The path is passed to File.AppendAllText on every write, so a relative path resolves
        /// against the current directory at the time of each write.
        /// </summary>
        private readonly string _filename;
        /// <summary>
        /// This is the hex MD5 of the path string. It is equal for all loggers built with an
        /// identical string, but paths that differ only in case or separators get different names
        /// and so different mutexes.
        /// </summary>
        private readonly string _mutexName;

        public SimpleTextLogger(string filename, string name)
        {
            // Hashing turns any path into a fixed 32-character name: 16 bytes at two hex digits
            // each, with BitConverter's dashes stripped. This keeps separators and path length out
            // of the mutex name.
            MD5 md5 = MD5.Create();
            var f = md5.ComputeHash(Encoding.UTF8.GetBytes(filename));
            this._mutexName = BitConverter.ToString(f).Replace("-", string.Empty);
            this._filename = filename;
            this.Name = name;
        }

        private void WriteToFile(String mode, String line, Exception ex)
        {
            // Nothing is written when both message and exception are absent; an empty message with
            // an exception still logs the exception.
            if (string.IsNullOrEmpty(line) && ex == null)
                return;

            var dtTime = DateTime.Now;
            // Invariant culture gives the same month/day/year and 24-hour time layout whatever the
            // machine's locale.
            string fmt_time = dtTime.ToString(CultureInfo.InvariantCulture);
            // The prefix ends in a colon and the output adds ": ", so a line reads like
            // "time:[Warn]:[Orders]:: text".
            var prefix = $"{fmt_time}:[{mode}]:[{Name}]:";
            // Opening by name creates the mutex if it does not exist. Passing false means
            // ownership comes only from the WaitOne below. The using disposes the handle after the
            // finally has released it.
            using var mutex = new System.Threading.Mutex(false, _mutexName);
            bool haveMutex = false;
            try
            {
                // WaitOne without a timeout blocks until the file is free. AbandonedMutexException
                // means an earlier owner exited without releasing, but ownership still passes to
                // this thread, so the write goes ahead.
                try { haveMutex = mutex.WaitOne(); }
                catch (AbandonedMutexException) { haveMutex = true; }

                string outputLine;
                // With a message, any exception follows on its own line. Without a message, the
                // exception text takes the message's place after the prefix.
                if (!string.IsNullOrEmpty(line))
                {
                    outputLine = $"{prefix}: {line}\r\n";
                    if (ex != null)
                        outputLine += $"{ex}\r\n";
                }
                else
                {
                    outputLine = $"{prefix}: {ex}\r\n";
                }

                // Creates the file if it is absent and always ends lines with \r\n. Any IO
                // exception reaches the caller after the finally has released the mutex.
                File.AppendAllText(_filename, outputLine);
            }
            finally
            {
                // Releases only when acquired, because ReleaseMutex on a mutex this thread does
                // not own throws.
                if (haveMutex) mutex.ReleaseMutex();
            }
        }

        public string Name { get; private set; }

        public void Debug(string msg)
        {
            WriteToFile(LogLevel.Debug.ToString(), msg, null);
        }

        public void Debug(Exception ex)
        {
            WriteToFile(LogLevel.Debug.ToString(), null, ex);
        }

        public void Debug(Exception ex, string msg)
        {
            WriteToFile(LogLevel.Debug.ToString(), msg, ex);
        }

        /// <summary>
        /// string.Format runs before WriteToFile, so a null format or a placeholder index past the
        /// items throws here and nothing is written.
        /// </summary>
        public void Debugf(string format, params object[] items)
        {
            WriteToFile(LogLevel.Debug.ToString(), string.Format(format, items), null);
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
            WriteToFile(LogLevel.Debug.ToString(), string.Format(format, items), ex);
        }

        /// <summary>
        /// The verbosity is ignored, so these overloads write exactly like the plain Debug ones.
        /// Filtering comes only from wrapping this logger in VerbosityFilterLogger.
        /// </summary>
        public void Debug(DebugVerbosity verbosity, string msg)
        {
            WriteToFile(LogLevel.Debug.ToString(), msg, null);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
            WriteToFile(LogLevel.Debug.ToString(), null, ex);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
            WriteToFile(LogLevel.Debug.ToString(), msg, ex);
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
            WriteToFile(LogLevel.Debug.ToString(), string.Format(format, items), null);
        }

        public void Debugf(DebugVerbosity verbosity, Exception ex, string format,
            params object[] items)
        {
            WriteToFile(LogLevel.Debug.ToString(), string.Format(format, items), ex);
        }

        public void Info(string msg)
        {
            WriteToFile(LogLevel.Info.ToString(), msg, null);
        }

        public void Infof(string format, params object[] items)
        {
            WriteToFile(LogLevel.Info.ToString(), string.Format(format, items), null);
        }

        /// <summary>
        /// The mode tag is "Warn", taken from the LogLevel name.
        /// </summary>
        public void Warn(string msg)
        {
            WriteToFile(LogLevel.Warn.ToString(), msg, null);
        }

        public void Warnf(string format, params object[] items)
        {
            WriteToFile(LogLevel.Warn.ToString(), string.Format(format, items), null);
        }

        public void Warn(Exception ex, string msg)
        {
            WriteToFile(LogLevel.Warn.ToString(), msg, ex);
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
            WriteToFile(LogLevel.Warn.ToString(), string.Format(format, items), ex);
        }

        public void Error(string msg)
        {
            WriteToFile(LogLevel.Error.ToString(), msg, null);
        }

        public void Error(Exception ex)
        {
            WriteToFile(LogLevel.Error.ToString(), null, ex);
        }

        public void Error(Exception ex, string msg)
        {
            WriteToFile(LogLevel.Error.ToString(), msg, ex);
        }

        public void Errorf(string format, params object[] items)
        {
            WriteToFile(LogLevel.Error.ToString(), string.Format(format, items), null);
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
            WriteToFile(LogLevel.Error.ToString(), string.Format(format, items), ex);
        }

        public void Fatal(string msg)
        {
            WriteToFile(LogLevel.Fatal.ToString(), msg, null);
        }

        public void Fatal(Exception ex)
        {
            WriteToFile(LogLevel.Fatal.ToString(), null, ex);
        }

        public void Fatal(Exception ex, string msg)
        {
            WriteToFile(LogLevel.Fatal.ToString(), msg, ex);
        }

        public void Fatalf(string format, params object[] items)
        {
            WriteToFile(LogLevel.Fatal.ToString(), string.Format(format, items), null);
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
            WriteToFile(LogLevel.Fatal.ToString(), string.Format(format, items), ex);
        }
    }
}
