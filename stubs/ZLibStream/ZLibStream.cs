// Stands in for System.IO.Compression.ZLibStream of .NET 6 and later (RFC 1950 zlib format),
// which .NET Framework 4.8 lacks: compression only, handed on to SharpZipLib's deflater, which
// writes the zlib header in front and the Adler-32 checksum of the uncompressed bytes behind.
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace System.IO.Compression
{
    internal sealed class ZLibStream : DeflaterOutputStream
    {
        public ZLibStream(Stream stream, CompressionLevel compressionLevel, bool leaveOpen = false)
            : base(stream, new Deflater(compressionLevel == CompressionLevel.Optimal ? Deflater.DEFAULT_COMPRESSION : Deflater.BEST_SPEED))
        {
            IsStreamOwner = !leaveOpen;
        }
    }
}
