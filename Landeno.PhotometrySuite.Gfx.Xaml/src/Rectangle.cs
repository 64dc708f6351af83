/*
 * Writes one XAML Rectangle element per Draw call. It is placed by Canvas.Left and Canvas.Top at X
 * and Y with the given size, and followed by the attribute string the stroke-and-fill style
 * produces.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class Rectangle : Base.Rectangle
{
    public Rectangle(Point2D p, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath? clipPath = null) :
        base(p, width, height, strokeAndFillStyle, clipPath)
    {
    }

    public Rectangle(double x, double y, double width, double height, IStrokeAndFillStyle strokeAndFillStyle, IClipPath? clipPath = null) :
        base(x, y, width, height, strokeAndFillStyle, clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        // The device must hold a StringBuilder, or this cast throws; the element is appended as
        // one line.
        var builder = (StringBuilder)gfx.Device;
        // X and Y are the top-left corner as given, unlike Circle, whose point is the center.
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<Rectangle Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Height='{3}' {4}/>",
            X, Y, Width, Height, StrokeAndFillStyle.Transform()));
    }
}
