// Stands in for System.IO.Compression.ZLibStream of .NET 6 and later (RFC 1950 zlib format),
// which .NET Framework 4.8 lacks: compression only, over the framework's DeflateStream, with the
// zlib header in front and the Adler-32 checksum of the uncompressed bytes behind.
namespace System.IO.Compression
{
    internal sealed class ZLibStream : Stream
    {
        private readonly Stream _stream;
        private readonly bool _leaveOpen;
        private DeflateStream _deflate;
        private uint _adlerA = 1, _adlerB;

        public ZLibStream(Stream stream, CompressionLevel compressionLevel, bool leaveOpen = false)
        {
            _stream = stream;
            _leaveOpen = leaveOpen;
            // CMF 0x78: deflate with a 32 KiB window; FLG: the level, chosen so that CMF·256 + FLG
            // is a multiple of 31.
            _stream.WriteByte(0x78);
            _stream.WriteByte(compressionLevel switch { CompressionLevel.Optimal => 0xDA, CompressionLevel.Fastest => 0x01, _ => 0x01 });
            _deflate = new DeflateStream(_stream, compressionLevel, true);
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => _deflate != null;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public override void Write(byte[] buffer, int offset, int count)
        {
            for (var i = offset; i < offset + count; i++)
            {
                _adlerA = (_adlerA + buffer[i]) % 65521;
                _adlerB = (_adlerB + _adlerA) % 65521;
            }

            _deflate.Write(buffer, offset, count);
        }

        public override void Flush() => _deflate?.Flush();
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing && _deflate != null)
            {
                _deflate.Dispose();
                _deflate = null;
                var adler = _adlerB << 16 | _adlerA;
                _stream.Write([(byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler], 0, 4);
                if (!_leaveOpen)
                {
                    _stream.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
