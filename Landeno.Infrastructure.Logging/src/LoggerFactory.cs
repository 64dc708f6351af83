using Landeno.Infrastructure.Logging.Impl;

namespace Landeno.Infrastructure.Logging
{
    /// <summary>
    /// The process-wide logger factory: hands on to the factory set on StaticLoggerService.
    /// </summary>
    public static class LoggerFactory
    {
        public static ILoggerFactory Instance { get; } = new StaticServiceFactory();

        private class StaticServiceFactory : AbstractLoggerFactory
        {
            public override ILogger Create(string name)
            {
                return StaticLoggerService.GetNewLogger(name);
            }
        }
    }
}
