using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// A rendered raster drawing, as the factory encodes it to BMP, PNG or JPEG.
    /// </summary>
    public interface IBitmapWrapper
    {
        SKBitmap WrappedBitmap { get; }
    }
}
