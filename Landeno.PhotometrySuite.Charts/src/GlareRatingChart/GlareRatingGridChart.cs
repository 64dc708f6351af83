/*
 * Draws every valid observer of the settings with one shared GlareRatingObserverChart, then a
 * rotated rectangular frame. Create runs the base canvas setup first because the observers and the
 * frame are added to that canvas, and the frame is drawn last.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.GlareRatingChart;

public class GlareRatingGridChart(GlareRatingGridChartSettings settings) : GlareRatingChart(settings), IGlareRatingGridChart
{
  private GlareRatingGridChartSettings GlareRatingGridChartSettings => (GlareRatingGridChartSettings)Settings;

  private readonly GlareRatingDimensionsCalculator _dimensionsCalculator = new();
  
  public override bool Create()
  {
    base.Create();
    DrawObserverGrid();
    return true;
  }

  private void DrawObserverGrid()
  {
    // Highest glare rating over all valid observers, passed to each observer's Draw as the common
    // maximum. Max throws when no observer is valid or when an observer has no values.
    var maxVal = GlareRatingGridChartSettings.Observers
      .Where(o => o.IsValid)
      .Select(o => o.GlareRatingCalcResult.GlareRatingValues.Max())
      .Max();
    
    var observerChart = new GlareRatingObserverChart(this, _dimensionsCalculator);
    foreach (var observer in GlareRatingGridChartSettings.Observers.Where(observer => observer.IsValid))
      observerChart.Draw(GlareRatingGridChartSettings, observer, true, maxVal);

    DrawGridFrame();
  }

  private void DrawGridFrame()
  {
    var lineColor = GlareRatingGridChartSettings.LineColor;

    // The frame is inset by Radius plus PointDistanceX on the left when AdjustOnX, and by Radius
    // plus PointDistanceY at the top when AdjustOnY. This makes right = Width - left and bottom =
    // Height - top, so Width 800 with an inset of 50 spans 50 to 750, centered on the chart.
    var additionalWidthLeft = GlareRatingGridChartSettings.AdjustOnX ? GlareRatingGridChartSettings.Radius + GlareRatingGridChartSettings.PointDistanceX : 0;
    var additionalWidthRight = GlareRatingGridChartSettings.AdjustOnY ? GlareRatingGridChartSettings.Radius + GlareRatingGridChartSettings.PointDistanceY : 0;
    
    var center = new Vector3D(GlareRatingGridChartSettings.Width / 2.0, GlareRatingGridChartSettings.Height / 2.0, 0);
    var left = additionalWidthLeft;
    var top = additionalWidthRight;
    var right = GlareRatingGridChartSettings.Width - (2 * additionalWidthLeft) + left;
    var bottom = GlareRatingGridChartSettings.Height - (2 * additionalWidthRight) + top;
    
    List<Vector3D> points =
    [
      new(left, top, 0),
      new(left, bottom, 0),
      new(right, bottom, 0),
      new(right, top, 0)
    ];
    
    // The corners turn by Rotation about the chart center, are truncated to ints and then pass
    // through the canvas mapping in CreatePolygon.
    Matrix4X4.Rotate(center, Vector3D.ZAxis, GlareRatingGridChartSettings.Rotation, points);
    
    var strokeAndFillStyle = CreateStrokeAndFill(3, lineColor, DialColors.Transparent);
    CreatePolygon(points.Select(pt => new MutablePoint2D((int)pt.X, (int)pt.Y)), strokeAndFillStyle);
  }
}
