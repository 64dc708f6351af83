/*
 * Returns the same logger for every name and ignores the name. The parameterless constructor keeps
 * the field's DevNullLogger default; the other constructor replaces it.
 */
namespace Landeno.Infrastructure.Logging.Impl
{
    public class SingleLoggerInstanceFactory : AbstractLoggerFactory
    {
        private readonly ILogger _myLogger = new DevNullLogger("DevNull");

        public SingleLoggerInstanceFactory(ILogger myLogger)
        {
            this._myLogger = myLogger;
        }

        public SingleLoggerInstanceFactory()
        {
        }

        public override ILogger Create(string name)
        {
            return _myLogger;
        }
    }
}
