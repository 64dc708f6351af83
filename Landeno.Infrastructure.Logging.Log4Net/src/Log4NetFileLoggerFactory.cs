/*
 * Wraps log4net loggers as ILogger instances that write to files. The static constructor gives
 * log4net a basic configuration. SetFilePath adds a root file appender. The overloads that take a
 * path attach an appender to a single named logger. Appenders are cached in a static dictionary
 * keyed by file path, so every logger pointed at the same path shares one appender. The
 * parameterless Create overloads throw until SetFilePath has stored a path.
 */
using System;
using System.Collections.Concurrent;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Landeno.Infrastructure.Logging.Log4Net
{
	public class Log4NetFileLoggerFactory : ILoggerFactory
	{
		/// <summary>
		/// Read only when an appender is first built, so changing it later leaves appenders already
		/// cached for a path unchanged.
		/// </summary>
		public static string LayoutPattern = "%d [%t] %-5p [%logger] - %m%n";
		protected static string GlobalLogFilePath;
		protected static ConcurrentDictionary<string, FileAppender> FileAppender = new ConcurrentDictionary<string, FileAppender>();

		static Log4NetFileLoggerFactory()
		{
			log4net.Config.BasicConfigurator.Configure();
		}

		public static void SetFilePath(string filePath)
		{
			GlobalLogFilePath = filePath;
			log4net.Config.BasicConfigurator.Configure(CreateFileAppender("FileAppender", filePath));
		}

		public static void SetLogLevel(Level loglevel)
		{
			((Hierarchy)LogManager.GetRepository()).Root.Level = loglevel;
			((Hierarchy)LogManager.GetRepository()).RaiseConfigurationChanged(EventArgs.Empty);
		}

		public ILogger CreateForType<T>()
		{
			// Checks only the stored path; the returned logger writes through whatever appenders
			// the root holds.
			if (string.IsNullOrWhiteSpace(GlobalLogFilePath)) throw new InvalidOperationException("Please provide a logger filepath. Either through static SetFilePath or the method overload");
			return new Log4NetLogger(LogManager.GetLogger(typeof(T)));
		}

		public ILogger Create(string name)
		{
			if (string.IsNullOrWhiteSpace(GlobalLogFilePath)) throw new InvalidOperationException("Please provide a logger filepath. Either through static SetFilePath or the method overload");
			return new Log4NetLogger(LogManager.GetLogger(name));
		}

		public ILogger CreateForType<T>(string filePath)
		{
			return Create(typeof(T).ToString(), filePath);
		}

		/// <summary>
		/// Needs no global path; since log4net loggers are additive by default, events here also
		/// reach the root's appenders.
		/// </summary>
		public ILogger Create(string name, string filePath)
		{
			var logger = LogManager.GetLogger(name);
			var fileAppender = CreateFileAppender(name, filePath);
			((Logger)logger.Logger).AddAppender(fileAppender);
			return new Log4NetLogger(logger);
		}

		protected static IAppender CreateFileAppender(string name, string logFilePath)
		{
			// A cache hit returns the existing appender as is, keeping the name given by whichever
			// caller created it first.
			if (FileAppender.ContainsKey(logFilePath)) return FileAppender[logFilePath];

			var fileAppender = new FileAppender
			{
				Name = name,
				File = logFilePath,
				AppendToFile = true,
				LockingModel = new FileAppender.MinimalLock() // allow concurrent file access
			};

			var patternLayout = new PatternLayout
			{
				ConversionPattern = LayoutPattern
			};
			// The layout is activated before it is assigned, and the appender is activated last so
			// it opens the file with its final settings.
			patternLayout.ActivateOptions();
			fileAppender.Layout = patternLayout;
			fileAppender.ActivateOptions();

			FileAppender.TryAdd(logFilePath, fileAppender);
			return fileAppender;
		}
	}
}
