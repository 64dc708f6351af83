/*
 * Extension methods that each append one line of PostScript to a StringBuilder for one chart
 * shape. They use short procedure names such as gs, np, rectangle, line, sf and s, which the
 * renderer's prolog defines, so their output only works after those definitions. Each draw method
 * first appends the shape's clip path, when there is one, on the same line, then the shape itself.
 * DrawText calls WriteGreekLetters first, which may draw a Symbol-font glyph and rewrite the
 * text's content. Both then pass X through GetCorrectedX, so the two pieces share position and
 * alignment.
 */
using System.Text;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;

namespace Landeno.PhotometrySuite.Gfx.Eps;

/// <summary>
/// Each shape is wrapped in gs/gr so its colour, width and dash settings end with it. Y values are
/// flipped and X values are written as given.
/// </summary>
internal static class CanvasExtensions
{
    internal static void DrawCircle(this StringBuilder builder, Circle circle, double viewportHeight)
    {
        // Setting only the decimal separator keeps "." as the decimal point whatever the thread
        // culture is, because ToString with a provider ignores the current culture and PostScript
        // numbers cannot use a comma.
        var numberFormatInfo = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };
        if (circle.ClipPath != null)
        {
            builder.Append($"{circle.ClipPath.TransformClipPath(viewportHeight)} ");
        }

