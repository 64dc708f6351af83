/*
 * Hands out a new DevNullLogger for each name, discarding all output.
 */
namespace Landeno.Infrastructure.Logging.Impl
{
    public class DevNullLoggerFactory : AbstractLoggerFactory
    {
        public override ILogger Create(string name)
        {
            return new DevNullLogger(name);
        }
    }
}
