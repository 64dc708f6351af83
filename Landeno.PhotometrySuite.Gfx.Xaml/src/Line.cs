/*
 * Writes a straight segment as a XAML Line element. The stroke attributes come from the stroke
 * style's Transform output.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class Line : Base.Line
{
    public Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath? clipPath = null) :
        base(start, target, strokeStyle, clipPath)
    {
    }

    public Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath? clipPath = null) :
        base(x1, y1, x2, y2, strokeStyle, clipPath)
    {
    }

    public override void Draw(IGfxDevice gfx)
    {
        var builder = (StringBuilder)gfx.Device;
        // The invariant culture stops fractional coordinates such as 1.5 from being written as 1,5
        // under comma-decimal locales.
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture, "<Line X1='{0}' Y1='{1}' X2='{2}' Y2='{3}' {4} />", X1, Y1, X2, Y2,
            StrokeStyle.Transform()));
    }
}
