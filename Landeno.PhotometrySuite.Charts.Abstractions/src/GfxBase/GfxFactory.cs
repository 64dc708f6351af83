/*
 * Builds the format-neutral drawing elements a chart puts on its canvas: stroke and fill styles,
 * dash arrays, shapes, text cells, images, clip paths, gradients and the viewport. Each method
 * creates and fills one element from its arguments and keeps no state, so the calls can come in
 * any order. The MutablePoint2D and MutableSize2D overloads read the integer coordinates once and
 * forward them to the double-valued forms, so moving such a point afterwards does not move the
 * element. An optional ClipPath, made here from an INonDrawable shape, is attached to the element
 * it is passed to.
 */
using System.Collections.ObjectModel;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;

/// <summary>
/// Makes the format-neutral elements a chart puts on its canvas; the renderers turn them into
/// bitmap, EPS or XAML output.
/// </summary>
public static class GfxFactory
{
    /// <summary>
    /// The two style overloads differ only in the fill: either a plain LandenoColor or a
    /// LinearGradient, which carries its own id.
    /// </summary>
    public static StrokeAndFillStyle StrokeAndFillStyle(double strokeWidth, LandenoColor strokeColor, LandenoColor fillColor)
    {
        return new StrokeAndFillStyle(strokeWidth, strokeColor, fillColor);
    }

    public static StrokeAndFillStyle StrokeAndFillStyle(double strokeWidth, LandenoColor strokeColor, LinearGradient gradient)
    {
        return new StrokeAndFillStyle(strokeWidth, strokeColor, gradient);
    }

    /// <summary>
    /// This is the only style factory that returns the interface, so the concrete StrokeStyle's
    /// other members need a cast; a null dashArray is stored as it is given.
    /// </summary>
    public static IStrokeStyle StrokeStyle(double strokeWidth, LandenoColor strokeColor, DashArray dashArray = null)
    {
        return new StrokeStyle(strokeWidth, strokeColor) { DashArray = dashArray };
    }

    /// <summary>
    /// Without lengths the dash array is empty (0, 0), which the renderers draw as a solid line.
    /// </summary>
    public static DashArray DashArray(double solid = 0, double gap = 0)
    {
        return new DashArray(solid, gap);
    }

    public static RectangleShape Rectangle(double x, double y, double width, double height, StrokeAndFillStyle fillStyle, ClipPath pathToClipBy = null)
    {
        return new RectangleShape { Left = x, Top = y, Right = width, Bottom = height, StrokeAndFillStyle = fillStyle, ClipPath = pathToClipBy };
    }

    public static RectangleShape Rectangle(MutablePoint2D origin, MutableSize2D size, StrokeAndFillStyle fillStyle, ClipPath pathToClipBy = null)
    {
        return Rectangle(origin.X, origin.Y, size.Width, size.Height, fillStyle, pathToClipBy);
    }

