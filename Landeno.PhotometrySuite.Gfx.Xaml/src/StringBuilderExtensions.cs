/*
 * Extension methods that each append one XAML element for a single chart shape to a StringBuilder,
 * as a child of a Canvas. The shapes handled are circles, rectangles, lines, text, images,
 * polygons and polylines. Positions and sizes are written as attribute values. Stroke, fill, font,
 * colour and point strings come from Transform and conversion helpers. The caller invokes these
 * methods in draw order while a Canvas element is open.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using System.Globalization;
using System.Text;

namespace Landeno.PhotometrySuite.Gfx.Xaml;

internal static class StringBuilderExtensions
{
    internal static void DrawCircle(this StringBuilder builder, Circle circle)
    {
        // XAML places an Ellipse by the top-left corner of its bounding box, so the centre is
        // shifted back by the radius. For example, centre (50, 30) with radius 10 gives Left 40,
        // Top 20, and Width and Height 20.
        var cy = circle.Y - circle.Radius;
        var cx = circle.X - circle.Radius;
        var diameter = circle.Radius * 2;
        // The invariant culture keeps a dot as the decimal separator whatever the current thread
        // culture is.
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<Ellipse Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Height='{3}' {4}/>", cx, cy, diameter, diameter, circle.StrokeAndFillStyle.TransformStrokeAndFill()));
    }

    internal static void DrawRectangle(this StringBuilder builder, RectangleShape rectangle)
    {
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<Rectangle Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Height='{3}' {4}/>", rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom, rectangle.StrokeAndFillStyle.TransformStrokeAndFill()));
    }

    internal static void DrawLine(this StringBuilder builder, Line line)
    {
        // A style that also carries a fill produces the full stroke-and-fill attributes; any other
        // style produces stroke attributes only.
        var path = line.StrokeStyle is StrokeAndFillStyle style ? style.TransformStrokeAndFill() : line.StrokeStyle.TransformStroke();
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<Line X1='{0}' Y1='{1}' X2='{2}' Y2='{3}' {4} />", line.X1, line.Y1, line.X2, line.Y2, path));
    }

    internal static void DrawText(this StringBuilder builder, Text text)
    {
        // x and y become Canvas.Left and Canvas.Top. Unrotated text is shifted from its anchor by
        // the BoxOrigin flags: Left wins over Right, and anything else is centred. With X 100 and
        // Width 40 this gives 100, 60 or 80. Unless Bottom is set, Y is raised by half the font
        // height in pixels.
        double x;
        double y;

        if (text.Rotate)
        {
            x = text.X;
            y = text.Y;
        }
        else
        {
            // Decide left pivot
            x = text.BoxOrigin.HasFlag(Core.DataInterface.BoxOrigin.Left) ? text.X : text.BoxOrigin.HasFlag(Core.DataInterface.BoxOrigin.Right) ? text.X - text.Width : text.X - (text.Width / 2);

            // Decide top pivot
            y = text.BoxOrigin.HasFlag(Core.DataInterface.BoxOrigin.Bottom) ? text.Y : text.Y - (text.FontSize.TransformFontHeightToPixels() / 2.0);
        }


        // The rotated block is moved left by half its width and turned 270 degrees about its own
        // centre, so the text reads bottom to top around the anchor.
        if (text.Rotate)
        {
            builder.AppendLine(string.Format(CultureInfo.InvariantCulture,
                @"<TextBlock Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Text='{3}' FontSize='{4}pt' FontFamily='{5}' FontWeight='{6}' TextAlignment='{7}' 
                                 Background='{8}' Foreground='{9}' RenderTransformOrigin='0.5, 0.5'>
                          <TextBlock.RenderTransform>
                              <RotateTransform Angle='270'/>
                          </TextBlock.RenderTransform>
                      </TextBlock>",
                x - (text.Width / 2), y, text.Width, text.Content.Encode(), text.FontSize, text.FontFamily, text.FontWeight.TransformFontWeight(), text.TextAlignment.TransformAlignment(), text.Background.Color2Hex(), text.FontColor.Color2Hex()));
        }
        else
        {
            builder.AppendLine(string.Format(CultureInfo.InvariantCulture,
                @"<TextBlock Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Text='{3}' FontSize='{4}pt' FontFamily='{5}' FontWeight='{6}' TextAlignment='{7}' Background='{8}' Foreground='{9}' />",
                x, y, text.Width, text.Content.Encode(), text.FontSize, text.FontFamily, text.FontWeight.TransformFontWeight(), text.TextAlignment.TransformAlignment(), text.Background.Color2Hex(), text.FontColor.Color2Hex()));
        }
    }
    internal static void DrawImage(this StringBuilder builder, Image image)
    {
        // A missing byte stream is reported as a null image argument. Otherwise the bytes are
        // embedded inline as a base64 PNG data URI, so the output needs no separate image file.
        if (image.Stream == null) throw new ArgumentNullException(nameof(image));
        var convertedImage = Convert.ToBase64String(image.Stream);
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<Image Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Height='{3}' Source='data:image/png;base64,{4}' />", image.X, image.Y, image.Width, image.Height, convertedImage));
    }

    internal static void DrawPolygon(this StringBuilder builder, Polygon polygon) => builder.AppendLine(string.Format("<Polygon Points='{0}' {1}/>", polygon.Points.TransformPoints(), polygon.StrokeAndFillStyle.TransformStrokeAndFill()));
    internal static void DrawPolyline(this StringBuilder builder, Polyline polyline)
    {
        // This is the same stroke choice as for lines: fill attributes are written only when the
        // style is a StrokeAndFillStyle.
        var path = polyline.StrokeStyle is StrokeAndFillStyle style ? style.TransformStrokeAndFill() : polyline.StrokeStyle.TransformStroke();
        builder.AppendLine(string.Format("<Polyline Points='{0}' {1}/>", polyline.Points.TransformPoints(), path));
    }
}
