/*
 * Emits a text label as EPS. Draw appends any clip path and lets WriteGreekLetters draw a leading
 * Greek letter on its own. It then writes one gs … gr group that sets the color, picks a
 * HelveticaIL1 font at FontSize, moves to the position and shows the escaped content with an
 * alignment word. An x outside the device width is pulled 20 units inside it, and y is shifted by
 * 4 before the flip.
 */
using System;
using System.Globalization;
using System.Text;

using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class Text : Interface.Base.Text
    {
        public Text(string content, double x, double y, double width, double height, TextStyle style, bool rotate, IClipPath clipPath) 
            : base(content, x, y, width, height, style, rotate, clipPath)
        {
        }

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

            // Must run before the main string is built, because it can rewrite Content, which
            // TransformContent then reads.
            WriteGreekLetters(gfx, nfi);

            string x = GetCorrectedX(X, gfx.Width, nfi);
            // Y 50 at device height 400 gives 400 - 54 = 346. The command then goes through a
            // "{0}" format, so braces in the content are not read as format items.
            string y = CoordinateHelper.TransformY(Y+4, gfx.Height).ToString(nfi);
            //see https://esolangs.org/wiki/PostScript
            ((StringBuilder)gfx.Device).AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}", $"gs {ColorTransformation.TransformColor(FontColor)} srgb " +
                                                                          $"/HelveticaIL1{TransformFontWeight(FontWeight)} {FontSize.ToString(nfi)} sf {x} {y} npmt " +
                                                                          $"({TransformContent()}) {TransformAlignment(TextAlignment)} " +
                                                                          $"s " +
                                                                          $"gr "));

        }

        private void WriteGreekLetters(IGfxDevice gfx, NumberFormatInfo nfi)
        {
            // When Content starts with ρ, every ρ in it becomes two spaces, and a separate r is
            // shown in the Symbol font at the same position and alignment.
            if (Content.StartsWith("ρ"))
            {
                this.Content = Content.Replace("ρ", "  ");
                ((StringBuilder)gfx.Device).AppendLine(string.Format(CultureInfo.InvariantCulture, $"gs {ColorTransformation.TransformColor(FontColor)} srgb " +
                    $"/Symbol {FontSize.ToString(nfi)} sf {GetCorrectedX(X, gfx.Width, nfi)} {CoordinateHelper.TransformY(Y + 4, gfx.Height).ToString(nfi)} npmt " +
                    $"({"r"}) {TransformAlignment(TextAlignment)} " +
                    $"s " +
                    $"gr "));
            }
            // The ρ branch leaves Content starting with a space, so at most one branch runs. For
            // η, x moves left four units per character of the already rewritten Content: "ηv"
            // becomes "  v", so x drops by 12 before clamping.
            if (Content.StartsWith("η"))
            {
                this.Content = Content.Replace("η", "  ");
                ((StringBuilder)gfx.Device).AppendLine(string.Format(CultureInfo.InvariantCulture, $"gs {ColorTransformation.TransformColor(FontColor)} srgb " +
                    $"/Symbol {FontSize.ToString(nfi)} sf {GetCorrectedX(X-Content.Length*4, gfx.Width, nfi)} {CoordinateHelper.TransformY(Y + 4, gfx.Height).ToString(nfi)} npmt " +
                    $"({"h"}) {TransformAlignment(TextAlignment)} " +
                    $"s " +
                    $"gr "));
            }
        }

        /// <summary>
        /// Values at or below 0 become 20, and values at or above width become width - 20. With
        /// width 500, x 600 gives 480; values in between pass unchanged.
        /// </summary>
        private string GetCorrectedX(double x,int width,NumberFormatInfo nfi)
        {
            if (x <= 0)
            {
                x = 20;
            }
            else if (x >= width)
            {
                x = width - 20;
            }

            return x.ToString(nfi);
        }

        private string TransformAlignment(TextAlignment textAlignment)
        {
            // Start yields an empty word, so s follows the string directly. End maps to
            // align-right and every other value to align-center.
            switch (textAlignment)
            {
                case TextAlignment.Start:
                    return string.Empty;
                case TextAlignment.End:
                    return "align-right";
                default:
                    return "align-center";
            }
        }

        private string TransformFontWeight(FontWeight weight)
        {
            // Any weight other than Normal adds -Bold to the font name.
            switch (weight)
            {
                case FontWeight.Normal:
                    return string.Empty;

                default:
                    return "-Bold";
            }
        }

        private string TransformContent()
        {
            // Backslashes are doubled before parentheses are escaped, so the backslashes added for
            // parentheses are not doubled again. The result is a valid PostScript string literal.
            var substitution = Content.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var s = Content;

            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];

                // Each character above '~' is replaced everywhere by a backslash and its octal
                // code, so é (233) becomes \351. Later repeats of that character find nothing left
                // to replace.
                if (c > '~')
                {
                    var hex = "\\" + Convert.ToString((int)c, 8);
                    substitution = substitution.Replace(c.ToString(), hex);
                }
            }

            return substitution;
        }
    }
}
