/*
 * Builds a XAML LinearGradientBrush resource keyed by Id, which StrokeAndFillStyle refers to
 * through StaticResource. Each step pairs a colour with a position given as a percentage.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

public class LinearGradient(string id, IList<Tuple<DialColorWrapper, int>> steps) : ILinearGradient
{
    public string Id { get; } = id;

    public IList<Tuple<DialColorWrapper, int>> Steps { get; set; } = steps;

    public GradientOrientation Orientation { get; set; } = GradientOrientation.ToTheRight;

    public object Transform()
    {
        var builder = new StringBuilder();

        // StartPoint (0,0) and EndPoint (1,0) fix a horizontal axis that runs from left to right.
        builder.AppendFormat("<LinearGradientBrush x:Key='{0}' StartPoint='0,0' EndPoint='1,0'>\n", Id);
        // Each percentage is divided by 100 to give the 0..1 Offset, written with two decimals.
        // For example, step 25 gives Offset 0.25.
        foreach (var step in Steps)
            builder.AppendFormat(CultureInfo.InvariantCulture, "<GradientStop  Offset='{0:F2}' Color='{1}' />\n",
                step.Item2 / 100.0, ColorTransformation.Color2Hex(step.Item1));
        builder.AppendFormat("</LinearGradientBrush>");

        return builder.ToString();
    }
}
