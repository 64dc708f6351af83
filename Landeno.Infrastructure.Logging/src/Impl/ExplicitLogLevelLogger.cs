/*
 * Passes a call to the wrapped logger only when the call's level equals the configured level
 * exactly, and drops it otherwise. Unlike a threshold filter, it lets no other levels through:
 * configured as Warn, it forwards Warn and Warnf but drops Error and Fatal as well as Debug and
 * Info. The wrapped logger then applies its own rules to whatever gets through.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class ExplicitLogLevelLogger : ILogger
    {
        /// <summary>
        /// A single level, tested for equality in every method; no ordering between levels is used
        /// here.
        /// </summary>
        private readonly LogLevel _logLevel;
        /// <summary>
        /// Inner logger that receives every call whose level matches, with all arguments unchanged.
        /// </summary>
        private readonly ILogger _logger;

        public ExplicitLogLevelLogger(ILogger logger, LogLevel logLevel)
        {
            _logger = logger;
            _logLevel = logLevel;
        }

        /// <summary>
        /// Read from the inner logger on each access, so the wrapper has no name of its own.
        /// </summary>
        public string Name { get { return _logger.Name; } }

        public void Debug(string msg)
        {
            // Example: a logger configured with LogLevel.Debug forwards here but drops every Info,
            // Warn, Error and Fatal call.
            if (_logLevel == LogLevel.Debug)
                _logger.Debug(msg);
        }

        public void Debug(Exception ex)
        {
            if (_logLevel == LogLevel.Debug)
                _logger.Debug(ex);
        }

        public void Debug(Exception ex, string msg)
        {
            if (_logLevel == LogLevel.Debug)
                _logger.Debug(ex, msg);
        }

        public void Debug(DebugVerbosity verbosity, string msg)
        {
            // Verbosity is forwarded as given, so the inner logger decides whether to use it.
            if (_logLevel == LogLevel.Debug)
                _logger.Debug(verbosity, msg);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
            if (_logLevel == LogLevel.Debug)
                _logger.Debug(verbosity, ex);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
            if (_logLevel == LogLevel.Debug)
                _logger.Debug(verbosity, ex, msg);
        }

        public void Debugf(string format, params object[] items)
        {
            // Formatting is left to the inner logger; a dropped call never runs string.Format, so
            // a bad format string can only throw when the level matches.
            if (_logLevel == LogLevel.Debug)
                _logger.Debugf(format, items);
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
            if (_logLevel == LogLevel.Debug)
                _logger.Debugf(ex, format, items);
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
            if (_logLevel == LogLevel.Debug)
                _logger.Debugf(verbosity, format, items);
        }

        public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
        {
            if (_logLevel == LogLevel.Debug)
                _logger.Debugf(verbosity, ex, format, items);
        }

        /// <summary>
        /// Error calls pass only for LogLevel.Error; a logger configured with LogLevel.Fatal does
        /// not forward them.
        /// </summary>
        public void Error(string msg)
        {
            if (_logLevel == LogLevel.Error)
                _logger.Error(msg);
        }

        public void Error(Exception ex)
        {
            if (_logLevel == LogLevel.Error)
                _logger.Error(ex);
        }

        public void Error(Exception ex, string msg)
        {
            if (_logLevel == LogLevel.Error)
                _logger.Error(ex, msg);
        }

        public void Errorf(string format, params object[] items)
        {
            if (_logLevel == LogLevel.Error)
                _logger.Errorf(format, items);
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
            if (_logLevel == LogLevel.Error)
                _logger.Errorf(ex, format, items);
        }

        public void Fatal(string msg)
        {
            if (_logLevel == LogLevel.Fatal)
                _logger.Fatal(msg);
        }

        public void Fatal(Exception ex)
        {
            if (_logLevel == LogLevel.Fatal)
                _logger.Fatal(ex);
        }

        public void Fatal(Exception ex, string msg)
        {
            if (_logLevel == LogLevel.Fatal)
                _logger.Fatal(ex, msg);
        }

        public void Fatalf(string format, params object[] items)
        {
            if (_logLevel == LogLevel.Fatal)
                _logger.Fatalf(format, items);
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
            if (_logLevel == LogLevel.Fatal)
                _logger.Fatalf(ex, format, items);
        }

        public void Info(string msg)
        {
            if (_logLevel == LogLevel.Info)
                _logger.Info(msg);
        }

        public void Infof(string format, params object[] items)
        {
            if (_logLevel == LogLevel.Info)
                _logger.Infof(format, items);
        }

        public void Warn(string msg)
        {
            if (_logLevel == LogLevel.Warn)
                _logger.Warn(msg);
        }

        public void Warn(Exception ex, string msg)
        {
            if (_logLevel == LogLevel.Warn)
                _logger.Warn(ex, msg);
        }

        public void Warnf(string format, params object[] items)
        {
            if (_logLevel == LogLevel.Warn)
                _logger.Warnf(format, items);
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
            if (_logLevel == LogLevel.Warn)
                _logger.Warnf(ex, format, items);
        }
    }
}
