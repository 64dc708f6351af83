using System;
using System.Security;
using System.Text;

using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    /// <summary>
    /// Places the text box as the XAML back end does: BoxOrigin Left anchors it at X, Right ends it
    /// at X, otherwise it is centred on X; unless BoxOrigin has Bottom, Y is the middle of a line.
    /// </summary>
    public class Text : Interface.Base.Text
    {
        public Text(string content, double x, double y, double width, double height, TextStyle style, bool rotate, IClipPath clipPath)
            : base(content, x, y, width, height, style, rotate, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
        {
            var builder = (StringBuilder)gfx.Device;
            var clip = ClipPath.AppendTo(builder);

            // The font size is written in pt; the box is laid out in px (96 per inch).
            var lineHeight = FontSize * 96.0 / 72.0;
            var boxHeight = Height > 0 ? Height : lineHeight;
            double left;
            double top;
            if (Rotate)
            {
                left = X - Width / 2.0;
                top = Y;
            }
            else
            {
                if (BoxOrigin.HasFlag(BoxOrigin.Left))
                    left = X;
                else if (BoxOrigin.HasFlag(BoxOrigin.Right))
                    left = X - Width;
                else
                    left = X - Width / 2.0;

                top = BoxOrigin.HasFlag(BoxOrigin.Bottom) ? Y : Y - lineHeight / 2.0;
            }

            // Rotated text turns 270 degrees about the box centre, so it reads bottom to top.
            builder.AppendLine(Rotate
                ? FormattableString.Invariant($"<g transform='rotate(270 {left + Width / 2.0} {top + boxHeight / 2.0})'{clip}>")
                : $"<g{clip}>");

            if (Background != null && Background.Alpha != 0)
            {
                builder.AppendLine(FormattableString.Invariant($"<rect x='{left}' y='{top}' width='{Width}' height='{boxHeight}' stroke='none' ") +
                                   $"{ColorTransformation.TransformColor("fill", "fill-opacity", Background)} />");
            }

            var anchor = TextAlignment switch
            {
                TextAlignment.Left => "start",
                TextAlignment.Right => "end",
                _ => "middle"
            };
            var x = TextAlignment switch
            {
                TextAlignment.Left => left,
                TextAlignment.Right => left + Width,
                _ => left + Width / 2.0
            };

            builder.AppendLine(FormattableString.Invariant($"<text x='{x}' y='{top + boxHeight / 2.0}' font-family='{SecurityElement.Escape(FontFamily)}' font-size='{FontSize}pt' ") +
                               $"font-weight='{(FontWeight == FontWeight.Normal ? "normal" : "bold")}' font-style='{(FontType == FontType.Normal ? "normal" : "italic")}' " +
                               $"text-anchor='{anchor}' dominant-baseline='central' {ColorTransformation.TransformColor("fill", "fill-opacity", FontColor)}>" +
                               $"{SecurityElement.Escape(Content)}</text>");
            builder.AppendLine("</g>");
        }
    }
}
