/*
 * Writes straight lines as SVG line elements, with the stroke style's attributes and an optional
 * clip path written just before the line.
 */
using System;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    public class Line : Interface.Base.Line
    {
        public Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null) :
            base(start, target, strokeStyle, clipPath)
        {
        }

        public Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null) :
            base(x1, y1, x2, y2, strokeStyle, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
        {
            var builder = (StringBuilder)gfx.Device;
            // Must come before the line is appended, because it writes the defs into the same
            // builder.
            var clip = ClipPath.AppendTo(builder);
            // StrokeStyle must be set, since its Transform output is inserted without a null
            // check.
            builder.AppendLine(FormattableString.Invariant($"<line x1='{X1}' y1='{Y1}' x2='{X2}' y2='{Y2}' ") +
                               $"{StrokeStyle.Transform()}{clip} />");
        }
    }
}
