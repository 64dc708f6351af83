using System;
using System.Globalization;

using Landeno.PhotometrySuite.Core.DataInterface;
namespace Landeno.PhotometrySuite.Gfx.Eps
{
    /// <summary>Class to create the colors of the eps output.</summary>
    /// <seealso cref="ColorTransformation" />
    internal static class ColorTransformation
    {
        #region properties

        /// <summary>
        /// Static and shared by all drawings. Holds the opaque color that the next polygon fill is
        /// blended against.
        /// </summary>
        public static LandenoColorWrapper BackgroundColor { get; set; }
        /// <summary>
        /// One-shot flag: the next GetBackground call honours it and then clears it.
        /// </summary>
        public static bool IsPolygon { get; set; }

        #endregion properties

        /// <summary>Gets the opacity value between 0 and 1.</summary>
        /// <param name="value">the transparency value of the color.</param>
        /// <returns>The transparency from 0..1.</returns>
        public static double GetOpacity(byte value)
        {
            // Maps a channel byte to 0..1, e.g. 128 becomes about 0.502. Also used for the red,
            // green and blue channels.
            return value / 255d;
        }

        /// <summary>Transforms the color.</summary>
        /// <param name="color">The color.</param>
        /// <returns>The correctly formatted rgb color string.</returns>
        public static string TransformColor(LandenoColorWrapper color)
        {
            var background = GetBackground(color);
            var transformedColor = RemoveAlpha(color, background);
            var nfi = new NumberFormatInfo() { NumberDecimalSeparator = "."};
            //rgb-values as range of 0…1
            //all values must be set, otherwise no color is painted
            return $"{GetOpacity(transformedColor.Red).ToString(nfi)} {GetOpacity(transformedColor.Green).ToString(nfi)} {GetOpacity(transformedColor.Blue).ToString(nfi)}";
        }

        private static LandenoColorWrapper GetBackground(LandenoColorWrapper color)
        {
            var background = LandenoColors.White;

            //is it filling a polygon?
            //if not we do nothing.
            if (IsPolygon)
            {
                // An unset or empty stored background falls back to white. Colors outside a
                // polygon fill are always blended against white.
                background = BackgroundColor != null && !BackgroundColor.ColorValue.Equals(LandenoColors.Empty.ColorValue) ? BackgroundColor : LandenoColors.White;

                //reseting IsPolygon
                BackgroundColor = RemoveAlpha(color, background);
                // The opaque blend just stored becomes the background for the next polygon fill.
                IsPolygon = false;
            }

            return background;
        }

        private static LandenoColorWrapper RemoveAlpha(LandenoColorWrapper foreground, LandenoColorWrapper background)
        {
            // Fully opaque colors come back unchanged, and the background is ignored.
            if (foreground.Alpha == 255)
            {
                return foreground;
            }

            // Example: alpha 128 gives about 0.502, so red 0 over a white red of 255 gives 0*0.502
            // + 255*0.498, cast down to 127. The result is always fully opaque.
            double alphaPercentage = foreground.Alpha / 255.0;
            double transparencyPercentage = 1.0 - alphaPercentage;

            return new LandenoColorWrapper((byte)(foreground.Red * alphaPercentage + background.Red * transparencyPercentage),
                                           (byte)(foreground.Green * alphaPercentage + background.Green * transparencyPercentage),
                                           (byte)(foreground.Blue * alphaPercentage + background.Blue * transparencyPercentage),
                                           (byte)255);
        }
    }
}
