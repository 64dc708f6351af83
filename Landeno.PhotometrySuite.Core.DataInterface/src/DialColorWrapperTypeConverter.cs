/*
 * Lets TypeDescriptor users turn strings into DialColorWrapper objects and back. Parsing tries
 * three steps in order: a list of three or four comma-separated decimal bytes, then a '#'-prefixed
 * hex code, then an exact SKColors field name from a table the constructor builds by reflection.
 * Anything else goes to the base TypeConverter. Conversion to string yields an eight-digit
 * '#AARRGGBB' code that the '#' branch reads back.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Landeno.PhotometrySuite.Core.DataInterface
{
    public class DialColorWrapperTypeConverter : TypeConverter
    {
        /// <summary>
        /// Maps each public static SKColors field name to its value. The dictionary uses the
        /// default case-sensitive comparer, so "Red" is found but "red" is not.
        /// </summary>
        private readonly Dictionary<string, SKColor> _colors;

        public DialColorWrapperTypeConverter()
        {
            _colors = new Dictionary<string, SKColor>();
            // Names and values come from the same GetFields list, so field i is stored under its
            // own name.
            var members = typeof(SKColors).GetFields(BindingFlags.Public | BindingFlags.Static).Select(x => x.Name).ToArray();
            var fields = typeof(SKColors).GetFields(BindingFlags.Public | BindingFlags.Static).Select(fld => (SKColor)fld.GetValue(null)).ToArray();
            _colors = new Dictionary<string, SKColor>();
            for (var i = 0; i < fields.Length; i++)
            {
                _colors[ members[i]] = fields[i];
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;

            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is not string colorString)
                return base.ConvertFrom(context, culture, value);

            // handle e.g. color definitions like '15, 255,255,255'
            var strings = colorString.Split(',');
            // Only exactly three or four comma-separated parts take these branches. Any other
            // count falls through to the checks below, including a hex code or a name with no
            // commas.
            switch (strings.Length)
            {
                // Red, green and blue, with alpha forced to 255: "10, 20, 30" gives opaque R10 G20
                // B30. Only spaces are trimmed. Convert.ToByte throws FormatException on
                // non-numbers and OverflowException above 255, and neither is caught here.
                case 3:
                    {
                        var colorParts = strings.Select(x => x.Trim(' ')).ToArray();
                        return new DialColorWrapper
                        {
                            Alpha = Convert.ToByte(255),
                            Red = Convert.ToByte(colorParts[0]),
                            Green = Convert.ToByte(colorParts[1]),
                            Blue = Convert.ToByte(colorParts[2]),
                        };
                    }
                // Alpha comes first: "15, 255,255,255" becomes alpha 15 with white channels.
                case 4:
                    {
                        var colorParts = strings.Select(x => x.Trim(' ')).ToArray();
                        return new DialColorWrapper
                        {
                            Alpha = Convert.ToByte(colorParts[0]),
                            Red = Convert.ToByte(colorParts[1]),
                            Green = Convert.ToByte(colorParts[2]),
                            Blue = Convert.ToByte(colorParts[3]),
                        };
                    }
            }
            // An empty string reaches this slice, because Split returns one part for it, and the
            // range [..1] then throws ArgumentOutOfRangeException.
            if (colorString[..1] == "#")
            {
                // On a parse failure the base converter gets the value and throws
                // NotSupportedException rather than returning null.
                if (!SKColor.TryParse(colorString, out var c))
                    return base.ConvertFrom(context, culture, value);
                return new DialColorWrapper
                {
                    Alpha = c.Alpha,
                    Red = c.Red,
                    Green = c.Green,
                    Blue = c.Blue
                };
            }

            if (_colors.ContainsKey(colorString))
            {
                var color = _colors[colorString];
                return new DialColorWrapper
                {
                    Alpha = color.Alpha,
                    Red = color.Red,
                    Green = color.Green,
                    Blue = color.Blue,
                };
            }
            else return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string))
                return base.ConvertTo(context, culture, value, destinationType);

            // The cast throws InvalidCastException for any other type, and a null value fails on
            // the first channel read.
            DialColorWrapper color = (DialColorWrapper)value;
            byte[]? content = [color.Alpha, color.Red, color.Green, color.Blue];
            // BitConverter.ToString gives "80-FF-00-00" for half-transparent red; removing the
            // dashes yields "#80FF0000", uppercase and alpha first.
            return "#" + BitConverter.ToString(content).Replace("-", "");
        }
    }
}