    public static Line Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, ClipPath pathToClipBy = null)
    {
        return new Line { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, StrokeStyle = strokeStyle, ClipPath = pathToClipBy };
    }

    public static Line Line(MutablePoint2D start, MutablePoint2D target, IStrokeStyle strokeStyle, ClipPath pathToClipBy = null)
    {
        return Line(start.X, start.Y, target.X, target.Y, strokeStyle, pathToClipBy);
    }

    /// <summary>
    /// Without a style the polygon serves as a clip shape only.
    /// </summary>
    public static Polygon Polygon(MutablePoint2D[] points, StrokeAndFillStyle strokeAndFillStyle = null, ClipPath pathToClipBy = null)
    {
        return new Polygon { Points = points, StrokeAndFillStyle = strokeAndFillStyle, ClipPath = pathToClipBy };
    }

    public static Polyline Polyline(MutablePoint2D[] points, IStrokeStyle strokeStyle, ClipPath pathToClipBy = null)
    {
        return new Polyline { Points = points, StrokeStyle = strokeStyle, ClipPath = pathToClipBy };
    }

    public static Circle Circle(double x, double y, double radius, StrokeAndFillStyle strokeAndFillStyle = null, ClipPath pathToClipBy = null)
    {
        return new Circle { X = x, Y = y, Radius = radius, StrokeAndFillStyle = strokeAndFillStyle, ClipPath = pathToClipBy };
    }

    public static Circle Circle(MutablePoint2D centre, double radius, StrokeAndFillStyle strokeAndFillStyle = null, ClipPath pathToClipBy = null)
    {
        return Circle(centre.X, centre.Y, radius, strokeAndFillStyle, pathToClipBy);
    }

    /// <summary>
    /// Copies the style values into the text element, so later changes to the style do not reach it.
    /// A height of 0 lets the renderer size the cell from the text.
    /// </summary>
    public static Text Text(string content, double x, double y, double width, TextStyle style, bool rotate = false, ClipPath pathToClipBy = null, double height = 0)
    {
        // style must not be null, because every one of its values is read here. The padding
        // becomes a new TextPadding, so the element does not share the style's padding object. Its
        // sides and FrameThickness are narrowed from double to float.
        return new Text
        {
            Content = content,
            X = x,
            Y = y,
            Width = width,
            Height = height,
            FontSize = style.FontSize,
            FontFamily = style.FontName,
            FontColor = style.FontColor,
            Background = style.Background,
            FrameColor = style.FrameColor,
            FontWeight = style.FontWeight,
            FontType = style.FontType,
            TextAlignment = style.TextAlignment,
            VerticalTextAlignment = style.VerticalTextAlignment,
            BoxOrigin = style.BoxOrigin,
            DrawCellFrame = style.DrawCellFrame,
            FrameThickness = (float)style.FrameThickness,
            Padding = new TextPadding
            {
                Left = (float)style.Padding.Left,
                Top = (float)style.Padding.Top,
                Right = (float)style.Padding.Right,
                Bottom = (float)style.Padding.Bottom
            },
            Rotate = rotate,
            ClipPath = pathToClipBy
        };
    }

    /// <summary>
    /// The table charts name the cell height headerHeight.
    /// </summary>
    public static Text Text(string content, double x, double y, double width, TextStyle style, double headerHeight, ClipPath pathToClipBy = null)
    {
        // Forwards with rotate fixed to false, so the table charts' header cells are never rotated
        // through this overload.
        return Text(content, x, y, width, style, false, pathToClipBy, headerHeight);
    }

    public static Image Image(int x, int y, int width, int height, byte[] stream, ClipPath pathToClipBy = null)
    {
        // Here the position and size are ints, unlike the double sizes of the shapes, and Stream
        // holds a byte array, not a System.IO.Stream.
        return new Image { X = x, Y = y, Width = width, Height = height, Stream = stream, ClipPath = pathToClipBy };
    }

    public static ClipPath ClipPath(string id, INonDrawable shape)
    {
        // Only a shape that implements INonDrawable is accepted as the clip region.
        return new ClipPath(id, shape);
    }

    public static LinearGradient LinearGradient(string id, Collection<Tuple<LandenoColor, int>> steps)
    {
        // Each step pairs a colour with an integer, and the collection is passed to the gradient's
        // constructor.
        return new LinearGradient(id, steps);
    }

    public static IViewport Viewport(double viewBoxWidth, double viewBoxHeight, double renderWidth, double renderHeight, RenderingUnit unit, double viewBoxX = 0, double viewBoxY = 0)
    {
        // The ViewBox values give the drawing's coordinate region and the Render values give the
        // output size in the given unit. The origin defaults to (0, 0). For example,
        // GlareRatingPointChartSettings with Radius 100 and Center (150, 150) gives a margin of
        // 150 and so a view box from (0, 0) to (300, 300).
        return new Viewport
        {
            ViewBoxX = viewBoxX,
            ViewBoxY = viewBoxY,
            ViewBoxWidth = viewBoxWidth,
            ViewBoxHeight = viewBoxHeight,
            RenderWidth = renderWidth,
            RenderHeight = renderHeight,
            UnitForRendering = unit
        };
    }
}
