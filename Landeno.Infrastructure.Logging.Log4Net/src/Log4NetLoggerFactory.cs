/*
 * Wraps log4net loggers configured from the application's XML config, which the static constructor
 * loads once before first use.
 */
using log4net;

namespace Landeno.Infrastructure.Logging.Log4Net
{
	public class Log4NetLoggerFactory : ILoggerFactory
	{
		static Log4NetLoggerFactory()
		{
			log4net.Config.XmlConfigurator.Configure();
		}

		public ILogger CreateForType<T>()
		{
			return new Log4NetLogger(LogManager.GetLogger(typeof(T)));
		}

		public ILogger Create(string name)
		{
			return new Log4NetLogger(LogManager.GetLogger(name));
		}
	}
}
