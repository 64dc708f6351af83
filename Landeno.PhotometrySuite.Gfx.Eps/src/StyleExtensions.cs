/*
 * Turns chart styles, clip shapes, point lists and text properties into PostScript fragments for
 * the EPS writer. Canvas y values pass through TransformY so they measure up from the bottom, and
 * colours become RGB triples in the range 0 to 1. Numbers are written with a dot as the decimal
 * separator whatever the current culture. Path and style fragments end in a space when not empty,
 * so callers can join them directly. TransformClipPath builds its path through TransformClipShape,
 * which uses TransformPoints for polygons.
 */
using System.Text;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Gfx.Eps;

internal static class StyleExtensions
{
    /// <summary>
    /// PostScript puts y=0 at the bottom, while canvas y grows downward. y 30 in a height of 200
    /// becomes 170.
    /// </summary>
    internal static double TransformY(this double y, double viewportHeight)
    {
        // This is plain subtraction, so values outside 0..height are not clamped: y -10 in a
        // height of 200 becomes 210.
        return viewportHeight - y;
    }

    /// <summary>
    /// Emits the shape's path, strokes a copy of it and then makes it the clip. The gs opened first
    /// is not closed in this string, so the clip lasts until a later gr.
    /// </summary>
    internal static string TransformClipPath(this ClipPath clipPath, double viewportHeight)
    {
        var eps = new StringBuilder();
        eps.Append("gs ");
        eps.Append($"{clipPath.Shape.TransformClipShape(viewportHeight)} ");
        // The outline is stroked inside gs/gr because stroke consumes the current path that clip
        // still needs.
        eps.Append("gs stroke ");
        eps.Append("gr ");
        eps.Append("clip ");
        return eps.ToString();
    }

    /// <summary>
    /// Circles become a full 0 to 360 arc around the flipped centre, and polygons become their
    /// point path; both are closed with cp. For rectangles only Top is flipped, while Bottom, Right
    /// and Left are written as stored. Any other shape gives an empty string, so no path is
    /// emitted.
    /// </summary>
    private static string TransformClipShape(this INonDrawable shape, double viewportHeight)
    {
        return shape switch
        {
            Circle circle => FormattableString.Invariant($"{circle.X} {circle.Y.TransformY(viewportHeight)} {circle.Radius} 0 360 arc ") +
                             $"cp ",
            Polygon polygon => $"{polygon.Points.TransformPoints(viewportHeight)}" +
                             $"cp ",
            RectangleShape rectangle => FormattableString.Invariant($"0 {rectangle.Bottom} -{rectangle.Right} 0 0 -{rectangle.Bottom} {rectangle.Right} 0 {rectangle.Left} {rectangle.Top.TransformY(viewportHeight)} rectangle ") +
                              $"",
            _ => string.Empty
        };
    }

    internal static string TransformStrokeAndFill(this StrokeAndFillStyle style)
    {
        var eps = new StringBuilder();
        var numberFormatInfo = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };

        // The fill block is skipped when FillColor is Empty or Transparent, so an unfilled style
        // emits only colour, width and dash.
        if (style.FillColor != DialColors.Empty && style.FillColor != DialColors.Transparent)
        {
            // Filling inside gs/gr keeps the path for the stroke that the caller issues
            // afterwards.
            eps.Append("gs ");
            eps.Append($"{style.FillColor.TransformColor()} srgb ");
            eps.Append("fi ");
            eps.Append("gr ");
        }

        if (style.StrokeColor != DialColors.Empty && style.StrokeColor != DialColors.Transparent)
        {
            eps.Append($"{style.StrokeColor.TransformColor()} srgb ");
        }
        else
        {
            // A missing or transparent stroke colour falls back to black.
            eps.Append("0 setgray ");
        }

        // Width is written for every style, with the dot separator set in numberFormatInfo.
        eps.Append($"{style.Width.ToString(numberFormatInfo)} slw ");

