using System;
using System.Text;

using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    /// <summary>
    /// Also serves the bitmap formats: their shapes read the colours, width, dash and gradient from it.
    /// </summary>
    public class StrokeAndFillStyle : IStrokeAndFillStyle
    {
        public StrokeAndFillStyle()
        {
            Width = 1.0;
            StrokeColor = DialColors.Black;
            FillColor = DialColors.Transparent;
        }

        public StrokeAndFillStyle(double width, DialColorWrapper strokeColor, DialColorWrapper fillColor)
        {
            Width = width;
            StrokeColor = strokeColor;
            // A null fill color is treated as transparent, as in the EPS style.
            FillColor = fillColor ?? DialColors.Transparent;
        }

        /// <summary>
        /// The fill comes from the gradient. FillColor is transparent, so a bitmap shape that fills
        /// with the colour rather than the gradient paints nothing.
        /// </summary>
        public StrokeAndFillStyle(double width, DialColorWrapper strokeColor, ILinearGradient gradient)
        {
            Width = width;
            Gradient = gradient;
            StrokeColor = strokeColor;
            FillColor = DialColors.Transparent;
        }

        public DialColorWrapper StrokeColor { get; set; }
        public DialColorWrapper FillColor { get; set; }
        public double Width { get; set; }
        public IDashArray DashArray { get; set; }
        public ILinearGradient Gradient { get; }

        /// <summary>
        /// The stroke and fill attributes; a gradient fill refers to the linearGradient of the same
        /// id in the viewport's definitions.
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

            sb.Append(' ');
            sb.Append(Gradient != null ? $"fill='url(#{Gradient.Id})'" : ColorTransformation.TransformColor("fill", "fill-opacity", FillColor));

            return sb.ToString();
        }
    }
}
