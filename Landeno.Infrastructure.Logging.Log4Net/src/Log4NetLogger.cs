/*
 * Adapts the project's ILogger to a log4net ILog by forwarding each call to the matching level.
 * Overloads that take an exception reorder their arguments, because ILog expects the message first
 * and the exception second.
 */
using System;
using log4net;

namespace Landeno.Infrastructure.Logging.Log4Net
{
	internal class Log4NetLogger : ILogger
	{
		private readonly ILog _logger;

		public string Name => _logger.Logger.Name;

		public Log4NetLogger(ILog logger)
		{
			_logger = logger;
		}

		public void Debug(string msg)
		{
			_logger.Debug(msg);
		}

		public void Debug(Exception ex)
		{
			// The exception goes in as the message object, not as the exception argument, so
			// log4net renders it as the message text.
			_logger.Debug(ex);
		}

		public void Debug(Exception ex, string msg)
		{
			_logger.Debug(msg, ex);
		}

		public void Debugf(string format, params object[] items)
		{
			_logger.DebugFormat(format, items);
		}

		public void Debugf(Exception ex, string format, params object[] items)
		{
			// string.Format runs before log4net checks whether Debug is enabled. Formatting cost
			// and any FormatException therefore occur even when the level is off. The same holds
			// for every formatted overload that takes an exception.
			_logger.Debug(string.Format(format, items), ex);
		}

		/// <summary>
		/// The verbosity argument is not used; these five overloads behave exactly like their
		/// counterparts without it.
		/// </summary>
		public void Debug(DebugVerbosity verbosity, string msg)
		{
			_logger.Debug(msg);
		}

		public void Debug(DebugVerbosity verbosity, Exception ex)
		{
			_logger.Debug(ex);
		}

		public void Debug(DebugVerbosity verbosity, Exception ex, string msg)
		{
			_logger.Debug(msg, ex);
		}

		public void Debugf(DebugVerbosity verbosity, string format, params object[] items)
		{
			_logger.DebugFormat(format, items);
		}

		public void Debugf(DebugVerbosity verbosity, Exception ex, string format, params object[] items)
		{
			_logger.Debug(string.Format(format, items), ex);
		}

		public void Info(string msg)
		{
			_logger.Info(msg);
		}

		/// <summary>
		/// InfoFormat leaves formatting to log4net, unlike the exception-taking formatted
		/// overloads.
		/// </summary>
		public void Infof(string format, params object[] items)
		{
			_logger.InfoFormat(format, items);
		}

		public void Warn(string msg)
		{
			_logger.Warn(msg);
		}

		public void Warnf(string format, params object[] items)
		{
			_logger.WarnFormat(format, items);
		}

		public void Warn(Exception ex, string msg)
		{
			_logger.Warn(msg, ex);
		}

		public void Warnf(Exception ex, string format, params object[] items)
		{
			_logger.Warn(string.Format(format, items), ex);
		}

		public void Error(string msg)
		{
			_logger.Error(msg);
		}

		public void Error(Exception ex)
		{
			_logger.Error(ex);
		}

		public void Error(Exception ex, string msg)
		{
			_logger.Error(msg, ex);
		}

		public void Errorf(string format, params object[] items)
		{
			_logger.ErrorFormat(format, items);
		}

		public void Errorf(Exception ex, string format, params object[] items)
		{
			_logger.Error(string.Format(format, items), ex);
		}

		public void Fatal(string msg)
		{
			_logger.Fatal(msg);
		}

		public void Fatal(Exception ex)
		{
			// As with Debug(Exception), the exception is passed as the message object.
			_logger.Fatal(ex);
		}

		public void Fatal(Exception ex, string msg)
		{
			_logger.Fatal(msg, ex);
		}

		public void Fatalf(string format, params object[] items)
		{
			_logger.FatalFormat(format, items);
		}

		public void Fatalf(Exception ex, string format, params object[] items)
		{
			_logger.Fatal(string.Format(format, items), ex);
		}
	}
}
