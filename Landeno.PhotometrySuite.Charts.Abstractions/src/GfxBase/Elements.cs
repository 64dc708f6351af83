using System.Collections.Generic;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;

/// <summary>
/// An element of a viewport's Childrens. The renderers pick the drawing by the element's class.
/// </summary>
public interface IDrawable
{
}

/// <summary>
/// An element that is not drawn by itself: a definition (gradient, clip path) or a clip shape.
/// Transform gives its markup for renderers that write definitions (the gradient's XAML brush), or
/// null.
/// </summary>
public interface INonDrawable
{
    object Transform();
}

/// <summary>
/// The canvas of a chart: a view box, the elements in drawing order and the definitions they refer to.
/// </summary>
public interface IViewport
{
    double ViewBoxX { get; set; }
    double ViewBoxY { get; set; }
    double ViewBoxWidth { get; set; }
    double ViewBoxHeight { get; set; }
    double RenderWidth { get; set; }
    double RenderHeight { get; set; }
    RenderingUnit UnitForRendering { get; set; }
    ICollection<IDrawable> Childrens { get; set; }
    ICollection<INonDrawable> Definitions { get; set; }

    int PtToPx(double fontSizeInPt);
}

public class Viewport : IViewport
{
    public double ViewBoxX { get; set; }
    public double ViewBoxY { get; set; }
    public double ViewBoxWidth { get; set; }
    public double ViewBoxHeight { get; set; }
    public double RenderWidth { get; set; }
    public double RenderHeight { get; set; }
    public RenderingUnit UnitForRendering { get; set; }
    public ICollection<IDrawable> Childrens { get; set; } = new List<IDrawable>();
    public ICollection<INonDrawable> Definitions { get; set; } = new List<INonDrawable>();

    /// <summary>
    /// Pixel units take 96 px per inch (72 pt); user units count one unit per point.
    /// </summary>
    public int PtToPx(double fontSizeInPt)
    {
        return UnitForRendering == RenderingUnit.Pixel
            ? (int)Math.Round(fontSizeInPt * 96.0 / 72.0)
            : (int)Math.Round(fontSizeInPt);
    }
}

public class DashArray
{
    public DashArray()
    {
    }

    public DashArray(double solid, double gap)
    {
        Solid = solid;
        Gap = gap;
    }

    public double Solid { get; set; }
    public double Gap { get; set; }
}

public interface IStrokeStyle
{
    double Width { get; set; }
    LandenoColor StrokeColor { get; set; }
    DashArray DashArray { get; set; }
}

public class StrokeStyle : IStrokeStyle
{
    public StrokeStyle(double width, LandenoColor strokeColor)
    {
        Width = width;
        StrokeColor = strokeColor;
    }

    public double Width { get; set; }
    public LandenoColor StrokeColor { get; set; }
    public DashArray DashArray { get; set; }
}

public class StrokeAndFillStyle : IStrokeStyle
{
    public StrokeAndFillStyle(double width, LandenoColor strokeColor, LandenoColor fillColor)
    {
        Width = width;
        StrokeColor = strokeColor;
        FillColor = fillColor;
    }

    public StrokeAndFillStyle(double width, LandenoColor strokeColor, LinearGradient gradient)
        : this(width, strokeColor, LandenoColors.Transparent)
    {
        Gradient = gradient;
    }

    public double Width { get; set; }
    public LandenoColor StrokeColor { get; set; }
    public LandenoColor FillColor { get; set; }
    public LinearGradient Gradient { get; set; }
    public DashArray DashArray { get; set; }
}

/// <summary>
/// A horizontal colour gradient: each step is a colour and its offset in percent.
/// </summary>
public class LinearGradient : INonDrawable
{
    public LinearGradient(string id, IEnumerable<Tuple<LandenoColor, int>> steps)
    {
        Id = id;
        Steps = steps.Select(s => (s.Item1, s.Item2)).ToList();
    }

