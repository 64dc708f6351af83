/*
 * Base class for straight-line shapes. It stores the two end points, the stroke style and an
 * optional clip, and each back end's Draw writes the line in its own form. Transform returns null
 * here, so a line has no outline form for clipping unless a back end overrides it.
 */
namespace Landeno.PhotometrySuite.Gfx.Interface.Base
{
    /// <summary>
    /// A straight line from X1, Y1 to X2, Y2.
    /// </summary>
    public abstract class Line : ILine
    {
        /// <summary>
        /// Unpacks both points into the coordinate constructor, so both overloads end in the same
        /// state.
        /// </summary>
        protected Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null)
            : this(start.X, start.Y, target.X, target.Y, strokeStyle, clipPath)
        {
        }

        protected Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
            StrokeStyle = strokeStyle;
            ClipPath = clipPath;
        }

        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        public IStrokeStyle StrokeStyle { get; set; }
        public IClipPath ClipPath { get; set; }

        public abstract void Draw(IGfxDevice gfx);

        public virtual object Transform()
        {
            return null;
        }
    }
}
