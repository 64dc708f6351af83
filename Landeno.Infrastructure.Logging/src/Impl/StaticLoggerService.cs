/*
 * Keeps one process-wide logger factory behind static methods, starting with DevNullLoggerFactory.
 * SetLoggerFactory affects only later GetNewLogger calls, and loggers already handed out stay as
 * built.
 */
namespace Landeno.Infrastructure.Logging.Impl
{
    public class StaticLoggerService
    {
        private static ILoggerFactory _loggerFactory;

        static StaticLoggerService()
        {
            _loggerFactory = new DevNullLoggerFactory();
        }

        public static ILogger GetNewLogger(string loggerName)
        {
            return _loggerFactory.Create(loggerName);
        }

        public static void SetLoggerFactory(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
        }
    }
}
