/*
 * Builds the stroke-only attribute fragment used by Line and Polyline: the thickness, the hex
 * stroke colour and, optionally, the dash array's StrokeDashArray attribute.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class StrokeStyle : IStrokeStyle
{
    /// <summary>
    /// The default is a 1-unit black stroke with no dashes.
    /// </summary>
    public StrokeStyle()
    {
        Width = 1;
        StrokeColor = DialColors.Black;
    }

    public StrokeStyle(double width, DialColorWrapper strokeColor)
    {
        Width = width;
        StrokeColor = strokeColor;
    }

    public StrokeStyle(double width, DialColorWrapper strokeColor, IDashArray dashArray)
    {
        Width = width;
        DashArray = dashArray;
        StrokeColor = strokeColor;
    }

    public double Width { get; set; }

    public DialColorWrapper StrokeColor { get; set; }

    public IDashArray? DashArray { get; set; }

    public object Transform()
    {
        // For example, width 2 with the default DashArray gives StrokeThickness='2', then the
        // stroke colour, then StrokeDashArray='5,2'.
        if (DashArray != null)
            return string.Format(CultureInfo.InvariantCulture,
                "StrokeThickness='{0}' Stroke='{1}' {2}",
                Width,
                ColorTransformation.Color2Hex(StrokeColor),
                DashArray.Transform());
        // Without a dash array, the fragment ends after the Stroke attribute.
        return string.Format(CultureInfo.InvariantCulture,
            "StrokeThickness='{0}' Stroke='{1}'",
            Width,
            ColorTransformation.Color2Hex(StrokeColor));
    }
}
