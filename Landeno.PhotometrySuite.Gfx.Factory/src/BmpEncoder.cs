using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Factory
{
    /// <summary>
    /// Skia has no BMP encoder (SKImage.Encode gives null for SKEncodedImageFormat.Bmp), so bitmaps
    /// are written here as uncompressed 24-bit BMP at 96 DPI. Transparent pixels come out black, as in
    /// the JPEG output.
    /// </summary>
    internal static class BmpEncoder
    {
        private const int HeaderSize = 14 + 40;

        public static byte[] Encode(SKBitmap bitmap)
        {
            using var bgra = bitmap.Copy(SKColorType.Bgra8888);
            var pixels = bgra.Bytes;
            var width = bgra.Width;
            var height = bgra.Height;
            // Each row is padded to a multiple of four bytes.
            var rowSize = (width * 3 + 3) & ~3;
            var imageSize = rowSize * height;

            using var memoryStream = new MemoryStream(HeaderSize + imageSize);
            using var writer = new BinaryWriter(memoryStream);
            // BITMAPFILEHEADER
            writer.Write((byte)'B');
            writer.Write((byte)'M');
            writer.Write(HeaderSize + imageSize);
            writer.Write(0);
            writer.Write(HeaderSize);
            // BITMAPINFOHEADER: 24 bits per pixel, no compression, 3780 pixels per metre (96 DPI).
            writer.Write(40);
            writer.Write(width);
            writer.Write(height);
            writer.Write((short)1);
            writer.Write((short)24);
            writer.Write(0);
            writer.Write(imageSize);
            writer.Write(3780);
            writer.Write(3780);
            writer.Write(0);
            writer.Write(0);

            // A positive height means the rows are stored bottom-up.
            var row = new byte[rowSize];
            for (var y = height - 1; y >= 0; y--)
            {
                for (var x = 0; x < width; x++)
                {
                    var source = y * bgra.RowBytes + x * 4;
                    row[x * 3] = pixels[source];
                    row[x * 3 + 1] = pixels[source + 1];
                    row[x * 3 + 2] = pixels[source + 2];
                }

                writer.Write(row);
            }

            writer.Flush();
            return memoryStream.ToArray();
        }
    }
}
