/*
 * Writes rectangles as SVG rect elements. Draw emits the styled, optionally clipped element.
 * Transform gives the bare rect, so a rectangle can serve as the shape of a ClipPath.
 */
using System;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    public class Rectangle : Interface.Base.Rectangle
    {
        public Rectangle(Point2D p, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) :
            base(p, width, height, strokeAndFillStyle, clipPath)
        {
        }

        public Rectangle(double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) :
            base(x, y, width, height, strokeAndFillStyle, clipPath)
        {
        }

        /// <summary>
        /// X and Y are the top-left corner.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            var builder = (StringBuilder)gfx.Device;
            // This runs before the rect is appended, so the defs holding the clipPath come first
            // in the output. The returned attribute, such as " clip-path='url(#c1)'", ends the
            // element.
            var clip = ClipPath.AppendTo(builder);
            // X 0.5, Y 1, Width 20, Height 10 give "<rect x='0.5' y='1' width='20' height='10' ",
            // followed by the style attributes.
            builder.AppendLine(FormattableString.Invariant($"<rect x='{X}' y='{Y}' width='{Width}' height='{Height}' ") +
                               $"{StrokeAndFillStyle.Transform()}{clip} />");
        }

        /// <summary>
        /// Only the geometry, for use inside a clipPath.
        /// </summary>
        public override object Transform()
        {
            // Leaves out style and clip, since only the area counts inside a clipPath.
            return FormattableString.Invariant($"<rect x='{X}' y='{Y}' width='{Width}' height='{Height}' />");
        }
    }
}
