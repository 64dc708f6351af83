/*
 * Writes open polylines as SVG polyline elements, using the points attribute from PointExtension
 * and the stroke style.
 */
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    public class Polyline : Interface.Base.Polyline
    {
        public Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null) : base(points, strokeStyle, clipPath)
        {
        }

        /// <summary>
        /// An open line; fill='none' keeps SVG from filling it black.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            var builder = (StringBuilder)gfx.Device;
            // A non-null clip is written into the builder as a defs block ahead of the polyline.
            var clip = ClipPath.AppendTo(builder);
            // Points [(0,0),(10,5)] give points='0,0 10,5'.
            builder.AppendLine($"<polyline points='{Points.Transform()}' fill='none' {StrokeStyle.Transform()}{clip} />");
        }
    }
}
