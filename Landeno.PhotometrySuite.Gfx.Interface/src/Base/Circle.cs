namespace Landeno.PhotometrySuite.Gfx.Interface.Base
{
    /// <summary>
    /// A circle around X, Y. Each back end draws it in Draw; Transform gives its bare outline where
    /// the back end has a textual form (used when the circle is a clip shape).
    /// </summary>
    public abstract class Circle : ICircle
    {
        protected Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
            : this(p.X, p.Y, radius, strokeAndFillStyle, clipPath)
        {
        }

        protected Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null)
        {
            X = x;
            Y = y;
            Radius = radius;
            StrokeAndFillStyle = strokeAndFillStyle;
            ClipPath = clipPath;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Radius { get; set; }
        public IStrokeAndFillStyle StrokeAndFillStyle { get; set; }
        public IClipPath ClipPath { get; set; }

        public abstract void Draw(IGfxDevice gfx);

        public virtual object Transform()
        {
            return null;
        }
    }
}
