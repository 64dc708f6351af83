/*
 * Draws an Rf/Rg chart: two filled grey polygons on a line plot, with the given rf and rg values
 * marked as a single red point. Create sets the plot area from a one-line legend height, builds
 * the plot, and lets a LinePlotChart render the axes, the filled curves, the point, the legend and
 * the frame, in that order. Unlike the colour vector chart, no background bitmap is drawn.
 */
using System.Collections.ObjectModel;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Basics;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Spectral_IESNA_ANSI;

public class RfRgChart : PhotometryChart, IRfRgChart
{
    /// <summary>
    /// The point's x coordinate; _rg is its y coordinate. Both are taken unchanged from the
    /// constructor.
    /// </summary>
    private readonly double _rf;
    private readonly double _rg;
    private readonly RfRgChartSettings _settings;
    private LinePlotChart? _linePlotChart;

    public RfRgChart(IPhotometryData data, RfRgChartSettings settings, double rf, double rg)
        : base(data, settings)
    {
        _rf = rf;
        _rg = rg;
        _settings = settings;
    }

    public override bool IsAvailable() => true;

    public override void ValidateAndThrow()
    {
    }

    public override bool Create()
    {
        base.Create();
        InitializeCanvas();
        GetCoordinateSystem(GetLegendHeight());
        _linePlotChart = new LinePlotChart(this, CreatePlot(), _settings);
        DrawLegend();
        DrawCoordinateSystem();
        _linePlotChart.RenderCurves();
        _linePlotChart.RenderPoints();
        DrawFrame();
        return true;
    }

    /// <summary>
    /// The LinePlotChart draws the whole legend, so no extra height is passed in.
    /// </summary>
    protected override void DrawLegend() => _linePlotChart!.RenderLegend(0);

    protected override int GetLegendHeight()
    {
        // The cast truncates rather than rounds. With HalfLineSpacing 6, 12 px text and
        // FrameDistance 5, the sum is 6 + 12 + 16.6 = 34.6, giving 34.
        return (int)(HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt) + 3.32 * FrameDistance);
    }

    protected override void GetCoordinateSystem(int legendHeight)
    {
        var ySize = Chart.MeasureText(StdMeasureText, _settings.FontName,
            _settings.FontSizeNormalInPt, FontType.RegularText, FontWeight.Normal);

        // The measured text width is the left margin for the y labels, and the plot fills the rest
        // of the canvas above the legend.
        var lowerPoint = new MutablePoint2D(Convert.ToInt32(ySize.Width), 0);
        var size = new MutableSize2D(CanvasWidth - lowerPoint.X, CanvasHeight - legendHeight);
        AoI = new AoI(size, lowerPoint, _settings.FrameWidth, _settings.DrawFrame);
    }

    protected override void DrawCoordinateSystem() => _linePlotChart!.RenderCoordinateSystem();

    private LinePlot CreatePlot()
    {
        // The lighter grey (242) outline reaches x = 50 and the darker grey (191) outline reaches
        // x = 60. Both run from y = 60 to 140 and pinch in to (100, 100).
        var c1 = new LandenoColor(242, 242, 242);
        var c2 = new LandenoColor(191, 191, 191);
        var colourSamples = new ObservableCollection<LinePlotSample>
        {
            new(100, 60, c1),
            new(50, 60, c1),
            new(100, 100, c1),
            new(50, 140, c1),
            new(100, 140, c1)
        };
        var w = new ObservableCollection<LinePlotSample>();
        w.Add(new LinePlotSample(100, 60, c2));
        w.Add(new LinePlotSample(60, 60, c2));
        w.Add(new LinePlotSample(100, 100, c2));
        w.Add(new LinePlotSample(60, 140, c2));
        w.Add(new LinePlotSample(100, 140, c2));

        // details for the remaining axis in the legend
        var abscissaAxis = new Axis(
            _settings.MinLimitAbcissa,
            _settings.MaxLimitAbcissa,
            _settings.StepCountAbcissa,
            _settings.TextForAbcissa,
            _settings.DigitsAbcissa
        );

        var plot = new LinePlot(new Axis(
            _settings.MinLimitMajorAxis,
            _settings.MaxLimitMajorAxis,
            _settings.StepCountMajorAxis,
            _settings.TextForMajorAxis,
            _settings.DigitsMajorAxis
        ), abscissaAxis);

        // Zero stroke width and a transparent outline, so only the fill shows. The darker polygon
        // is added second and is drawn over the lighter one where they overlap.
        var strokeStyle = GfxFactory.StrokeAndFillStyle(0, LandenoColors.Transparent, c1);
        var curve = new Curve(colourSamples, plot.MajorAxis, "1", strokeStyle, true);
        plot.AddNewCurve(curve);

        strokeStyle = GfxFactory.StrokeAndFillStyle(0, LandenoColors.Transparent, c2);
        curve = new Curve(w, plot.MajorAxis, "1", strokeStyle, true);
        plot.AddNewCurve(curve);

        // rf is the x value and rg the y value of the single marked point.
        plot.Points.Add(new LinePlotSample(_rf, _rg, LandenoColors.Red, SampleVisualisation.Point));

        return plot;
    }
}
