/*
 * Wraps each logger from the inner factory in a LogLevelFilterLogger using one shared level, so
 * every logger it creates applies the same threshold before the inner logger sees a call.
 */
namespace Landeno.Infrastructure.Logging.Impl
{
    public class LogLevelFilterFactory : ILoggerFactory
    {
        private readonly LogLevel _logLevel;
        private readonly ILoggerFactory _loggerFactory;

        public LogLevelFilterFactory(ILoggerFactory loggerFactory, LogLevel logLevel)
        {
            _logLevel = logLevel;
            _loggerFactory = loggerFactory;
        }

        public ILogger CreateForType<T>()
        {
            return new LogLevelFilterLogger(_loggerFactory.CreateForType<T>(), _logLevel);
        }

        public ILogger Create(string name)
        {
            return new LogLevelFilterLogger(_loggerFactory.Create(name), _logLevel);
        }
    }
}
