/*
 * Formats each logging call into one line of text and passes it synchronously to a caller-supplied
 * delegate. Every overload funnels into SendToCallback with the level name, the message and the
 * exception; format overloads run string.Format first. Nothing is filtered by level. The delegate
 * runs on the caller's thread, so whatever it does, including any exception it throws, happens
 * inside the logging call.
 */
using System;
using System.Globalization;

namespace Landeno.Infrastructure.Logging.Impl
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets another application domain hold a proxy to this logger
    /// instead of a serialized copy.
    /// </summary>
    public class CallbackLogger : MarshalByRefObject, ILogger
    {
        /// <summary>
        /// Receives each finished line; any thread-safety it needs is its own, since this class
        /// adds none.
        /// </summary>
        private readonly Action<string> _callback;

        public string Name { get; private set; }

        public CallbackLogger(string name, Action<string> callback)
        {
            Name = name;
            _callback = callback;
        }

        private void SendToCallback(string mode, string line, Exception ex)
        {
            // Calls with neither text nor exception produce no output at all, for example
            // Info("").
            if (string.IsNullOrEmpty(line) && ex == null) return;

            // Invariant culture keeps the timestamp layout the same whatever the thread's culture;
            // the time itself is local.
            var time = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            var preface = $"{time}:[{mode}]:[{Name}]:";
            // Worked example: Name "Db", mode "Info", line "ready" and no exception give
            // "<time>:[Info]:[Db]:: ready"; the colon doubles because the preface already ends in
            // one. With an exception as well, its ToString follows after a CRLF; with only an
            // exception, it takes the place of the text.
            if (!string.IsNullOrEmpty(line))
                _callback(ex == null ? $"{preface}: {line}" : $"{preface}: {line}\r\n{ex}");
            else
                _callback($"{preface}: {ex}");
        }

        public void Debug(string msg)
        {
            // The level label is the LogLevel member's name as given by ToString, so
            // LogLevel.Debug yields "Debug".
            SendToCallback(LogLevel.Debug.ToString(), msg, null);
        }

        public void Debug(Exception ex)
        {
            SendToCallback(LogLevel.Debug.ToString(), null, ex);
        }

        public void Debug(Exception ex, string msg)
        {
            SendToCallback(LogLevel.Debug.ToString(), msg, ex);
        }

        public void Debugf(string format, params object[] items)
        {
            // string.Format runs before SendToCallback, so a malformed format string throws to the
            // caller and nothing is sent.
            SendToCallback(LogLevel.Debug.ToString(), string.Format(format, items), null);
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
            SendToCallback(LogLevel.Debug.ToString(), string.Format(format, items), ex);
        }

        /// <summary>
        /// The verbosity argument is not used; the line is identical to the one from the plain
        /// Debug overload.
        /// </summary>
        public void Debug(DebugVerbosity verbosity, string msg)
        {
            SendToCallback(LogLevel.Debug.ToString(), msg, null);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
            SendToCallback(LogLevel.Debug.ToString(), null, ex);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
            SendToCallback(LogLevel.Debug.ToString(), msg, ex);
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
            SendToCallback(LogLevel.Debug.ToString(), string.Format(format, items), null);
        }

        public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
        {
            SendToCallback(LogLevel.Debug.ToString(), string.Format(format, items), ex);
        }

        public void Info(string msg)
        {
            SendToCallback(LogLevel.Info.ToString(), msg, null);
        }

        public void Infof(string format, params object[] items)
        {
            SendToCallback(LogLevel.Info.ToString(), string.Format(format, items), null);
        }

        public void Warn(string msg)
        {
            SendToCallback(LogLevel.Warn.ToString(), msg, null);
        }

        public void Warnf(string format, params object[] items)
        {
            SendToCallback(LogLevel.Warn.ToString(), string.Format(format, items), null);
        }

        public void Warn(Exception ex, string msg)
        {
            SendToCallback(LogLevel.Warn.ToString(), msg, ex);
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
            SendToCallback(LogLevel.Warn.ToString(), string.Format(format, items), ex);
        }

        public void Error(string msg)
        {
            SendToCallback(LogLevel.Error.ToString(), msg, null);
        }

        public void Error(Exception ex)
        {
            SendToCallback(LogLevel.Error.ToString(), null, ex);
        }

        public void Error(Exception ex, string msg)
        {
            SendToCallback(LogLevel.Error.ToString(), msg, ex);
        }

        public void Errorf(string format, params object[] items)
        {
            SendToCallback(LogLevel.Error.ToString(), string.Format(format, items), null);
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
            SendToCallback(LogLevel.Error.ToString(), string.Format(format, items), ex);
        }

        public void Fatal(string msg)
        {
            SendToCallback(LogLevel.Fatal.ToString(), msg, null);
        }

        public void Fatal(Exception ex)
        {
            SendToCallback(LogLevel.Fatal.ToString(), null, ex);
        }

        public void Fatal(Exception ex, string msg)
        {
            SendToCallback(LogLevel.Fatal.ToString(), msg, ex);
        }

        public void Fatalf(string format, params object[] items)
        {
            SendToCallback(LogLevel.Fatal.ToString(), string.Format(format, items), null);
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
            SendToCallback(LogLevel.Fatal.ToString(), string.Format(format, items), ex);
        }
    }
}