        // Any non-null DashArray emits setdash, whatever its lengths: Solid 4 and Gap 2 give [4 2]
        // 0 setdash.
        if (style.DashArray != null)
        {
            // setdash reads the number after the array as the phase offset. The array holds the
            // dash and gap lengths, and the offset is zero.
            eps.Append(string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "[{0} {1}] 0 setdash ", style.DashArray.Solid, style.DashArray.Gap));
        }

        return eps.ToString();
    }

    /// <summary>
    /// Gives the same colour, width and dash output as TransformStrokeAndFill, without the fill
    /// block. Width is written in both colour branches.
    /// </summary>
    internal static string TransformStroke(this IStrokeStyle style)
    {
        var eps = new StringBuilder();
        var numberFormatInfo = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };

        if (style.StrokeColor != DialColors.Empty && style.StrokeColor != DialColors.Transparent)
        {
            eps.Append($"{style.StrokeColor.TransformColor()} srgb ");
            eps.Append($"{style.Width.ToString(numberFormatInfo)} slw ");
        }
        else
        {
            eps.Append("0 setgray ");
            eps.Append($"{style.Width.ToString(numberFormatInfo)} slw ");
        }

        if (style.DashArray != null)
        {
            eps.Append(string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                "[{0} {1}] 0 setdash ", style.DashArray.Solid, style.DashArray.Gap));
        }

        return eps.ToString();
    }

    internal static string TransformColor(this DialColor color)
    {
        var numberFormatInfo = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };
        // Channels in the range 0–255 map to 0–1, so 255, 128, 0 gives "1 0.5019607843137255 0".
        var red = (color.Red / 255.0).ToString(numberFormatInfo);
        var green = (color.Green / 255.0).ToString(numberFormatInfo);
        var blue = (color.Blue / 255.0).ToString(numberFormatInfo);

        return $"{red} {green} {blue}";
    }

    /// <summary>
    /// The first point opens the path with npmt and each later one adds lto. Points (10, 20) and
    /// (30, 40) with height 100 give 10 80 npmt 30 60 lto.
    /// </summary>
    internal static string TransformPoints(this MutablePoint2D[] points, double viewportHeight)
    {
        var numberFormatInfo = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };
        var eps = new StringBuilder();
        // An empty array throws here. A single point yields only the moveto.
        eps.Append(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                 $"{points[0].X.ToString(numberFormatInfo)} " +
                                 $"{((double)points[0].Y).TransformY(viewportHeight).ToString(numberFormatInfo)} " +
                                 $"npmt "));

        foreach (var point in points.Skip(1))
        {
            eps.Append(string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                $"{point.X.ToString(numberFormatInfo)} " +
                $"{((double)point.Y).TransformY(viewportHeight).ToString(numberFormatInfo)} " +
                $"lto "));
        }

        return eps.ToString();
    }

    /// <summary>
    /// Left gives an empty suffix and Right gives align-right; Center and every other value fall
    /// through to align-center.
    /// </summary>
    internal static string TransformAlignmentEps(this TextAlignment textAlignment)
    {
        return textAlignment switch
        {
            TextAlignment.Left => string.Empty,
            TextAlignment.Right => "align-right",
            _ => "align-center"
        };
    }

    /// <summary>
    /// Only Normal gives an empty suffix; every other weight gives -Bold.
    /// </summary>
    internal static string TransformFontWeightEps(this FontWeight weight)
    {
        return weight switch
        {
            FontWeight.Normal => string.Empty,
            _ => "-Bold"
        };
    }

    /// <summary>
    /// A null content throws at content.Length. The capacity is only a starting size and grows as
    /// escapes lengthen the text.
    /// </summary>
    internal static string TransformContent(this string content)
    {
        var temStr = new StringBuilder(content.Length);
        foreach (var c in content)
        {
            // Backslash and parentheses delimit PostScript strings, so they must be escaped.
            if (c is '\\' or '(' or ')')
            {
                temStr.Append('\\').Append(c);
            }
            else if (c > 126)
            {
                // Characters above 126 become octal escapes, which are read through the ISO
                // Latin-1 encoding: '°' (176) becomes \260.
                var replacement = '\\' + Convert.ToString(c, 8);
                // Convert.ToString with base 8 writes no leading zeros; characters 127 to 255 give
                // three octal digits, e.g. 127 gives \177.
                temStr.Append(replacement);
            }
            else
            {
                temStr.Append(c);
            }
        }

        return temStr.ToString();
    }
}
