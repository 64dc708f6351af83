/*
 * An abstract drawable that holds encoded image bytes, the integer box they are placed in and an
 * optional clip path. Subclasses do the drawing through Draw, and Transform returns null unless a
 * subclass overrides it.
 */
namespace Landeno.PhotometrySuite.Gfx.Interface.Base
{
    /// <summary>
    /// An encoded image (PNG, JPEG, ...) stretched into the box X, Y, Width, Height.
    /// </summary>
    public abstract class Image : IImage
    {
        /// <summary>
        /// The byte array is stored as given, and clipPath defaults to null, which means no
        /// clipping path.
        /// </summary>
        protected Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Stream = stream;
            ClipPath = clipPath;
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public byte[] Stream { get; set; }
        public IClipPath ClipPath { get; set; }

        public abstract void Draw(IGfxDevice gfx);

        /// <summary>
        /// The base type has nothing to convert and returns null.
        /// </summary>
        public virtual object Transform()
        {
            return null;
        }
    }
}
