using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    public class Polygon : Interface.Base.Polygon
    {
        public Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) : base(points, strokeAndFillStyle, clipPath)
        {
        }

        /// <summary>
        /// A polygon closes itself back to the first point.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            var builder = (StringBuilder)gfx.Device;
            var clip = ClipPath.AppendTo(builder);
            builder.AppendLine($"<polygon points='{Points.Transform()}' {StrokeAndFillStyle.Transform()}{clip} />");
        }

        /// <summary>
        /// Only the geometry, for use inside a clipPath.
        /// </summary>
        public override object Transform()
        {
            return $"<polygon points='{Points.Transform()}' />";
        }
    }
}
