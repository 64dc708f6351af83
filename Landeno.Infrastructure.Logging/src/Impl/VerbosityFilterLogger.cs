/*
 * Wraps another logger and drops debug messages that are more detailed than a configured
 * DebugVerbosity, passing everything else through unchanged. Only overloads that take a
 * DebugVerbosity are checked: a message passes when its level is at or below the limit in enum
 * order. With the limit at Normal, Significant and Normal messages reach the inner logger and
 * Chatty ones are dropped. Debug calls without a verbosity, and all Info, Warn, Error and Fatal
 * calls, always pass.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class VerbosityFilterLogger : ILogger
    {
        /// <summary>
        /// This is the upper bound for each call's verbosity. Chatty lets every debug level
        /// through; Significant lets only Significant through.
        /// </summary>
        private readonly DebugVerbosity _verbosity;
        private readonly ILogger _logger;

        public VerbosityFilterLogger(ILogger logger, DebugVerbosity verbosity)
        {
            this._logger = logger;
            this._verbosity = verbosity;
        }

        public void Debug(string msg)
        {
            _logger.Debug(msg);
        }

        public void Debug(Exception ex)
        {
            _logger.Debug(ex);
        }

        public void Debug(Exception ex, string msg)
        {
            _logger.Debug(ex, msg);
        }

        public void Debug(DebugVerbosity verbosity, string msg)
        {
            // The comparison uses enum order Significant < Normal < Chatty, so reordering that
            // enum changes which messages pass.
            if (this._verbosity >= verbosity)
                _logger.Debug(verbosity, msg);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex)
        {
            if (this._verbosity >= verbosity)
                _logger.Debug(verbosity, ex);
        }

        public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
        {
            if (this._verbosity >= verbosity)
                _logger.Debug(verbosity, ex, msg);
        }

        /// <summary>
        /// Formatting is left to the inner logger, so a dropped message never runs string.Format. A
        /// bad format only throws once its level passes.
        /// </summary>
        public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
        {
            if (this._verbosity >= verbosity)
                _logger.Debugf(verbosity, ex, format, items);
        }

        /// <summary>
        /// No verbosity is given, so there is no check and the call is always forwarded.
        /// </summary>
        public void Debugf(string format, params object[] items)
        {
            _logger.Debugf(format, items);
        }

        public void Debugf(Exception ex, string format, params object[] items)
        {
            _logger.Debugf(ex, format, items);
        }

        public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
        {
            if (this._verbosity >= verbosity)
                _logger.Debugf(verbosity, format, items);
        }

        public void Error(Exception ex, string msg)
        {
            _logger.Error(ex, msg);
        }

        public void Error(Exception ex)
        {
            _logger.Error(ex);
        }

        public void Error(string msg)
        {
            _logger.Error(msg);
        }

        public void Errorf(Exception ex, string format, params object[] items)
        {
            _logger.Errorf(ex, format, items);
        }

        public void Errorf(string format, params object[] items)
        {
            _logger.Errorf(format, items);
        }

        public void Fatal(Exception ex, string msg)
        {
            _logger.Fatal(ex, msg);
        }

        public void Fatal(Exception ex)
        {
            _logger.Fatal(ex);
        }

        public void Fatal(string msg)
        {
            _logger.Fatal(msg);
        }

        public void Fatalf(string format, params object[] items)
        {
            _logger.Fatalf(format, items);
        }

        public void Fatalf(Exception ex, string format, params object[] items)
        {
            _logger.Fatalf(ex, format, items);
        }

        public void Info(string msg)
        {
            _logger.Info(msg);
        }

        public void Infof(string format, params object[] items)
        {
            _logger.Infof(format, items);
        }

        /// <summary>
        /// Reports the inner logger's name, so the wrapper leaves no trace in output.
        /// </summary>
        public string Name
        {
            get { return _logger.Name; }
        }

        public void Warn(Exception ex, string msg)
        {
            _logger.Warn(ex, msg);
        }

        public void Warn(string msg)
        {
            _logger.Warn(msg);
        }

        public void Warnf(string format, params object[] items)
        {
            _logger.Warnf(format, items);
        }

        public void Warnf(Exception ex, string format, params object[] items)
        {
            _logger.Warnf(ex, format, items);
        }
    }
}
