using System;

using Landeno.PhotometrySuite.Core.DataInterface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    internal static class ColorTransformation
    {
        /// <summary>
        /// SVG 1.1 takes the colour as #RRGGBB and the alpha apart as an opacity of 0..1, so the
        /// attribute pair for opaque red is "stroke='#FF0000' stroke-opacity='1'".
        /// </summary>
        public static string TransformColor(string attribute, string opacityAttribute, DialColorWrapper color)
        {
            if (color == null)
            {
                return $"{attribute}='none'";
            }

            return FormattableString.Invariant(
                $"{attribute}='#{color.Red:X2}{color.Green:X2}{color.Blue:X2}' {opacityAttribute}='{color.Alpha / 255d}'");
        }
    }
}
