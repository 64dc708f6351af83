/*
 * Forwards a call to the wrapped logger when the configured level compares greater than or equal
 * to the call's level, using the LogLevel enum's underlying values, and drops it otherwise. Unlike
 * ExplicitLogLevelLogger, one setting lets a whole range of levels through rather than a single
 * one. The Debug overloads that take a verbosity forward through the plain Debug overloads, so the
 * verbosity does not reach the wrapped logger.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class LogLevelFilterLogger : ILogger
    {
        /// <summary>
        /// Threshold tested with &gt;= in every method; which levels pass depends on the order of
        /// the LogLevel members' values.
        /// </summary>
        private readonly LogLevel _logLevel;
        private readonly ILogger _logger;

        public LogLevelFilterLogger(ILogger logger, LogLevel logLevel)
        {
            _logger = logger;
            _logLevel = logLevel;
        }

        /// <summary>
        /// Read from the wrapped logger each time; the filter has no name of its own.
        /// </summary>
        public string Name { get { return _logger.Name; } }

        public void Debug(string msg)
        {
            // A dropped call returns before the inner logger runs, so its formatting and output
            // are skipped entirely.
            if (_logLevel >= LogLevel.Debug)
                _logger.Debug(msg);
        }

        public void Debug(Exception ex)
        {
            if (_logLevel >= LogLevel.Debug)
                _logger.Debug(ex);
        }

        public void Debug(Exception ex, string msg)
        {
            if (_logLevel >= LogLevel.Debug)
                _logger.Debug(ex, msg);
        }

        public void Debugf(string format, params object[] items)
        {
            // Format and items go through unformatted; string.Format only runs inside the inner
            // logger, and only for calls that pass the check.
            if (_logLevel >= LogLevel.Debug)
                _logger.Debugf(format, items);
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Debug)
                _logger.Debugf(ex, format, items);
        }

        public void Debug(DebugVerbosity verbosity, string msg)
        {
            // The verbosity argument stops here: this forwards the plain Debug(msg), so the inner
            // logger sees the same call as for a Debug without verbosity.
            if (_logLevel >= LogLevel.Debug)
                _logger.Debug(msg);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
            if (_logLevel >= LogLevel.Debug)
                _logger.Debug(ex);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
            if (_logLevel >= LogLevel.Debug)
                _logger.Debug(ex, msg);
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Debug)
                _logger.Debugf(format, items);
        }

        public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Debug)
                _logger.Debugf(ex, format, items);
        }

        public void Info(string msg)
        {
            // Each level's check uses its own LogLevel member, so one configured value can pass
            // Error calls while dropping Info calls, or the reverse, depending on how those
            // members are numbered.
            if (_logLevel >= LogLevel.Info)
                _logger.Info(msg);
        }

        public void Infof(string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Info)
                _logger.Infof(format, items);
        }

        public void Warn(string msg)
        {
            if (_logLevel >= LogLevel.Warn)
                _logger.Warn(msg);
        }

        public void Warnf(string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Warn)
                _logger.Warnf(format, items);
        }

        public void Warn(Exception ex, string msg)
        {
            if (_logLevel >= LogLevel.Warn)
                _logger.Warn(ex, msg);
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Warn)
                _logger.Warnf(ex, format, items);
        }

        public void Error(string msg)
        {
            if (_logLevel >= LogLevel.Error)
                _logger.Error(msg);
        }

        public void Error(Exception ex)
        {
            if (_logLevel >= LogLevel.Error)
                _logger.Error(ex);
        }

        public void Error(Exception ex, string msg)
        {
            if (_logLevel >= LogLevel.Error)
                _logger.Error(ex, msg);
        }

        public void Errorf(string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Error)
                _logger.Errorf(format, items);
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Error)
                _logger.Errorf(ex, format, items);
        }

        public void Fatal(string msg)
        {
            if (_logLevel >= LogLevel.Fatal)
                _logger.Fatal(msg);
        }

        public void Fatal(Exception ex)
        {
            if (_logLevel >= LogLevel.Fatal)
                _logger.Fatal(ex);
        }

        public void Fatal(Exception ex, string msg)
        {
            if (_logLevel >= LogLevel.Fatal)
                _logger.Fatal(ex, msg);
        }

        public void Fatalf(string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Fatal)
                _logger.Fatalf(format, items);
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
            if (_logLevel >= LogLevel.Fatal)
                _logger.Fatalf(ex, format, items);
        }
    }
}
