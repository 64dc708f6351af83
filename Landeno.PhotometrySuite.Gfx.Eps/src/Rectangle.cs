/*
 * Emits a rectangle as one gs … gr group, with the optional clip path in front.
 */
using System;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

using INonDrawable = Landeno.PhotometrySuite.Gfx.Interface.INonDrawable;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class Rectangle : Interface.Base.Rectangle
    {
        /// <summary>
        /// Writes four number pairs built from Width and Height, then the corner. X 10, Y 20, Width
        /// 30 and Height 5 at device height 100 give gs 0 5 -30 0 0 -5 30 0 10 80 rectangle. Only
        /// the corner's y is flipped.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            //append the defined clipping path
            if (ClipPath != null)
            {
                ((StringBuilder)gfx.Device).Append($"{ClipPath.Transform()} ");
            }

            ((StringBuilder)gfx.Device).AppendLine(FormattableString.Invariant($"gs 0 {Height} -{Width} 0 0 -{Height} {Width} 0 {X} {CoordinateHelper.TransformY(Y,gfx.Height)} rectangle {StrokeAndFillStyle.Transform()} sk gr "));
        }

        public Rectangle(Point2D p, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) :
            base(p, width, height, strokeAndFillStyle, clipPath)
        {
        }

        public Rectangle(double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath clipPath = null) :
            base(x, y, width, height, strokeAndFillStyle, clipPath)
        {
        }
    }
}
