/*
 * Encodes a row-major RGBA pixel array as a PNG image in memory. GetBitmapFromPixelAsByteArray
 * writes the signature, an IHDR chunk from BuildIhdr, one IDAT chunk of scanlines built by
 * BuildRawScanlines and compressed by ZlibCompress, and an empty IEND chunk. WriteChunk frames
 * each chunk with its big-endian length and a CRC from the nested Crc32 class.
 */
using System.IO.Compression;
using System.Text;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Spectral_CIE
{
    internal static class BitmapFactory
    {
        public static byte[] GetBitmapFromPixelAsByteArray(int width, int height, DialColor[] pixel)
        {
            using var output = new MemoryStream();
            output.Write([137,80,78,71,13,10,26,10]);
            var ihdrData = BuildIhdr(width, height);
            WriteChunk(output, "IHDR", ihdrData);
            var raw = BuildRawScanlines(width, height, pixel);
            var compressed = ZlibCompress(raw);
            WriteChunk(output, "IDAT", compressed);
            WriteChunk(output, "IEND", []);
            return output.ToArray();
        }
        
        private static byte[] ZlibCompress(byte[] data)
        {
            using var ms = new MemoryStream();
            // Disposing the compressor at the end of this block flushes the last deflate block and
            // the zlib checksum, so ToArray must come after it or the data is cut short; leaveOpen
            // keeps ms readable afterwards.
            using (var z = new ZLibStream(ms, CompressionLevel.Optimal, leaveOpen: true))
            {
                z.Write(data, 0, data.Length);
            }
            return ms.ToArray();
        }
        
        /// <summary>
        /// Each row is one filter byte plus width*4 RGBA bytes, so width 3 and height 2 give
        /// 2*(1+12) = 26 bytes. pixel must hold at least width*height entries or the indexing
        /// throws.
        /// </summary>
        private static byte[] BuildRawScanlines(int width, int height, DialColor[] pixel)
        {
            int rowBytes = width * 4;
            var raw = new byte[height * (1 + rowBytes)];
            int index = 0, pixelIndex = 0;
            for (int y = 0; y < height; y++)
            {
                // Filter type 0 leaves the row unfiltered.
                raw[index++] = 0;
                for (int x = 0; x < width; x++)
                {
                    var p = pixel[pixelIndex++];
                    raw[index++] = p.Red;
                    raw[index++] = p.Green;
                    raw[index++] = p.Blue;
                    raw[index++] = p.Alpha;
                }
            }
            return raw;
        }
        
        private static byte[] BuildIhdr(int width, int height)
        {
            // Bit depth 8 with colour type 6 means four bytes per pixel, which must match the
            // layout written by BuildRawScanlines.
            var hdr = new byte[13];
            WriteBigEndian(hdr, 0, width);
            WriteBigEndian(hdr, 4, height);
            hdr[8]  = 8;   // bit depth
            hdr[9]  = 6;   // colour type 6 = RGBA
            hdr[10] = 0;   // Compression method
            hdr[11] = 0;   // Filter method
            hdr[12] = 0;   // Interlace method
            return hdr;
        }
        
        /// <summary>
        /// Most significant byte first: 300 becomes 00 00 01 2C.
        /// </summary>
        private static void WriteBigEndian(Span<byte> buffer, int offset, int value)
        {
            buffer[offset + 0] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)(value);
        }
        
        /// <summary>
        /// The length field counts only data, while the CRC covers the type bytes and data but not
        /// the length.
        /// </summary>
        private static void WriteChunk(Stream output, string type, byte[] data)
        {
            var lenBuf = new byte[4]; WriteBigEndian(lenBuf, 0, data.Length); output.Write(lenBuf);
            var typeBytes = Encoding.ASCII.GetBytes(type); output.Write(typeBytes);
            output.Write(data);
            uint crc = Crc32.Compute(typeBytes, data);
            var crcBuf = new byte[4]; WriteBigEndian(crcBuf, 0, (int)crc); output.Write(crcBuf);
        }
        
        
        internal static class Crc32
        {
            private static readonly uint[] Table = BuildTable();

            private static uint[] BuildTable()
            {
                const uint poly = 0xEDB88320;
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? poly ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                return t;
            }
            
            /// <summary>
            /// Starts from all ones and inverts the result; feeding type and then data through
            /// Update gives the same CRC as one pass over both.
            /// </summary>
            public static uint Compute(byte[] type, byte[] data) => Update(Update(uint.MaxValue, type), data) ^ uint.MaxValue;
            
            private static uint Update(uint crc, byte[] bytes)
            {
                foreach (var b in bytes)
                    crc = Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
                return crc;
            }
        }
    }
}
