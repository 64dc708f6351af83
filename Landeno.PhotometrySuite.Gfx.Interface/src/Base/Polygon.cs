/*
 * Base class for closed polygon shapes. It holds the points, the stroke-and-fill style and an
 * optional clip, and leaves drawing to each back end.
 */
namespace Landeno.PhotometrySuite.Gfx.Interface.Base
{
    /// <summary>
    /// A closed, filled outline through Points.
    /// </summary>
    public abstract class Polygon : IPolygon
    {
        protected Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
        {
            // The array reference is kept as given, so later edits to that array show up in the
            // next Draw.
            Points = points;
            StrokeAndFillStyle = strokeAndFillStyle;
            ClipPath = clipPath;
        }

        public Point2D[] Points { get; set; }
        public IStrokeAndFillStyle StrokeAndFillStyle { get; set; }
        public IClipPath ClipPath { get; set; }

        public abstract void Draw(IGfxDevice gfx);

        public virtual object Transform()
        {
            return null;
        }
    }
}
