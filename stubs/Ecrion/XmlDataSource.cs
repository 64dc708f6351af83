// Stands in for Ecrion.Ultrascale.XmlDataSource (commercial renderer, not served): holds the input stream.
using System.IO;

namespace Ecrion.Ultrascale
{
    public class XmlDataSource
    {
        public XmlDataSource(Stream stream, Engine.InputFormat format)
        {
            Stream = stream;
            Format = format;
        }

        public Stream Stream { get; }

        public Engine.InputFormat Format { get; }
    }
}
