using SkiaSharp;
using System;
using System.ComponentModel;

namespace Landeno.PhotometrySuite.Core.DataInterface
{
    /// <summary>
    /// String conversions, for example from property editors or serializers that go through
    /// TypeDescriptor, use this converter.
    /// </summary>
    [TypeConverter(typeof(DialColorWrapperTypeConverter))]
    public class DialColorWrapper
    {
        SKColor _color = SKColor.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialColorWrapper"/> class.
        /// </summary>
        public DialColorWrapper()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialColorWrapper"/> class.
        /// </summary>
        /// <param name="color">The color.</param>
        public DialColorWrapper(DialColorWrapper color)
        {
            // This copies the numeric value, so the new instance and the source can change
            // independently.
            _color = new SKColor(color.ColorValue);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialColorWrapper"/> class.
        /// </summary>
        /// <param name="hexCode">The hexCode.</param>
        public DialColorWrapper(string hexCode)
        {
            // Example: "#FF8000" is trimmed to "ffFF8000" and parsed as 0xFFFF8000.
            // Convert.ToUInt32 throws on non-hex digits or on more than eight digits.
            _color = new SKColor(Convert.ToUInt32(TrimHexCode(hexCode), 16));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialColorWrapper"/> class.
        /// Based on the RGB-Color-Model, where every value can range from 0-255.
        /// The Alpha of the color will be set to 255.
        /// </summary>
        /// <param name="red">The red.</param>
        /// <param name="green">The green.</param>
        /// <param name="blue">The blue.</param>
        public DialColorWrapper(byte red, byte green, byte blue)
        {
            _color = new SKColor(red, green, blue);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DialColorWrapper"/> class.
        /// Based on the RGB-Color-Model, where every value can range from 0-255.
        /// </summary>
        /// <param name="red">The red.</param>
        /// <param name="green">The green.</param>
        /// <param name="blue">The blue.</param>
        /// <param name="alpha">The alpha.</param>
        public DialColorWrapper(byte red, byte green, byte blue, byte alpha)
        {
            _color = new SKColor(red, green, blue, alpha);
        }

        public DialColorWrapper(uint value)
        {
            _color = new SKColor(value);
        }

        public DialColorWrapper(SKColor color)
        {
            _color = color;
        }

        /// <summary>
        /// Gets or sets the alpha.
        /// </summary>
        /// <value>The alpha.</value>
        public byte Alpha
        {
            get => _color.Alpha;
            // SKColor is an immutable struct, so each setter replaces the whole value with a copy
            // that has one channel changed.
            set { _color = _color.WithAlpha(value); }
        }

        /// <summary>
        /// Gets or sets the red.
        /// </summary>
        /// <value>The red.</value>
        public byte Red
        {
            get => _color.Red;
            set { _color = _color.WithRed(value); }
        }

        /// <summary>
        /// Gets or sets the green.
        /// </summary>
        public byte Green
        {
            get => _color.Green;
            set { _color = _color.WithGreen(value); }
        }

        /// <summary>
        /// Gets or sets the blue.
        /// </summary>
        public byte Blue
        {
            get => _color.Blue;
            set { _color = _color.WithBlue(value); }
        }

        /// <summary>
        /// Gets the uint value.
        /// </summary>
        public uint ColorValue =>
            Convert.ToUInt32(TrimHexCode(_color.ToString()), 16);

        /// <summary>
        /// Gets the uint value (0xAARRGGBB), as the bitmap back end hands it to SKColor.
        /// </summary>
        public uint Color => ColorValue;

        /// <summary>
        /// Returns a new color with the same channels and the given alpha.
        /// </summary>
        public DialColorWrapper WithAlpha(byte alpha) => new(_color.WithAlpha(alpha));

        /// <summary>
        /// Converts to hexcode.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string ToString() => _color.ToString();

        /// <summary>
        /// The string form comes from SKColor.ToString. The opposite conversion below parses that
        /// hex text back again.
        /// </summary>
        public static implicit operator string(DialColorWrapper d) => d._color.ToString();
        public static implicit operator DialColorWrapper(string hexCode) => new(hexCode);
        public static implicit operator SKColor(DialColorWrapper d) => d._color;
        public static implicit operator DialColorWrapper(SKColor d) => new(d);
        public static explicit operator DialColorWrapper(uint value) => new(value);

        /// <summary>
        /// Only the first prefix found is handled, and every occurrence of it is removed. Six
        /// digits get an opaque "ff" alpha in front. Any other length, such as 3 or 7, passes
        /// through unchanged.
        /// </summary>
        private static string TrimHexCode(string hexCode)
        {
            if (hexCode.Contains("#")) hexCode = hexCode.Replace("#", "");
            else if (hexCode.Contains("0x")) hexCode = hexCode.Replace("0x", "");
            else if (hexCode.Contains("&H")) hexCode = hexCode.Replace("&H", "");

            if (hexCode.Length == 6) hexCode = "ff" + hexCode;

            return hexCode;
        }
    }
}