    public string Id { get; set; }
    public List<(LandenoColor color, int offset)> Steps { get; set; }

    /// <summary>
    /// The XAML brush resource that the XAML renderer writes for the shapes filled with it
    /// ({StaticResource Id}); the other renderers draw the steps themselves.
    /// </summary>
    public object Transform()
    {
        var builder = new System.Text.StringBuilder();
        builder.AppendFormat("<LinearGradientBrush x:Key='{0}' StartPoint='0,0' EndPoint='1,0'>\n", Id);
        foreach (var (color, offset) in Steps)
            builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<GradientStop Offset='{0:F2}' Color='#{1:X2}{2:X2}{3:X2}{4:X2}' />\n",
                offset / 100.0, color.Alpha, color.Red, color.Green, color.Blue);
        builder.Append("</LinearGradientBrush>");
        return builder.ToString();
    }
}

/// <summary>
/// A clip region given by a shape; elements that carry it are drawn inside the shape only.
/// </summary>
public class ClipPath : INonDrawable
{
    public ClipPath(string id, INonDrawable shape)
    {
        Id = id;
        Shape = shape;
    }

    public string Id { get; set; }
    public INonDrawable Shape { get; set; }

    public object Transform()
    {
        return null;
    }
}

/// <summary>
/// Base of the drawn shapes; a shape also serves as a clip shape.
/// </summary>
public abstract class Shape : IDrawable, INonDrawable
{
    public ClipPath ClipPath { get; set; }

    public object Transform()
    {
        return null;
    }
}

public class Circle : Shape
{
    public double X { get; set; }
    public double Y { get; set; }
    public double Radius { get; set; }
    public StrokeAndFillStyle StrokeAndFillStyle { get; set; }
}

/// <summary>
/// A rectangle at (Left, Top); Right and Bottom hold its width and height, as the renderers draw it.
/// </summary>
public class RectangleShape : Shape
{
    public double Left { get; set; }
    public double Top { get; set; }
    public double Right { get; set; }
    public double Bottom { get; set; }
    public StrokeAndFillStyle StrokeAndFillStyle { get; set; }
}

public class Line : Shape
{
    public double X1 { get; set; }
    public double Y1 { get; set; }
    public double X2 { get; set; }
    public double Y2 { get; set; }
    public IStrokeStyle StrokeStyle { get; set; }
}

public class Polygon : Shape
{
    public MutablePoint2D[] Points { get; set; }
    public StrokeAndFillStyle StrokeAndFillStyle { get; set; }
}

public class Polyline : Shape
{
    public MutablePoint2D[] Points { get; set; }
    public IStrokeStyle StrokeStyle { get; set; }
}

/// <summary>
/// An encoded picture (PNG) stretched into its box.
/// </summary>
public class Image : Shape
{
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public byte[] Stream { get; set; }
}

/// <summary>
/// The padding of a text cell in pixels.
/// </summary>
public class TextPadding
{
    public float Left { get; set; }
    public float Top { get; set; }
    public float Right { get; set; }
    public float Bottom { get; set; }
}

/// <summary>
/// A text at (X, Y) in a cell Width wide; a Height of 0 sizes the cell from the text. The style
/// values are copied from the TextStyle it was made with.
/// </summary>
public class Text : Shape
{
    public string Content { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public double FontSize { get; set; }
    public string FontFamily { get; set; }
    public LandenoColor FontColor { get; set; }
    public LandenoColor Background { get; set; }
    public LandenoColor FrameColor { get; set; }
    public FontWeight FontWeight { get; set; }
    public FontType FontType { get; set; }
    public TextAlignment TextAlignment { get; set; }
    public VerticalTextAlignment VerticalTextAlignment { get; set; }
    public BoxOrigin BoxOrigin { get; set; }
    public DrawCellFrame DrawCellFrame { get; set; }
    public float FrameThickness { get; set; }
    public TextPadding Padding { get; set; } = new();
    public bool Rotate { get; set; }
}
