using System;
using System.Globalization;

namespace PhotometryExport
{
    internal static class Parse
    {
        /// <summary>
        /// This method converts a string into a double value.
        /// </summary>
        /// <param name="text">Text which has to be parsed.</param>
        /// <param name="value">Altenativ result of the method</param>
        /// <returns>Result of the conversion</returns>
        public static bool ToDouble(string text, out double value)
        {
            bool result = true;

            try
            {
                // A comma is always read as the decimal separator, so "1,5" gives 1.5 and
                // "1,000.5" fails.
                value = double.Parse(text.Replace(',', '.'), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Any failure, null text included, returns false with value 0.
                value = default(double);
                result = false;
            }

            return result;
        }
        
        /// <summary>
        /// This method converts a string into a long value.
        /// </summary>
        /// <param name="text">String which has to be parsed</param>
        /// <param name="value">Alternativ result of the method</param>
        /// <returns>Result of the conversion</returns>
        public static bool ToInt64(string text, out long value)
        {
            bool result = false;
            value = 0;
            try
            {
            // Everything from the first comma or dot on is cut off without rounding, so "12,9"
            // gives 12. ".5" fails because nothing precedes the separator.
            if (text.Contains(",") || text.Contains("."))
            {
                        value = long.Parse(text.Substring(0, text.IndexOfAny(new[] {',', '.'})), CultureInfo.InvariantCulture);
            }
            else
            {
                        // Unlike the branch above, this parse follows the current culture.
                        value = long.Parse(text);
            }
                result = true;
            }catch{}

            return result;
        }
    }
}
