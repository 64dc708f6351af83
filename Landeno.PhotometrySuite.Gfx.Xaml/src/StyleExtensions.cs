/*
 * Turns styles, points, colours and font settings into XAML attribute text, formatting numbers
 * with the invariant culture so decimals always use a dot. A stroke becomes StrokeThickness, a
 * #AARRGGBB Stroke and an optional StrokeDashArray. A fill is either a colour or, when a gradient
 * is set, a StaticResource reference to the gradient's Id, which must be defined as a resource
 * where the shape is used.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using System.Globalization;
using System.Text;

namespace Landeno.PhotometrySuite.Gfx.Xaml;

internal static class StyleExtensions
{
    /// <summary>
    /// The four branches cover each pairing of dash array and gradient. The doubled braces are
    /// string.Format escapes, so a gradient with Id "g1" gives Fill='{StaticResource g1}'.
    /// </summary>
    internal static string TransformStrokeAndFill(this StrokeAndFillStyle style)
    {
        var dashArray = style.DashArray != null ? FormattableString.Invariant($"StrokeDashArray='{style.DashArray.Solid},{style.DashArray.Gap}'") : null;
        // DashArray Without Gradient 
        if (style.DashArray != null && style.Gradient is null)
            return string.Format(CultureInfo.InvariantCulture, "StrokeThickness='{0}' Stroke='{1}' {2} Fill='{3}'", style.Width, style.StrokeColor.Color2Hex(), dashArray, style.FillColor.Color2Hex());

        // DashArray With Gradient
        if (style.DashArray != null && style.Gradient != null)
            return string.Format(CultureInfo.InvariantCulture, "StrokeThickness='{0}' Stroke='{1}' {2} Fill='{{StaticResource {3}}}'", style.Width, style.StrokeColor.Color2Hex(), dashArray, style.Gradient.Id);

        // Without DashArray Without Gradient
        if (style.DashArray == null && style.Gradient == null)
            return string.Format(CultureInfo.InvariantCulture, "StrokeThickness='{0}' Stroke='{1}' Fill='{2}'", style.Width, style.StrokeColor.Color2Hex(), style.FillColor.Color2Hex());

        // Without DashArray With Gradient
        if (style.DashArray == null && style.Gradient != null)
            return string.Format(CultureInfo.InvariantCulture, "StrokeThickness='{0}' Stroke='{1}' Fill='{{StaticResource {2}}}'", style.Width, style.StrokeColor.Color2Hex(), style.Gradient.Id);

        return string.Empty;
    }

    internal static string TransformStroke(this IStrokeStyle style)
    {
        return style.DashArray != null
            ? string.Format(CultureInfo.InvariantCulture, "StrokeThickness='{0}' Stroke='{1}' {2}", style.Width, style.StrokeColor.Color2Hex(), FormattableString.Invariant($"StrokeDashArray='{style.DashArray.Solid},{style.DashArray.Gap}'"))
            : string.Format(CultureInfo.InvariantCulture, "StrokeThickness='{0}' Stroke='{1}'", style.Width, style.StrokeColor.Color2Hex());
    }

    /// <summary>
    /// Gives space-separated X,Y pairs with a trailing space, for example "1,2 3,4 ".
    /// </summary>
    internal static string TransformPoints(this MutablePoint2D[] points)
    {
        var builder = new StringBuilder();

        for (var i = 0; i < points.Length; i++)
        {
            builder.Append(FormattableString.Invariant($"{points[i].X},{points[i].Y} "));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Alpha comes first: opaque red (255, 255, 0, 0) gives "#FFFF0000".
    /// </summary>
    internal static string Color2Hex(this Core.DataInterface.DialColorWrapper color) => string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.Alpha, color.Red, color.Green, color.Blue);

    internal static string TransformFontWeight(this Core.DataInterface.FontWeight weight) => weight == Core.DataInterface.FontWeight.Normal ? "Normal" : "Bold";

    /// <summary>
    /// Any value other than Left or Right maps to Center.
    /// </summary>
    internal static string TransformAlignment(this Core.DataInterface.TextAlignment textAlignment) => textAlignment == Core.DataInterface.TextAlignment.Left ? "Left" : textAlignment == Core.DataInterface.TextAlignment.Right ? "Right" : "Center";

    /// <summary>
    /// The cast truncates: 12 pt gives 16 px, and 10 pt gives 13.33 and so 13.
    /// </summary>
    internal static int TransformFontHeightToPixels(this double fontHeightInPt) => (int)(96 * (fontHeightInPt / 72));
}
