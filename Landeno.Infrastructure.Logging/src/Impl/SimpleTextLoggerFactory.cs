/*
 * Hands out a new file-appending logger for each requested name. All of them write to the one path
 * given here, so they share one mutex.
 */
namespace Landeno.Infrastructure.Logging.Impl
{
    public class SimpleTextLoggerFactory : AbstractLoggerFactory
    {
        private readonly string _filename;

        public SimpleTextLoggerFactory(string filename)
        {
            this._filename = filename;
        }

        public override ILogger Create(string name)
        {
            return new SimpleTextLogger(this._filename, name);
        }
    }
}
