/*
 * Wraps a SkiaSharp color in a mutable class with per-channel byte properties and implicit
 * conversions to and from SKColor, plus a TypeConverter that creates the wrapper from text and
 * writes it back as text. The converter builds a name-to-color lookup from the public static
 * fields of SKColors by reflection. It reads strings as three comma-separated channels (red,
 * green, blue, opaque), four channels (alpha first), a '#' hex form, or an exact color name.
 * Writing produces '#' followed by AARRGGBB hex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Charts.DataInterface
{
    [TypeConverter(typeof(DialColorWrapperTypeConverter))]
    public class DialColorWrapper
    {
        private SKColor _color;
        
        public byte Alpha
        {
            get => _color.Alpha;
            // SKColor is a struct and WithAlpha returns a new value, so each setter replaces the
            // whole stored color instead of changing it in place.
            set => _color = _color.WithAlpha(value);
        }
        public byte Red
        {
            get => _color.Red;
            set => _color = _color.WithRed(value);
        }
        public byte Green
        {
            get => _color.Green;
            set => _color = _color.WithGreen(value);
        }
        public byte Blue
        {
            get => _color.Blue;
            set => _color = _color.WithBlue(value);
        }

        public DialColorWrapper()
        {
            // Starts with every channel at zero, so an instance given only Red, Green and Blue
            // stays fully transparent until Alpha is set.
            _color = SKColor.Empty;
        }

        public DialColorWrapper(SKColor color)
        {
            _color = color;
        }
        
        /// <summary>
        /// The three-byte SKColor constructor makes the color opaque, with alpha 255.
        /// </summary>
        public DialColorWrapper(byte red, byte green, byte blue)
        {
            _color = new SKColor(red, green, blue);
        }
        
        public DialColorWrapper(byte red, byte green, byte blue, byte alpha)
        {
            _color = new SKColor(red, green, blue, alpha);
        }

        /// <summary>
        /// Reading the field of a null wrapper throws NullReferenceException, so null cannot become
        /// a default color.
        /// </summary>
        public static implicit operator SKColor(DialColorWrapper d) => d._color;
        public static implicit operator DialColorWrapper(SKColor d) => new DialColorWrapper(d);
    }
    
    public class DialColorWrapperTypeConverter : TypeConverter
    {
        private readonly Dictionary<string, SKColor> _colors;

        public DialColorWrapperTypeConverter()
        {
            _colors = new Dictionary<string, SKColor>();
            var names = typeof(SKColors)
                .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .Select(x => x.Name).ToArray();
            var colors = typeof(SKColors)
                .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .Select(fld => (SKColor)fld.GetValue(null)).ToArray();
            
            _colors = new Dictionary<string, SKColor>();
            for (int i = 0; i < colors.Length; i++)
            {
                // Names are read at the same index as the field.
                _colors[names[i]] = colors[i];
            }
        }
        
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        
        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object? value)
        {
            if (!(value is string g))
            {
                return base.ConvertFrom(context, culture!, value!);
            }
            // Hex and name strings contain no commas, so Split returns one part and they fall
            // through the switch to the checks below.
            var ss = g.Split(',');
            
            switch (ss.Length)
            {
                case 3:
                    // Only spaces are trimmed, and Convert.ToByte throws on text that is not a
                    // number or is above 255, such as "300". For example, "10, 20, 30" gives alpha
                    // 255, red 10, green 20 and blue 30.
                    var s = ss.Select(x => x.Trim(' ')).ToArray();
                    return new DialColorWrapper
                    {
                        Alpha = Convert.ToByte(255),
                        Red = Convert.ToByte(s[0]),
                        Green = Convert.ToByte(s[1]),
                        Blue = Convert.ToByte(s[2])
                    };
                case 4:
                    // Alpha comes first here, so "128,255,0,0" gives a half-transparent red.
                    var n = ss.Select(x => x.Trim(' ')).ToArray();
                    return new DialColorWrapper
                    {
                        Alpha = Convert.ToByte(n[0]),
                        Red = Convert.ToByte(n[1]),
                        Green = Convert.ToByte(n[2]),
                        Blue = Convert.ToByte(n[3])
                    };
            }
            if (g.Substring(0, 1) == "#")
            {
                // Text that SKColor cannot parse goes to the base converter, which throws
                // NotSupportedException for strings.
                if (!SKColor.TryParse(g, out var skcolor)) return base.ConvertFrom(context, culture!, value!);
                
                return new DialColorWrapper
                {
                    Alpha = skcolor.Alpha,
                    Red = skcolor.Red,
                    Green = skcolor.Green,
                    Blue = skcolor.Blue
                };
            }
            // The lookup uses the default case-sensitive comparer, so "Red" matches but "red" does
            // not.
            if (_colors.ContainsKey(g))
            {
                var skcolor = _colors[g];
                return new DialColorWrapper
                {
                    Alpha = skcolor.Alpha,
                    Red = skcolor.Red,
                    Green = skcolor.Green,
                    Blue = skcolor.Blue
                };
            }

            // Strings that match none of the forms above end here, including comma lists with two
            // or five parts.
            return base.ConvertFrom(context, culture!, value!);
        }
        
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            if (destinationType != typeof(string))
            {
                return base.ConvertTo(context, culture, value!, destinationType);
            }
            // The cast throws if the value is not a DialColorWrapper.
            var c = (DialColorWrapper)value!;
            byte[] p = { c.Alpha, c.Red, c.Green, c.Blue };
            // BitConverter writes "FF-10-20-30" for alpha 255, red 16, green 32 and blue 48. With
            // the dashes removed, this becomes "#FF102030".
            return "#" + BitConverter.ToString(p).Replace("-","");
        }
    }
}
