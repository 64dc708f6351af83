using SkiaSharp;

namespace Landeno.PhotometrySuite.Gfx.Interface.Base
{
    /// <summary>
    /// Wraps what a bitmap viewport's Transform returns, an SKBitmap, for the factory to encode.
    /// </summary>
    public class BitmapWrapper : IBitmapWrapper
    {
        public BitmapWrapper(object transformed)
        {
            WrappedBitmap = (SKBitmap)transformed;
        }

        public SKBitmap WrappedBitmap { get; }
    }
}
