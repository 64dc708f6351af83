/*
 * Emits a circle as EPS text. Draw appends any clip path, then a group holding a full 0 to 360 arc
 * closed by cp, the style and sk. Transform returns only the path, for callers that have no
 * device. Numbers use '.' decimals in any culture.
 */
using System.Globalization;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;

using Circles = Landeno.PhotometrySuite.Gfx.Interface.Base.Circle;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class Circle : Circles
    {
        public Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null)
            : base(p, radius, strokeAndFill, clipPath)
        {
        }

        public Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null)
            : base(x, y, radius, strokeAndFill, clipPath)
        {
        }

        /// <summary>
        /// X 50, Y 30 and Radius 10 at device height 200 give gs np 50 170 10 0 360 arc cp.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            var nfi = new NumberFormatInfo()
            {
                NumberDecimalSeparator = "."
            };
            //append the defined clipping path
            if (ClipPath != null)
            {
                ((StringBuilder)gfx.Device).Append($"{ClipPath.Transform()} ");
            }

            ((StringBuilder)gfx.Device).AppendLine(string.Format(CultureInfo.InvariantCulture, $"gs np {X.ToString(nfi)} {CoordinateHelper.TransformY(Y, gfx.Height).ToString(nfi)} " +
                                              $"{Radius.ToString(nfi)} 0 360 arc cp "
                                              + $"{StrokeAndFillStyle.Transform()} sk gr "));
        }

        public override object Transform()
        {
            var nfi = new NumberFormatInfo()
            {
                NumberDecimalSeparator = "."
            };

            // Flips y against CoordinateHelper.DefaultHeight, so that value must hold the target
            // height before this is called.
            return $"{X.ToString(nfi)} {CoordinateHelper.TransformY(Y, CoordinateHelper.DefaultHeight).ToString(nfi)} { Radius.ToString(nfi)} 0 360 arc cp ";
        }
    }
}