        // np starts a fresh path, arc from 0 to 360 degrees traces the whole circle around X and
        // the flipped Y, and cp closes it before the style operators and sk.
        builder.AppendLine(string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            $"gs " +
            $"np {circle.X.ToString(numberFormatInfo)} {circle.Y.TransformY(viewportHeight).ToString(numberFormatInfo)} {circle.Radius.ToString(numberFormatInfo)} " +
            $"0 360 arc " +
            $"cp " +
            $"{circle.StrokeAndFillStyle.TransformStrokeAndFill()} " +
            $"sk " +
            $"gr "));
    }

    internal static void DrawRectangle(this StringBuilder builder, RectangleShape rectangle, double viewportHeight)
    {
        if (rectangle.ClipPath != null)
        {
            builder.Append($"{rectangle.ClipPath.TransformClipPath(viewportHeight)} ");
        }
        // The rectangle procedure takes these operands from the top of the stack down. npmt moves
        // to Left and the flipped Top, then the four rlt steps move by "Right 0", "0 -Bottom",
        // "-Right 0" and "0 Bottom". Right and Bottom therefore act as distances from that corner:
        // Right 50 and Bottom 30 give a box 50 wide that reaches 30 units down.
        builder.AppendLine(string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            $"gs " +
            $"0 {rectangle.Bottom.ToString(System.Globalization.CultureInfo.InvariantCulture)} -{rectangle.Right.ToString(System.Globalization.CultureInfo.InvariantCulture)} 0 0 -{rectangle.Bottom.ToString(System.Globalization.CultureInfo.InvariantCulture)} {rectangle.Right.ToString(System.Globalization.CultureInfo.InvariantCulture)} 0 {rectangle.Left.ToString(System.Globalization.CultureInfo.InvariantCulture)} {rectangle.Top.TransformY(viewportHeight).ToString(System.Globalization.CultureInfo.InvariantCulture)} rectangle " +
            $"{rectangle.StrokeAndFillStyle.TransformStrokeAndFill()} " +
            $"sk " +
            $"gr "));

    }

    internal static void DrawLine(this StringBuilder builder, Line line, double viewportHeight)
    {
        if (line.ClipPath != null)
        {
            builder.Append($"{line.ClipPath.TransformClipPath(viewportHeight)} ");
        }

        // The line procedure is "npmt lto cp". npmt takes the top two numbers, so X1 and Y1 are
        // written last to become the start point, and X2 and Y2 are left for lto.
        builder.AppendLine(string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            $"gs " +
            $"{line.X2.ToString(System.Globalization.CultureInfo.InvariantCulture)} {line.Y2.TransformY(viewportHeight).ToString(System.Globalization.CultureInfo.InvariantCulture)} {line.X1.ToString(System.Globalization.CultureInfo.InvariantCulture)} {line.Y1.TransformY(viewportHeight).ToString(System.Globalization.CultureInfo.InvariantCulture)} " +
            $"line " +
            $"{line.StrokeStyle.TransformStroke()} " +
            $"sk " +
            $"gr "));
    }

    internal static void DrawText(this StringBuilder builder, Text text, double viewportHeight, int viewportWidth)
    {
        var numberFormatInfo = new System.Globalization.NumberFormatInfo
        {
            NumberDecimalSeparator = "."
        };

        if (text.ClipPath != null)
        {
            builder.Append($"{text.ClipPath.TransformClipPath(viewportHeight)} ");
        }
        
        // This has to run before the main string is built because it rewrites text.Content. The
        // Helvetica string then carries two spaces where the Greek letter was.
        builder.WriteGreekLetters(text, numberFormatInfo, viewportHeight, viewportWidth);

        var correctedX = GetCorrectedX(text.X, viewportWidth, numberFormatInfo);
        // The baseline sits 4 units lower on the canvas before the flip: Y 50 in a height of 300
        // becomes 246.
        var transformedY = (text.Y + 4).TransformY(viewportHeight).ToString(numberFormatInfo);

        // The built text is passed as the argument of "{0}" rather than as the format string, so
        // braces in the content are not parsed as format items.
        builder.AppendLine(
            string.Format(
                System.Globalization.CultureInfo.InvariantCulture, "{0}",
                $"gs " + 
                $"{text.FontColor.TransformColor()} srgb " +
                $"/HelveticaIL1{text.FontWeight.TransformFontWeightEps()} {text.FontSize.ToString(numberFormatInfo)} sf " +
                $"{correctedX} {transformedY} npmt " +
                $"({text.Content.TransformContent()}) {text.TextAlignment.TransformAlignmentEps()} " +
                $"s " +
                $"gr "));
    }

    internal static void DrawPolygon(this StringBuilder builder, Polygon polygon, double viewportHeight)
    {
        if (polygon.ClipPath != null)
        {
            builder.Append($"{polygon.ClipPath.TransformClipPath(viewportHeight)} ");
        }

        // cp closes the path before styling, so the outline joins the last point back to the
        // first.
        builder.AppendLine(string.Format(
            System.Globalization.CultureInfo.InvariantCulture,
            $"gs " +
            $"{polygon.Points.TransformPoints(viewportHeight)} " +
            $"cp {polygon.StrokeAndFillStyle.TransformStrokeAndFill()} " +
            $"sk " +
            $"gr "));
    }

    internal static void DrawPolyline(this StringBuilder builder, Polyline polyline, double viewportHeight)
    {
        if (polyline.ClipPath != null)
        {
            builder.Append($"{polyline.ClipPath.TransformClipPath(viewportHeight)} ");
        }

        // Unlike DrawPolygon there is no cp here, so the path stays open between its first and
        // last points.
        builder.AppendLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                                     $"gs " +
                                     $"{polyline.Points.TransformPoints(viewportHeight)} " +
                                     $"{polyline.StrokeStyle.TransformStroke()} " +
                                     $"sk " +
                                     $"gr "));
    }

    internal static void WriteGreekLetters(this StringBuilder builder, Text text,
        System.Globalization.NumberFormatInfo nfi, double viewportHeight, int viewportWidth)
    {
        // Only a leading letter triggers this branch, but Replace changes every occurrence. The
        // Text object is changed in place. The Symbol font draws the Greek glyph for the Latin
        // key.
        if (text.Content.StartsWith("ρ"))
        {
            const string greekEps = "r";
            // Each ρ becomes two spaces, so the Helvetica text keeps room for the glyph that is
            // drawn separately.
            text.Content = text.Content.Replace("ρ", "  ");

            // The glyph uses the same corrected X, the same 4-unit baseline shift and the same
            // alignment as the main text, so it lands where the replaced letter stood.
            builder.AppendLine(
                string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    $"gs " +
                    $"{text.FontColor.TransformColor()} srgb " +
                    $"/Symbol {text.FontSize.ToString(nfi)} sf " +
                    $"{GetCorrectedX(text.X, viewportWidth, nfi)} {(text.Y + 4).TransformY(viewportHeight).ToString(nfi)} npmt " +
                    $"({greekEps}) {text.TextAlignment.TransformAlignmentEps()} " +
                    $"s " +
                    $"gr "));
        }

        // After a leading ρ is replaced the content starts with spaces, so at most one of the two
        // branches draws.
        if (text.Content.StartsWith("η"))
        {
            const string greekEps = "h";
            text.Content = text.Content.Replace("η", "  ");

            // X moves left by 4 units for each character of the content after it has been
            // rewritten, and only then is it corrected. For example, "η1" becomes "  1" with
            // length 3, so X 100 becomes 88.
            builder.AppendLine(
                string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    $"gs " +
                    $"{text.FontColor.TransformColor()} srgb " +
                    $"/Symbol {text.FontSize.ToString(nfi)} sf " +
                    $"{GetCorrectedX(text.X - (text.Content.Length * 4), viewportWidth, nfi)} {(text.Y + 4).TransformY(viewportHeight).ToString(nfi)} npmt " +
                    $"({greekEps}) {text.TextAlignment.TransformAlignmentEps()} " +
                    $"s " +
                    $"gr "));
        }
    }

    /// <summary>
    /// Only coordinates at or past an edge are pulled 20 units inside. With width 500, -3 gives 20,
    /// 500 gives 480 and 10 stays 10.
    /// </summary>
    private static string GetCorrectedX(double x, int width, System.Globalization.NumberFormatInfo nfi)
    {
        if (x <= 0)
        {
            x = 20;
        }
        else if (x >= width)
        {
            x = width - 20;
        }

        // nfi comes from the caller, and with the callers shown it always writes "." as the
        // decimal separator.
        return x.ToString(nfi);
    }
}
