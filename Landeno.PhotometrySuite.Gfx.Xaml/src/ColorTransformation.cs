/*
 * Formats colours as XAML hex strings in #AARRGGBB order, with alpha first.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

internal static class ColorTransformation
{
    public static string Color2Hex(DialColorWrapper? color)
    {
        var r = color.Red;
        var g = color.Green;
        var b = color.Blue;
        var a = color.Alpha;
        return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", a, r, g, b);
    }

    public static string Color2Hex(DialColorWrapper color, double opacity)
    {
        var r = color.Red;
        var g = color.Green;
        var b = color.Blue;
        // Opacity in the range 0..1 is scaled to 0..255 and rounded, and it takes the place of the
        // colour's own alpha. For example, 0.5 gives 128 (0x80).
        var a = Convert.ToInt32(opacity * 255);
        return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", a, r, g, b);
    }
}
