/*
 * Writes a closed shape as a XAML Polygon element, with its Points taken from the point-list
 * extension.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class Polygon : Base.Polygon
{
    public Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFillStyle, IClipPath? clipPath = null) : base(points,
        strokeAndFillStyle, clipPath)
    {
    }

    /// <summary>
    /// Transform gives the bare outline without style attributes. Draw, by contrast, appends the
    /// styled element to the device.
    /// </summary>
    public override object Transform()
    {
        return $"<Polygon Points='{Points.Transform()}' />";
    }


    public override void Draw(IGfxDevice gfx)
    {
        var builder = (StringBuilder)gfx.Device;
        builder.AppendLine(
            $"<Polygon Points='{Points.Transform()}' {StrokeAndFillStyle.Transform()}/>");
    }
}
