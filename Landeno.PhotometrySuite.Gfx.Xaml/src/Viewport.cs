namespace Landeno.PhotometrySuite.Gfx.Xaml;

/// <summary>
/// Writes the drawing as a WPF UserControl holding one Canvas of the view box size. The definitions
/// (gradient brushes) go into the Canvas resources, where the shapes' StaticResource references find
/// them; the children follow in list order, so later shapes paint over earlier ones.
/// </summary>
public class Viewport : IViewport
{
    /// <summary>
    /// Defaults to a 500 by 500 view box at the origin, rendered at the same size.
    /// </summary>
    public Viewport() : this(0, 0, 500, 500, 500, 500)
    {
    }

    /// <summary>
    /// XAML is measured in device-independent pixels, so no rendering unit is taken.
    /// </summary>
    public Viewport(double viewBoxX, double viewBoxY, double viewBoxWidth, double viewBoxHeight,
        double renderWidth, double renderHeight)
    {
        ViewBoxX = viewBoxX;
        ViewBoxY = viewBoxY;
        ViewBoxWidth = viewBoxWidth;
        ViewBoxHeight = viewBoxHeight;
        RenderWidth = renderWidth;
        RenderHeight = renderHeight;
        UnitForRendering = RenderingUnit.Pixel;
        Childrens = new List<IDrawable>();
        Definitions = new List<INonDrawable>();
    }

    public double ViewBoxX { get; set; }
    public double ViewBoxY { get; set; }
    public double ViewBoxWidth { get; set; }
    public double ViewBoxHeight { get; set; }
    public double RenderWidth { get; set; }
    public double RenderHeight { get; set; }
    public RenderingUnit UnitForRendering { get; set; }
    public ICollection<IDrawable> Childrens { get; set; }
    public ICollection<INonDrawable> Definitions { get; set; }

    public int PtToPx(double fontSizeInPt)
    {
        return Text.TransformFontHeightToPixels(fontSizeInPt);
    }

    public object Transform()
    {
        var builder = new StringBuilder();
        var gfx = new GfxDevice(builder, (int)ViewBoxX, (int)ViewBoxY, (int)ViewBoxWidth, (int)ViewBoxHeight);

        builder.AppendLine("<?xml version='1.0' encoding='utf-8'?>");
        builder.AppendLine("<UserControl xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'\nxmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>");
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture,
            "<Canvas SnapsToDevicePixels='True' ClipToBounds='True' Width='{0}' Height='{1}'>", ViewBoxWidth, ViewBoxHeight));
        // The view box origin moves to the top-left corner of the canvas.
        builder.AppendLine(string.Format(CultureInfo.InvariantCulture,
            "<Canvas.RenderTransform><TranslateTransform X='{0}' Y='{1}'/></Canvas.RenderTransform>", -ViewBoxX, -ViewBoxY));

        builder.AppendLine("<Canvas.Resources>");
        foreach (var definition in Definitions)
        {
            var transformed = definition?.Transform()?.ToString();
            if (!string.IsNullOrEmpty(transformed))
                builder.AppendLine(transformed);
        }
        builder.AppendLine("</Canvas.Resources>");

        foreach (var drawable in Childrens)
            drawable.Draw(gfx);

        builder.Append("</Canvas>\n</UserControl>");
        return builder.ToString();
    }
}
