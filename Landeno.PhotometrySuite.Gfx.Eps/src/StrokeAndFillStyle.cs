/*
 * Turns a width, stroke color, fill color and optional dash into EPS state text that shapes place
 * before sk. The order is fill in its own gs … gr group with fi, then stroke color and width, then
 * dash. The gradient constructor leaves FillColor null, so no fill is written for it.
 */
using System.Globalization;
using System.Text;

using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class StrokeAndFillStyle : IStrokeAndFillStyle
    {
        public StrokeAndFillStyle()
        {
            Width = 1.0;
            StrokeColor = LandenoColors.Black;
            FillColor = LandenoColors.Transparent;
        }

        public StrokeAndFillStyle(double width, LandenoColorWrapper strokeColor, LandenoColorWrapper fillColor)
        {
            Width = width;
            StrokeColor = strokeColor;
            // A null fill becomes transparent, which Transform skips.
            FillColor = fillColor ?? LandenoColors.Transparent;
        }

        public StrokeAndFillStyle(double width, LandenoColorWrapper strokeColor, ILinearGradient gradient)
        {
            Width = width;
            Gradient = gradient;
            StrokeColor = strokeColor;
        }

        public LandenoColorWrapper StrokeColor { get; set; }
        public LandenoColorWrapper FillColor { get; set; }
        public double Width { get; set; }
        public IDashArray DashArray { get; set; }
        public ILinearGradient Gradient { get; }

        public object Transform()
        {
            var sb = new StringBuilder();
            var nfi = new NumberFormatInfo() { NumberDecimalSeparator = "." };

            //fill the shape with the given color
            if (FillColor != null && FillColor != LandenoColors.Empty && FillColor != LandenoColors.Transparent)
            {
                // The fill's TransformColor runs before the stroke's. So when
                // ColorTransformation.IsPolygon is set, the fill is blended against
                // BackgroundColor; that call stores the fill as the new background and clears the
                // flag, and the stroke then blends against white.
                sb.Append("gs ");
                sb.Append($"{ColorTransformation.TransformColor(FillColor)} srgb ");
                sb.Append($"fi ");
                sb.Append($"gr ");
            }

            //set the stroke color
            if (StrokeColor != null && StrokeColor != LandenoColors.Empty && StrokeColor != LandenoColors.Transparent)
            {
                sb.Append($"{ColorTransformation.TransformColor(StrokeColor)} srgb ");
                sb.Append($"{Width.ToString(nfi)} slw ");
            }
            else
            {
                // A null, empty or transparent stroke color still sets the width, with 0 setgray
                // falling back to black.
                sb.Append($"0 setgray ");
                sb.Append($"{Width.ToString(nfi)} slw ");
            }

            if (DashArray != null)
            {
                sb.Append($"{DashArray.Transform()}");
            }

            return sb.ToString();
        }
    }
}
