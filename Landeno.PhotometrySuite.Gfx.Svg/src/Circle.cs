/*
 * Draws circles as SVG elements. Draw first writes any clip path, then a circle element with the
 * style's attributes and a clip-path reference. Transform gives only the geometry, for placing
 * inside a clipPath element.
 */
using System;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    public class Circle : Interface.Base.Circle
    {
        public Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null)
            : base(p, radius, strokeAndFill, clipPath)
        {
        }

        public Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null)
            : base(x, y, radius, strokeAndFill, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
        {
            var builder = (StringBuilder)gfx.Device;
            // This must run before the circle line is appended. AppendTo writes the defs block
            // into the same builder and returns the attribute that points at it. With no clip it
            // writes nothing and returns an empty string.
            var clip = ClipPath.AppendTo(builder);
            // Only the geometry is formatted with the invariant culture, so 2.5 stays "2.5" in any
            // locale. The style text is inserted as its Transform returns it.
            builder.AppendLine(FormattableString.Invariant($"<circle cx='{X}' cy='{Y}' r='{Radius}' ") +
                               $"{StrokeAndFillStyle.Transform()}{clip} />");
        }

        /// <summary>
        /// Only the geometry, for use inside a clipPath.
        /// </summary>
        public override object Transform()
        {
            // No style or clip here: the clipPath element uses only the outline.
            return FormattableString.Invariant($"<circle cx='{X}' cy='{Y}' r='{Radius}' />");
        }
    }
}
