/*
 * Turns a point array into the space-separated "x,y" list used by XAML Points attributes. For
 * example, (1,2) and (3.5,4) give "1,2 3.5,4 ", with a trailing space.
 */
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Xaml;

internal static class PointExtension
{
    public static string Transform(this Point2D[] points)
    {
        var builder = new StringBuilder();
        for (var i = 0; i < points.Length; i++)
            builder.Append(FormattableString.Invariant($"{points[i].X},{points[i].Y} "));
        return builder.ToString();
    }
}
