/*
 * Turns a line width, stroke color and optional dash pattern into EPS state text. Unlike
 * StrokeAndFillStyle, it writes no fill.
 */
using System.Globalization;
using System.Text;

using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class StrokeStyle : IStrokeStyle
    {
        /// <summary>
        /// Defaults are width 1, a black stroke and no dash.
        /// </summary>
        public StrokeStyle()
        {
            Width = 1.0;
            StrokeColor = LandenoColors.Black;
        }

        public StrokeStyle(double width, LandenoColorWrapper strokeColor)
        {
            Width = width;
            StrokeColor = strokeColor;
        }

        public StrokeStyle(double width, LandenoColorWrapper strokeColor, IDashArray dashArray)
        {
            Width = width;
            DashArray = dashArray;
            StrokeColor = strokeColor;
        }

        public double Width { get; set; }
        public LandenoColorWrapper StrokeColor { get; set; }
        public IDashArray DashArray { get; set; }


        public object Transform()
        {
            var sb = new StringBuilder();
            var nfi = new NumberFormatInfo() { NumberDecimalSeparator = "." };

            //set the stroke color
            if ((StrokeColor != LandenoColors.Empty) && (StrokeColor != LandenoColors.Transparent))
            {
                // Blends against white unless ColorTransformation.IsPolygon is set, in which case
                // this call uses the stored background and then resets the flag.
                sb.Append($"{ColorTransformation.TransformColor(StrokeColor)} srgb ");
                sb.Append($"{Width.ToString(nfi)} slw ");
            }
            else
            {
                // An empty or transparent color still writes the width and strokes in black
                // through 0 setgray.
                sb.Append($"0 setgray ");
                sb.Append($"{Width.ToString(nfi)} slw ");
            }

            if (DashArray != null)
            {
                // Dash text follows the width: width 2 with the default pattern ends in 2 slw [5
                // 2] 0 setdash.
                sb.Append($"{DashArray.Transform()} ");
            }

            return sb.ToString();
        }
    }
}
