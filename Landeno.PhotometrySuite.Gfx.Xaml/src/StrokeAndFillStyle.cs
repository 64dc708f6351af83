/*
 * Builds the stroke and fill attribute fragment that Circle and Polygon insert into their XAML
 * elements. The fill is either a solid hex colour or, when a gradient is set, a StaticResource
 * reference to the gradient's Id. In the second case, the matching LinearGradientBrush must
 * already be defined as a resource in the surrounding markup. When a dash array is present, it
 * goes between Stroke and Fill.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class StrokeAndFillStyle : IStrokeAndFillStyle
{
    /// <summary>
    /// The defaults are a 1-unit black outline with a transparent fill.
    /// </summary>
    public StrokeAndFillStyle()
    {
        Width = 1;
        StrokeColor = DialColors.Black;
        FillColor = DialColors.Transparent;
    }

    public StrokeAndFillStyle(double width, DialColorWrapper? strokeColor, DialColorWrapper? fillColor)
    {
        Width = width;
        StrokeColor = strokeColor;
        FillColor = fillColor;
    }

    /// <summary>
    /// This constructor leaves FillColor null, and Transform does not read FillColor once Gradient
    /// is set.
    /// </summary>
    public StrokeAndFillStyle(double width, DialColorWrapper? strokeColor, ILinearGradient? gradient)
    {
        Width = width;
        Gradient = gradient;
        StrokeColor = strokeColor;
    }

    public DialColorWrapper? StrokeColor { get; set; }

    public DialColorWrapper? FillColor { get; set; }

    /// <summary>
    /// Gradient is get-only, so it can be set only through the gradient constructor.
    /// </summary>
    public ILinearGradient? Gradient { get; }

    public double Width { get; set; }

    public IDashArray? DashArray { get; set; }

    /// <summary>
    /// The four checks below cover every combination of DashArray and Gradient being null or set.
    /// </summary>
    public object Transform()
    {
        if (DashArray != null && Gradient == null)
            return string.Format(CultureInfo.InvariantCulture,
                "StrokeThickness='{0}' Stroke='{1}' {2} Fill='{3}'",
                Width,
                ColorTransformation.Color2Hex(StrokeColor), DashArray.Transform(),
                ColorTransformation.Color2Hex(FillColor));

        // Doubled braces give literal braces in the output. For example, a gradient with Id grad1
        // yields Fill='{StaticResource grad1}'.
        if (DashArray != null && Gradient != null)
        {
            //  for gradients we must predefine the style
            return string.Format(CultureInfo.InvariantCulture,
                "StrokeThickness='{0}' Stroke='{1}' {2} Fill='{{StaticResource {3}}}'",
                Width, ColorTransformation.Color2Hex(StrokeColor), DashArray.Transform(), Gradient.Id);
        }

        // Without dashes or a gradient, FillColor is written directly as a hex colour.
        if (DashArray == null && Gradient == null)
            return string.Format(CultureInfo.InvariantCulture,
                "StrokeThickness='{0}' Stroke='{1}' Fill='{2}'",
                Width, ColorTransformation.Color2Hex(StrokeColor), ColorTransformation.Color2Hex(FillColor));
        if (DashArray == null && Gradient != null)
        {
            //  for gradients we must predefine the style
            return string.Format(CultureInfo.InvariantCulture,
                "StrokeThickness='{0}' Stroke='{1}' Fill='{{StaticResource {2}}}'",
                Width, ColorTransformation.Color2Hex(StrokeColor), Gradient.Id);
        }

        return string.Empty;
    }
}
