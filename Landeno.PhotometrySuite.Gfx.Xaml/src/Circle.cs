/*
 * Turns a circle into a XAML Ellipse element and appends it to the device's StringBuilder, taking
 * its stroke and fill attributes from the style's Transform output.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class Circle : Base.Circle
{
    public Circle(Point2D p, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath? clipPath = null) :
        base(p, radius, strokeAndFill, clipPath)
    {
    }

    public Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath? clipPath = null) :
        base(x, y, radius, strokeAndFill, clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        // Canvas.Left and Canvas.Top place the bounding box's top-left corner, so the centre is
        // shifted by the radius. For example, centre (50, 40) with radius 10 gives Left 40, Top
        // 30, and Width and Height 20.
        var yAdjust = Y - Radius;
        var xAdjust = X - Radius;
        var diam = Radius * 2;
        var builder = (StringBuilder)gfx.Device;
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<Ellipse Canvas.Left='{0}' Canvas.Top='{1}' Width='{2}' Height='{3}' {4}/>", xAdjust, yAdjust, diam, diam, @StrokeAndFillStyle.Transform()));
    }
}
