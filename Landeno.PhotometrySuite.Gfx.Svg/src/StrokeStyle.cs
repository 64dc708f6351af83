using System;
using System.Text;

using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    /// <summary>
    /// Also serves the bitmap formats: their shapes read the colours, width and dash from it.
    /// </summary>
    public class StrokeStyle : IStrokeStyle
    {
        public StrokeStyle()
        {
            // Default: black, one unit wide, no dash.
            Width = 1.0;
            StrokeColor = DialColors.Black;
        }

        public StrokeStyle(double width, DialColorWrapper strokeColor)
        {
            Width = width;
            StrokeColor = strokeColor;
        }

        public StrokeStyle(double width, DialColorWrapper strokeColor, IDashArray dashArray)
        {
            Width = width;
            DashArray = dashArray;
            StrokeColor = strokeColor;
        }

        public double Width { get; set; }
        public DialColorWrapper StrokeColor { get; set; }
        public IDashArray DashArray { get; set; }

        /// <summary>
        /// The stroke attributes only; the shape adds the geometry.
        /// </summary>
        public object Transform()
        {
            var sb = new StringBuilder();
            sb.Append(ColorTransformation.TransformColor("stroke", "stroke-opacity", StrokeColor));
            sb.Append(FormattableString.Invariant($" stroke-width='{Width}'"));

            if (DashArray != null)
            {
                sb.Append($" {DashArray.Transform()}");
            }

            return sb.ToString();
        }
    }
}
