/*
 * Wraps each logger from the inner factory in an ExplicitLogLevelLogger bound to one fixed level;
 * CreateForType goes through the inner factory's own CreateForType, so its naming rules apply.
 */
namespace Landeno.Infrastructure.Logging.Impl
{
    public class ExplicitLogLevelFactory : ILoggerFactory
    {
        private readonly LogLevel _logLevel;
        private readonly ILoggerFactory _inner;

        public ExplicitLogLevelFactory(ILoggerFactory inner, LogLevel logLevel)
        {
            _logLevel = logLevel;
            _inner = inner;
        }

        public ILogger Create(string name)
        {
            return new ExplicitLogLevelLogger(_inner.Create(name), _logLevel);
        }

        public ILogger CreateForType<T>()
        {
            return new ExplicitLogLevelLogger(_inner.CreateForType<T>(), _logLevel);
        }
    }
}
