/*
 * Base class for open, stroked polylines. It stores the points, the stroke style and an optional
 * clip for each back end's Draw.
 */
namespace Landeno.PhotometrySuite.Gfx.Interface.Base
{
    /// <summary>
    /// A stroked line through Points.
    /// </summary>
    public abstract class Polyline : IPolyline
    {
        protected Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null)
        {
            // The caller's array is stored by reference, not copied.
            Points = points;
            StrokeStyle = strokeStyle;
            ClipPath = clipPath;
        }

        public Point2D[] Points { get; set; }
        public IStrokeStyle StrokeStyle { get; set; }
        public IClipPath ClipPath { get; set; }

        public abstract void Draw(IGfxDevice gfx);

        public virtual object Transform()
        {
            return null;
        }
    }
}
