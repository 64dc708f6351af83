/*
 * Abstract base for glare rating charts. It maps coordinates in the settings' viewport onto a
 * canvas whose longer side is TargetSize, and adds circles, lines, text and polygons to that
 * canvas. Create sets up the canvas from the scaled viewport. The shape and text helpers add to
 * Canvas, so subclasses call base.Create before drawing. Points are scaled per axis with Y
 * flipped, while lengths are scaled by the viewport's longer side.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.GlareRatingChart;

public abstract class GlareRatingChart : Chart
{
  private RectangleI ViewBox => GlareRatingChartSettings.GetViewport();
  private GlareRatingChartSettings GlareRatingChartSettings => (GlareRatingChartSettings)Settings;
  private double TargetSize => GlareRatingChartSettings.TargetSize;
  /// <summary>
  /// Keeps the viewport's aspect ratio with the longer side at TargetSize. A 400 by 200 viewport
  /// with TargetSize 1000 gives TargetWidth 1000 and TargetHeight 500, and a square viewport gives
  /// TargetSize on both sides.
  /// </summary>
  private double TargetWidth => ViewBox.Width > ViewBox.Height
    ? TargetSize
    : (double)ViewBox.Width / ViewBox.Height * TargetSize;
  private double TargetHeight => ViewBox.Height > ViewBox.Width
    ? TargetSize
    : (double)ViewBox.Height / ViewBox.Width * TargetSize;
  protected GlareRatingChart(GlareRatingChartSettings settings) : base(new MessageHandler(), settings)
  {
    
  }

  public override bool Create()
  {
    base.Create();
    // The viewport's edges are scaled per axis without the Y flip used for points, so the canvas
    // origin is the viewport's Left and Top scaled by TargetWidth and TargetHeight.
    var viewBox = GlareRatingChartSettings.GetViewport();
    var newViewBox = ToCanvas(viewBox);

    InitializeCanvas(newViewBox.Width, newViewBox.Height, newViewBox.Left, newViewBox.Top);

    return true;
  }

  /// <summary>
  /// The glare charts are drawn from their settings alone: nothing to check, no legend and no
  /// coordinate system apart from the observers' own.
  /// </summary>
  public override bool IsAvailable() => true;

  public override void ValidateAndThrow()
  {
  }

  protected override void DrawLegend()
  {
  }

  protected override int GetLegendHeight() => 0;

  protected override void GetCoordinateSystem(int legendHeight)
  {
  }

  protected override void DrawCoordinateSystem()
  {
  }

  public StrokeAndFillStyle CreateStrokeAndFill(double lineWidth, DialColor strokeColor, DialColor fillColor) => GfxFactory.StrokeAndFillStyle(lineWidth, strokeColor, fillColor);

  public IStrokeStyle CreateStroke(double lineWidth, DialColor strokeColor, DashArray? dash = null) => dash is not null
    ? GfxFactory.StrokeStyle(lineWidth, strokeColor, dash)
    : GfxFactory.StrokeStyle(lineWidth, strokeColor);

  public DashArray CreateDashArray(double solid, double gap) => GfxFactory.DashArray(solid, gap);

  public void CreateCircle(MutablePoint2D centerPos, int radius, StrokeAndFillStyle strokeAndFillStyle)
  {
    var circle = GfxFactory.Circle(ToCanvas(centerPos), ToCanvas((double)radius), strokeAndFillStyle);
    Canvas.Childrens.Add(circle);
  }

  public void CreateLine(MutablePoint2D p1, MutablePoint2D p2, IStrokeStyle strokeStyle)
  {
    var line = GfxFactory.Line(ToCanvas(p1), ToCanvas(p2), strokeStyle);
    Canvas.Childrens.Add(line);
  }

  public void CreateText(string content, MutablePoint2D pos, TextStyle textStyle)
  {
    // Text whose font size is about zero adds no element at all.
    if (MathToolBox.ApproxZero(textStyle.FontSize))
      return;

    var canvasPos = ToCanvas(pos);
    var text = GfxFactory.Text(content, canvasPos.X, canvasPos.Y, 0, textStyle);
    Canvas.Childrens.Add(text);
  }

  public void CreatePolygon(IEnumerable<MutablePoint2D> points, StrokeAndFillStyle strokeAndFillStyle)
  {
    var polygon = GfxFactory.Polygon(points.Select(ToCanvas).ToArray(), strokeAndFillStyle);
    Canvas.Childrens.Add(polygon);
  }

  /// <summary>
  /// X is scaled by TargetWidth without subtracting the viewport's Left. Y is flipped as (Height +
  /// 2 * Top - Y) / Height * TargetHeight, so with Top 0, Height 200 and TargetHeight 500, Y = 0
  /// maps to 500 and Y = 200 maps to 0. Both results are truncated to int.
  /// </summary>
  private MutablePoint2D ToCanvas(MutablePoint2D point)
  {
    var vb = ViewBox;
    var x = 1.0f * point.X / vb.Width * (float)TargetWidth;
    var y = -1.0f * point.Y;
    y += vb.Height;
    y += 2 * vb.Top;
    y /= vb.Height;
    y *= (float)TargetHeight;

    return new MutablePoint2D((int)x, (int)y);
  }

  /// <summary>
  /// Scales a length by the viewport's longer side: radius 50 in a 400 by 200 viewport with
  /// TargetSize 1000 becomes 125, with fractions truncated.
  /// </summary>
  public int ToCanvas(double size)
  {
    var dimensions = Math.Max(ViewBox.Width, ViewBox.Height);
    return (int)(size / dimensions * TargetSize);
  }

  /// <summary>
  /// Inverse of ToCanvas(double); both truncate, so a round trip can come back one unit short (51
  /// becomes 127, then 50).
  /// </summary>
  public int FromCanvas(double size)
  {
    var dimensions = Math.Max(ViewBox.Width, ViewBox.Height);
    return (int)(size / TargetSize * dimensions);
  }

  public RectangleI ToCanvas(RectangleI rect) => TransformRectangle(rect);

  private RectangleI TransformRectangle(RectangleI rect)
  {
    var vb = ViewBox;
    var left = 1.0f * rect.Left / vb.Width * TargetWidth;
    var top = 1.0f * rect.Top / vb.Height * TargetHeight;
    var right = 1.0f * rect.Right / vb.Width * TargetWidth;
    var bottom = 1.0f * rect.Bottom / vb.Height * TargetHeight;

    return new RectangleI((int)left, (int)top, (int)right, (int)bottom);
  }
}
