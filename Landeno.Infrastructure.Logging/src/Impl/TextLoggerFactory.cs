/*
 * Makes a new TextLogger for each name, all writing to the one writer passed in here, each with
 * its own lock.
 */
using System.IO;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class TextLoggerFactory : AbstractLoggerFactory
    {
        private readonly TextWriter _writer;

        public TextLoggerFactory(TextWriter writer)
        {
            this._writer = writer;
        }

        public override ILogger Create(string name)
        {
            return new TextLogger(_writer, name);
        }
    }
}
