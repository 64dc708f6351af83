/*
 * Base class for rectangles. It stores the corner, the size, the stroke-and-fill style and an
 * optional clip, and each back end's Draw renders them.
 */
namespace Landeno.PhotometrySuite.Gfx.Interface.Base
{
    /// <summary>
    /// A rectangle with its top-left corner at X, Y.
    /// </summary>
    public abstract class Rectangle : IRectangle
    {
        /// <summary>
        /// Takes the corner from the point and delegates, so both constructors set the same six
        /// properties.
        /// </summary>
        protected Rectangle(Point2D p, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
            : this(p.X, p.Y, width, height, strokeAndFillStyle, clipPath)
        {
        }

        protected Rectangle(double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            StrokeAndFillStyle = strokeAndFillStyle;
            ClipPath = clipPath;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public IStrokeAndFillStyle StrokeAndFillStyle { get; set; }
        public IClipPath ClipPath { get; set; }

        public abstract void Draw(IGfxDevice gfx);

        /// <summary>
        /// Returns null, so a rectangle only serves as a clip shape in back ends that override this
        /// with their outline, as the SVG one does.
        /// </summary>
        public virtual object Transform()
        {
            return null;
        }
    }
}
