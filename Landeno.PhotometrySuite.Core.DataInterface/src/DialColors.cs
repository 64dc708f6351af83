/*
 * Provides named color presets as ready-made DialColorWrapper objects. Each is built from a 32-bit
 * value that the uint constructor passes to SKColor, which reads it as 0xAARRGGBB. The fields are
 * static and initialised once, so every caller that reads a preset gets the same mutable wrapper.
 * Setting its Alpha or Red property changes that preset for all later readers, so a private copy
 * needs the copy constructor, as TextStyle uses for Transparent. The type converter's name lookup
 * is built from SKColors, not from these fields, so a name added here does not become parseable.
 */
using SkiaSharp;

namespace Landeno.PhotometrySuite.Core.DataInterface
{
    /// <summary>
    /// Holds only static members; a DialColors value itself carries no data.
    /// </summary>
    public struct DialColors
    {
        /// <summary>
        /// Unlike the fields below, this property builds a new wrapper on every read, so callers
        /// may change the result freely. The value 0 means alpha 0 and all channels 0, the same
        /// state the parameterless DialColorWrapper constructor starts from.
        /// </summary>
        public static DialColorWrapper Empty => new(0x0);

        /// <summary>
        /// Worked example of the encoding: 0xFFF0F8FF splits into alpha 0xFF (255, opaque), red
        /// 0xF0 (240), green 0xF8 (248) and blue 0xFF (255). Every preset from here through
        /// YellowGreen starts with 0xFF, so all of them are fully opaque.
        /// </summary>
        public static DialColorWrapper AliceBlue = new(0xFFF0F8FF);
        public static DialColorWrapper AntiqueWhite = new(0xFFFAEBD7);
        /// <summary>
        /// Aqua and Cyan hold the same value but are two separate objects. DialColorWrapper does
        /// not override equality, so Aqua == Cyan is false, and colors should be compared through
        /// ColorValue.
        /// </summary>
        public static DialColorWrapper Aqua = new(0xFF00FFFF);
        public static DialColorWrapper Aquamarine = new(0xFF7FFFD4);
        public static DialColorWrapper Azure = new(0xFFF0FFFF);
        public static DialColorWrapper Beige = new(0xFFF5F5DC);
        public static DialColorWrapper Bisque = new(0xFFFFE4C4);
        /// <summary>
        /// All three color channels are 0 but alpha is 0xFF, so Black is opaque, while Empty has
        /// alpha 0. The type converter writes this preset as "#FF000000".
        /// </summary>
        public static DialColorWrapper Black = new(0xFF000000);
        public static DialColorWrapper BlanchedAlmond = new(0xFFFFEBCD);
        /// <summary>
        /// Only the lowest byte is set besides alpha, so the wrapper's Blue property reads 255
        /// while Red and Green read 0.
        /// </summary>
        public static DialColorWrapper Blue = new(0xFF0000FF);
        public static DialColorWrapper BlueViolet = new(0xFF8A2BE2);
        public static DialColorWrapper Brown = new(0xFFA52A2A);
        public static DialColorWrapper BurlyWood = new(0xFFDEB887);
        public static DialColorWrapper CadetBlue = new(0xFF5F9EA0);
        public static DialColorWrapper Chartreuse = new(0xFF7FFF00);
        public static DialColorWrapper Chocolate = new(0xFFD2691E);
        public static DialColorWrapper Coral = new(0xFFFF7F50);
        public static DialColorWrapper CornflowerBlue = new(0xFF6495ED);
        public static DialColorWrapper Cornsilk = new(0xFFFFF8DC);
        public static DialColorWrapper Crimson = new(0xFFDC143C);
        public static DialColorWrapper Cyan = new(0xFF00FFFF);
        public static DialColorWrapper DarkBlue = new(0xFF00008B);
        public static DialColorWrapper DarkCyan = new(0xFF008B8B);
        public static DialColorWrapper DarkGoldenrod = new(0xFFB8860B);
        /// <summary>
        /// Each channel is 0xA9 (169), higher than Gray's 0x80 (128), so DarkGray is the lighter of
        /// the two despite its name. Equal channels keep each gray preset neutral.
        /// </summary>
        public static DialColorWrapper DarkGray = new(0xFFA9A9A9);
        public static DialColorWrapper DarkGreen = new(0xFF006400);
        public static DialColorWrapper DarkKhaki = new(0xFFBDB76B);
        public static DialColorWrapper DarkMagenta = new(0xFF8B008B);
        public static DialColorWrapper DarkOliveGreen = new(0xFF556B2F);
        public static DialColorWrapper DarkOrange = new(0xFFFF8C00);
        public static DialColorWrapper DarkOrchid = new(0xFF9932CC);
        public static DialColorWrapper DarkRed = new(0xFF8B0000);
        public static DialColorWrapper DarkSalmon = new(0xFFE9967A);
        public static DialColorWrapper DarkSeaGreen = new(0xFF8FBC8B);
        public static DialColorWrapper DarkSlateBlue = new(0xFF483D8B);
        public static DialColorWrapper DarkSlateGray = new(0xFF2F4F4F);
        public static DialColorWrapper DarkTurquoise = new(0xFF00CED1);
        public static DialColorWrapper DarkViolet = new(0xFF9400D3);
        public static DialColorWrapper DeepPink = new(0xFFFF1493);
        public static DialColorWrapper DeepSkyBlue = new(0xFF00BFFF);
        /// <summary>
        /// At 0x69 (105) per channel, DimGray is darker than both Gray and DarkGray.
        /// </summary>
        public static DialColorWrapper DimGray = new(0xFF696969);
        public static DialColorWrapper DodgerBlue = new(0xFF1E90FF);
        public static DialColorWrapper Firebrick = new(0xFFB22222);
        public static DialColorWrapper FloralWhite = new(0xFFFFFAF0);
        public static DialColorWrapper ForestGreen = new(0xFF228B22);
        /// <summary>
        /// Same value as Magenta further down; as with Aqua and Cyan, the two are distinct
        /// instances.
        /// </summary>
        public static DialColorWrapper Fuchsia = new(0xFFFF00FF);
        public static DialColorWrapper Gainsboro = new(0xFFDCDCDC);
        public static DialColorWrapper GhostWhite = new(0xFFF8F8FF);
        public static DialColorWrapper Gold = new(0xFFFFD700);
        public static DialColorWrapper Goldenrod = new(0xFFDAA520);
        public static DialColorWrapper Gray = new(0xFF808080);
        /// <summary>
        /// The green channel is only 0x80 (128). The full-intensity 0xFF green is Lime, so code
        /// that wants pure RGB green should use Lime.
        /// </summary>
        public static DialColorWrapper Green = new(0xFF008000);
        public static DialColorWrapper GreenYellow = new(0xFFADFF2F);
        public static DialColorWrapper Honeydew = new(0xFFF0FFF0);
        public static DialColorWrapper HotPink = new(0xFFFF69B4);
        public static DialColorWrapper IndianRed = new(0xFFCD5C5C);
        public static DialColorWrapper Indigo = new(0xFF4B0082);
        public static DialColorWrapper Ivory = new(0xFFFFFFF0);
        public static DialColorWrapper Khaki = new(0xFFF0E68C);
        public static DialColorWrapper Lavender = new(0xFFE6E6FA);
        public static DialColorWrapper LavenderBlush = new(0xFFFFF0F5);
        public static DialColorWrapper LawnGreen = new(0xFF7CFC00);
        public static DialColorWrapper LemonChiffon = new(0xFFFFFACD);
        public static DialColorWrapper LightBlue = new(0xFFADD8E6);
        public static DialColorWrapper LightCoral = new(0xFFF08080);
        public static DialColorWrapper LightCyan = new(0xFFE0FFFF);
        public static DialColorWrapper LightGoldenrodYellow = new(0xFFFAFAD2);
        /// <summary>
        /// Each channel is 0xD3 (211), which lies between DarkGray (169) and White (255).
        /// </summary>
        public static DialColorWrapper LightGray = new(0xFFD3D3D3);
        public static DialColorWrapper LightGreen = new(0xFF90EE90);
        public static DialColorWrapper LightPink = new(0xFFFFB6C1);
        public static DialColorWrapper LightSalmon = new(0xFFFFA07A);
        public static DialColorWrapper LightSeaGreen = new(0xFF20B2AA);
        public static DialColorWrapper LightSkyBlue = new(0xFF87CEFA);
        public static DialColorWrapper LightSlateGray = new(0xFF778899);
        public static DialColorWrapper LightSteelBlue = new(0xFFB0C4DE);
        public static DialColorWrapper LightYellow = new(0xFFFFFFE0);
        public static DialColorWrapper Lime = new(0xFF00FF00);
        public static DialColorWrapper LimeGreen = new(0xFF32CD32);
        public static DialColorWrapper Linen = new(0xFFFAF0E6);
        public static DialColorWrapper Magenta = new(0xFFFF00FF);
        public static DialColorWrapper Maroon = new(0xFF800000);
        public static DialColorWrapper MediumAquamarine = new(0xFF66CDAA);
        public static DialColorWrapper MediumBlue = new(0xFF0000CD);
        public static DialColorWrapper MediumOrchid = new(0xFFBA55D3);
        public static DialColorWrapper MediumPurple = new(0xFF9370DB);
        public static DialColorWrapper MediumSeaGreen = new(0xFF3CB371);
        public static DialColorWrapper MediumSlateBlue = new(0xFF7B68EE);
        public static DialColorWrapper MediumSpringGreen = new(0xFF00FA9A);
        public static DialColorWrapper MediumTurquoise = new(0xFF48D1CC);
        public static DialColorWrapper MediumVioletRed = new(0xFFC71585);
        public static DialColorWrapper MidnightBlue = new(0xFF191970);
        public static DialColorWrapper MintCream = new(0xFFF5FFFA);
        public static DialColorWrapper MistyRose = new(0xFFFFE4E1);
        public static DialColorWrapper Moccasin = new(0xFFFFE4B5);
        public static DialColorWrapper NavajoWhite = new(0xFFFFDEAD);
        public static DialColorWrapper Navy = new(0xFF000080);
        public static DialColorWrapper OldLace = new(0xFFFDF5E6);
        public static DialColorWrapper Olive = new(0xFF808000);
        public static DialColorWrapper OliveDrab = new(0xFF6B8E23);
        public static DialColorWrapper Orange = new(0xFFFFA500);
        public static DialColorWrapper OrangeRed = new(0xFFFF4500);
        public static DialColorWrapper Orchid = new(0xFFDA70D6);
        public static DialColorWrapper PaleGoldenrod = new(0xFFEEE8AA);
        public static DialColorWrapper PaleGreen = new(0xFF98FB98);
        public static DialColorWrapper PaleTurquoise = new(0xFFAFEEEE);
        public static DialColorWrapper PaleVioletRed = new(0xFFDB7093);
        public static DialColorWrapper PapayaWhip = new(0xFFFFEFD5);
        public static DialColorWrapper PeachPuff = new(0xFFFFDAB9);
        public static DialColorWrapper Peru = new(0xFFCD853F);
        public static DialColorWrapper Pink = new(0xFFFFC0CB);
        public static DialColorWrapper Plum = new(0xFFDDA0DD);
        public static DialColorWrapper PowderBlue = new(0xFFB0E0E6);
        public static DialColorWrapper Purple = new(0xFF800080);
        /// <summary>
        /// Apart from alpha, only the red byte is 0xFF. ConvertTo writes it as "#FFFF0000", and the
        /// converter reads "255,0,0" or "255,255,0,0" back to the same channels.
        /// </summary>
        public static DialColorWrapper Red = new(0xFFFF0000);
        public static DialColorWrapper RosyBrown = new(0xFFBC8F8F);
        public static DialColorWrapper RoyalBlue = new(0xFF4169E1);
        public static DialColorWrapper SaddleBrown = new(0xFF8B4513);
        public static DialColorWrapper Salmon = new(0xFFFA8072);
        public static DialColorWrapper SandyBrown = new(0xFFF4A460);
        public static DialColorWrapper SeaGreen = new(0xFF2E8B57);
        public static DialColorWrapper SeaShell = new(0xFFFFF5EE);
        public static DialColorWrapper Sienna = new(0xFFA0522D);
        public static DialColorWrapper Silver = new(0xFFC0C0C0);
        public static DialColorWrapper SkyBlue = new(0xFF87CEEB);
        public static DialColorWrapper SlateBlue = new(0xFF6A5ACD);
        public static DialColorWrapper SlateGray = new(0xFF708090);
        public static DialColorWrapper Snow = new(0xFFFFFAFA);
        public static DialColorWrapper SpringGreen = new(0xFF00FF7F);
        public static DialColorWrapper SteelBlue = new(0xFF4682B4);
        public static DialColorWrapper Tan = new(0xFFD2B48C);
        public static DialColorWrapper Teal = new(0xFF008080);
        public static DialColorWrapper Thistle = new(0xFFD8BFD8);
        public static DialColorWrapper Tomato = new(0xFFFF6347);
        public static DialColorWrapper Turquoise = new(0xFF40E0D0);
        public static DialColorWrapper Violet = new(0xFFEE82EE);
        public static DialColorWrapper Wheat = new(0xFFF5DEB3);
        /// <summary>
        /// All four bytes are 0xFF, so ColorValue returns 0xFFFFFFFF, which is uint.MaxValue.
        /// </summary>
        public static DialColorWrapper White = new(0xFFFFFFFF);
        public static DialColorWrapper WhiteSmoke = new(0xFFF5F5F5);
        public static DialColorWrapper Yellow = new(0xFFFFFF00);
        public static DialColorWrapper YellowGreen = new(0xFF9ACD32);
        /// <summary>
        /// The literal has only six hex digits, so the value is 0x00FFFFFF: alpha 0 with white
        /// channels, fully transparent. The string constructor works differently: TrimHexCode
        /// prefixes "ff" to a six-digit code, so "#FFFFFF" gives opaque white. TextStyle.FrameColor
        /// falls back to a copy of this preset when no frame color is set.
        /// </summary>
        public static DialColorWrapper Transparent = new(0xFFFFFF);
    }
}
