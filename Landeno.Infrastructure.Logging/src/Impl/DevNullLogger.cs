/*
 * Accepts every logging call and does nothing with it: no formatting, no output and no exception.
 * Only the name given at construction is kept, so code that reads Name still sees it.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class DevNullLogger : ILogger
    {
        public DevNullLogger(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Set once in the constructor; it is the logger's only state.
        /// </summary>
        public string Name { get; private set; }

        public void Debug(string msg)
        {
        }

        public void Debug(Exception ex)
        {
        }

        public void Debug(Exception ex, string msg)
        {
        }

        /// <summary>
        /// Neither format nor items are touched, so a malformed format string that would throw from
        /// string.Format in other loggers passes silently here.
        /// </summary>
        public void Debugf(string format, params object[] items)
        {
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
        }

        /// <summary>
        /// The verbosity overloads ignore all arguments just like the rest; every level returns at
        /// once.
        /// </summary>
        public void Debug(DebugVerbosity verbosity, string msg)
        {
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
        }

        public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
        {
        }

        public void Info(string msg)
        {
        }

        public void Infof(string format, params object[] items)
        {
        }

        public void Warn(string msg)
        {
        }

        public void Warnf(string format, params object[] items)
        {
        }

        public void Warn(Exception ex, string msg)
        {
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
        }

        public void Error(string msg)
        {
        }

        public void Error(Exception ex)
        {
        }

        public void Error(Exception ex, string msg)
        {
        }

        public void Errorf(string format, params object[] items)
        {
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
        }

        public void Fatal(string msg)
        {
        }

        public void Fatal(Exception ex)
        {
        }

        public void Fatal(Exception ex, string msg)
        {
        }

        public void Fatalf(string format, params object[] items)
        {
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
        }
    }
}
