using System;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Core.Models;

/// <summary>
/// Colorimetric conversions of CIE 15 for the chromaticity charts. Chromaticities are passed as
/// <see cref="CieXYZ"/> with x in X and y in Y (Z is not read).
/// </summary>
public class Cie15SpectralCalculations
{
    // XYZ to linear sRGB (IEC 61966-2-1, D65).
    private static readonly Matrix3X3 XyzToSrgb = new(3.2406, -1.5372, -0.4986, -0.9689, 1.8758, 0.0415, 0.0557, -0.2040, 1.0570);

    /// <summary>CIE 1960 UCS: u = 4x / (-2x + 12y + 3), v = 6y / (-2x + 12y + 3).</summary>
    public CieUvUcs GetCie1960UcsCoordinates(CieXYZ chromaticity)
    {
        var denominator = -2 * chromaticity.X + 12 * chromaticity.Y + 3;
        return new CieUvUcs(4 * chromaticity.X / denominator, 6 * chromaticity.Y / denominator);
    }

    /// <summary>CIE 1976 UCS from CIE 1960 UCS: u' = u, v' = 1.5 v.</summary>
    public CieUvUcs GetCie1976UcsLuvCoordinates(CieUvUcs uv1960) => new(uv1960.U, 1.5 * uv1960.V);

    public uint GetRgbColorFromCie(CieXYZ chromaticity, bool maximizeBrightness) =>
        GetRgbColorFromCie(chromaticity.X, chromaticity.Y, maximizeBrightness);

    /// <summary>
    /// The sRGB colour (0xAARRGGBB, opaque) of chromaticity (x, y) at luminance 1; channels
    /// outside the sRGB gamut are clipped. With <paramref name="maximizeBrightness"/> the colour is
    /// scaled so that its largest channel is full. y ≤ 0 gives transparent black.
    /// </summary>
    public uint GetRgbColorFromCie(double x, double y, bool maximizeBrightness)
    {
        if (y <= 0)
        {
            return 0;
        }

        var xyz = new Vector3D(x / y, 1, (1 - x - y) / y);
        var linear = new[] { XyzToSrgb[0] * xyz, XyzToSrgb[1] * xyz, XyzToSrgb[2] * xyz };
        for (var i = 0; i < 3; i++)
        {
            linear[i] = Math.Max(0, linear[i]);
        }

        var max = Math.Max(linear[0], Math.Max(linear[1], linear[2]));
        var scale = maximizeBrightness && max > 0 ? 1 / max : 1;
        uint argb = 0xFF000000;
        for (var i = 0; i < 3; i++)
        {
            var c = Math.Min(1, linear[i] * scale);
            var encoded = c <= 0.0031308 ? 12.92 * c : 1.055 * Math.Pow(c, 1 / 2.4) - 0.055;
            argb |= (uint)Math.Round(encoded * 255) << (16 - 8 * i);
        }

        return argb;
    }
}
