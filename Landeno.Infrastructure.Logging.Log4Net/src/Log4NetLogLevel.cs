using log4net;
using log4net.Repository.Hierarchy;

namespace Landeno.Infrastructure.Logging.Log4Net
{
	public static class Log4NetLogLevel
	{
		/// <summary>
		/// Configures the logger evel AFTER log4NetConfigurator.Configure
		/// </summary>
		/// <param name="logLevel">The log level.</param>
		public static void Set(LogLevel logLevel)
		{
			// Re-reading the XML config resets any threshold that was set before, so the threshold
			// is applied after it.
			log4net.Config.XmlConfigurator.Configure();
			SetThresholdForAppenders(logLevel);
		}

		private static void SetThresholdForAppenders(LogLevel logLevel)
		{
			// LevelMap is looked up by the enum's name, so every LogLevel name must match a
			// log4net level name.
			foreach (var repository in LogManager.GetAllRepositories())
			{
					repository.Threshold = repository.LevelMap[logLevel.ToString()];
			}
		}
	}
}
