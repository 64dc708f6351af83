/*
 * Writes an open multi-segment path as a XAML Polyline. It pairs the serialised points with
 * stroke-only attributes, so no Fill is written.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class Polyline : Base.Polyline
{
    public Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath? clipPath = null) : base(points, strokeStyle,
        clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        var builder = (StringBuilder)gfx.Device;
        builder.AppendLine(
            $"<Polyline Points='{Points.Transform()}' {StrokeStyle.Transform()}/>");
    }
}
