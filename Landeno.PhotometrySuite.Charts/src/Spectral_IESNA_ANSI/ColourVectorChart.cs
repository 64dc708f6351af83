/*
 * Builds a colour vector chart from the TM-30 results in the photometry data: a plot area on top
 * and a legend strip underneath. Create sets the plot area from the legend height, builds a
 * LinePlot, and hands it to a LinePlotChart that draws axes, curves, points and the legend. The
 * settings' ColourVectorStyle decides what goes into the plot. It can be closed test and reference
 * gamut outlines (normalized, with one vector line per sample pair, or absolute), or the raw test
 * and reference coordinates drawn as points.
 */
using System.Collections.ObjectModel;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Basics;
using Landeno.PhotometrySuite.Charts.Spectral_CIE;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Spectral_IESNA_ANSI;

/// <summary>
/// Diagram displaying Colour Vector Graphic.
/// </summary>
public class ColourVectorChart : PhotometryChart, IColourVectorChart
{
    /// <summary>
    /// Built once in the constructor and shared by both labels in the plane legend, so each label
    /// gets the same font, size and left alignment.
    /// </summary>
    private readonly TextStyle _legendTextStyle;
    private readonly ColourVectorChartSettings _settings;
    /// <summary>
    /// Set in Create. DrawLegend, DrawCoordinateSystem and DrawPlaneLegend read it with the
    /// null-forgiving operator, so they must only run after it is assigned.
    /// </summary>
    private LinePlotChart? _linePlotChart;

    public ColourVectorChart(IPhotometryData data, ColourVectorChartSettings settings)
        : base(data, settings)
    {
        _settings = settings;
        _legendTextStyle = new TextStyle
        {
            FontName = _settings.FontName,
            FontSize = _settings.FontSizeNormalInPt,
            Background = StdTransparent,
            FontColor = StdFontColor,
            FontWeight = FontWeight.Normal,
            BoxOrigin = BoxOrigin.Center,
            TextAlignment = TextAlignment.Left
        };
    }

    public override bool IsAvailable() => true;

    public override void ValidateAndThrow()
    {
    }

    public override bool Create()
    {
        // The order matters. GetLegendHeight needs the canvas for point-to-pixel conversion, and
        // the LinePlotChart is built only after AoI is set. Each drawing step then adds its
        // children after the earlier ones, so the frame is added last.
        base.Create();
        InitializeCanvas();
        // Inkl. Y-Label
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
    /// Fills the strip below the plot area, from AoI height down to the canvas bottom, then draws
    /// the test/reference line samples and, if enabled, the axis legend.
    /// </summary>
    protected override void DrawLegend()
    {
        // background
        Canvas.Childrens.Add(GfxFactory.Rectangle(0, AoI.Extension.Height,
            AoI.Extension.Width, CanvasHeight - AoI.Extension.Height, BackgroundBrush));

        // Calculate Y-Label offset, i.e. legend underneath y-label
        var legendHeight = 3 * Canvas.PtToPx(_settings.FontSizeNormalInPt) - FrameDistance;
        var lowerPoint = new MutablePoint2D(_linePlotChart!.Aoi.LeftCorner.X, CanvasHeight - legendHeight);

        DrawPlaneLegend(lowerPoint);

        if (_settings.ShowLegend)
            _linePlotChart.RenderLegend(legendHeight);
    }

    /// <summary>
    /// Whole-pixel legend height. With HalfLineSpacing 6, 12 px text and FrameDistance 5, the base
    /// is 6 + 12 + 20 = 38; with ShowLegend it grows by 24 + 5, then 5 more, giving 72.
    /// </summary>
    protected override int GetLegendHeight()
    {
        // whole number 
        var legendHeight = Convert.ToInt32(HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt) + 4 * FrameDistance);

        if (!_settings.ShowLegend)
            return legendHeight;
        legendHeight += 2 * Canvas.PtToPx(_settings.FontSizeNormalInPt) + FrameDistance;
        return legendHeight + FrameDistance;
    }

    protected override void GetCoordinateSystem(int legendHeight)
    {
        // The width of the standard measure text becomes the left margin that keeps y-axis labels
        // off the plot area.
        var ySize = Chart.MeasureText(StdMeasureText, _settings.FontName,
            _settings.FontSizeNormalInPt, FontType.RegularText, FontWeight.Normal);

        var lowerPoint = new MutablePoint2D(Convert.ToInt32(ySize.Width), 0);
        // The plot area spans the rest of the width and the full height minus the legend, starting
        // at the top edge.
        var size = new MutableSize2D(CanvasWidth - lowerPoint.X, CanvasHeight - legendHeight);
        AoI = new AoI(size, lowerPoint, _settings.FrameWidth, _settings.DrawFrame);
    }

    protected override void DrawCoordinateSystem()
    {
        // Draw chart as bitmap on the canvas
        var image = GfxFactory.Image(AoI.LeftCorner.X, AoI.LeftCorner.Y,
            AoI.Extension.Width, AoI.Extension.Height, CreateBitmap(AoI.Extension.Width, AoI.Extension.Height));
        // The background image is added before the axes so that RenderCoordinateSystem draws over
        // it.
        Canvas.Childrens.Add(image);
        _linePlotChart!.RenderCoordinateSystem();
    }

    private LinePlot CreatePlot()
    {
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

        // Any style other than AbsoluteGamut or Coordinates falls through to the normalized gamut.
        switch (_settings.ColourVectorStyle)
        {
            case ColourVectorStyle.AbsoluteGamut:
                RenderAsAbsoluteGamut(ref plot);
                break;
            case ColourVectorStyle.Coordinates:
                DisplayAsCoords(ref plot);
                break;
            default:
                RenderAsNormalizedGamut(ref plot);
                break;
        }

        return plot;
    }

    private void DrawPlaneLegend(MutablePoint2D p)
    {
        // Sample lines are 5% of the plot width, truncated; for a 400 px plot that is 20 px. Each
        // label box gets eight font-sizes of width.
        var lineLength = (int)(AoI.Extension.Width * 0.05);
        var textSpaceWidth = Canvas.PtToPx(_settings.FontSizeNormalInPt) * 8;

        var testStrokeStyle = GfxFactory.StrokeStyle(1, _settings.TestColour);
        var refStrokeStyle = GfxFactory.StrokeStyle(1, _settings.ReferenceColour);

        // Test gamut legend

        Canvas.Childrens.Add(GfxFactory.Line(p.X, p.Y, p.X + lineLength, p.Y, testStrokeStyle));
        p.X += lineLength + FrameDistance;
        Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForTestSpectrum, p.X, p.Y,
            textSpaceWidth, _legendTextStyle));

        // Reference gamut legend

        p.X = _linePlotChart!.Aoi.LeftCorner.X;
        p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
        Canvas.Childrens.Add(GfxFactory.Line(p.X, p.Y, p.X + lineLength, p.Y, refStrokeStyle));
        p.X += lineLength + FrameDistance;
        Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForRefernceSpectrum, p.X, p.Y,
            textSpaceWidth, _legendTextStyle));
    }

    private void RenderAsNormalizedGamut(ref LinePlot plot)
    {
        // Normalized gamut points are multiplied by 25, so (0.8, -0.2) plots at (20, -5) on the
        // configured axes.
        var scaleFactor = 25.0;
        var testSamples = new ObservableCollection<LinePlotSample>();
        foreach (var t in Data.Tm30SpectralCalculations.NormalizedGamutOfTest)
            testSamples.Add(new LinePlotSample(t.X * scaleFactor, t.Y * scaleFactor,
                _settings.TestColour));

        var refSamples = new ObservableCollection<LinePlotSample>();
        foreach (var t in Data.Tm30SpectralCalculations.NormalizedGamutOfReference)
            refSamples.Add(new LinePlotSample(t.X * scaleFactor, t.Y * scaleFactor,
                _settings.ReferenceColour));

        RenderGamut(ref plot, testSamples, refSamples);

        var vectorPen = GfxFactory.StrokeAndFillStyle(_settings.StrokeWidthTest,
            _settings.ReferenceColour, LandenoColors.Transparent);
        // Draws one line from each reference point to the test point at the same index, named E0,
        // E1 and so on. The reference list must hold at least as many entries as the test list, or
        // the indexer throws.
        for (var i = 0; i < testSamples.Count; i++)
        {
            plot.AddNewCurve(new Curve(new ObservableCollection<LinePlotSample>()
                {
                    new(refSamples[i].X, refSamples[i].Y, _settings.ReferenceColour),
                    new(testSamples[i].X, testSamples[i].Y, _settings.ReferenceColour)
                },
                plot.MajorAxis,
                $"E{i}",
                vectorPen,
                false
            ));
        }
    }

    /// <summary>
    /// Absolute gamut values use their A and B components directly as x and y, with no scaling.
    /// </summary>
    private void RenderAsAbsoluteGamut(ref LinePlot plot)
    {
        var testSamples = new ObservableCollection<LinePlotSample>();
        foreach (var t in Data.Tm30SpectralCalculations.AbsoluteGamutOfTest)
            testSamples.Add(new LinePlotSample(t.A, t.B, _settings.TestColour));

        var refSamples = new ObservableCollection<LinePlotSample>();
        foreach (var t in Data.Tm30SpectralCalculations.AbsoluteGamutOfReference)
            refSamples.Add(new LinePlotSample(t.A, t.B, _settings.ReferenceColour));

        RenderGamut(ref plot, testSamples, refSamples);
    }

    private void RenderGamut(ref LinePlot plot, ObservableCollection<LinePlotSample> testSamples,
        ObservableCollection<LinePlotSample> refSamples)
    {
        var testPen = GfxFactory.StrokeAndFillStyle(_settings.StrokeWidthTest,
            _settings.TestColour, LandenoColors.Transparent);
        var curve = new Curve(testSamples, plot.MajorAxis, "Test", testPen, true);
        // Appending the first sample again closes the outline. An empty sample list makes First
        // throw InvalidOperationException.
        curve.Samples.Add(curve.Samples.First());
        plot.AddNewCurve(curve);

        var refPen = GfxFactory.StrokeAndFillStyle(_settings.StrokeWidthReference,
            _settings.ReferenceColour, LandenoColors.Transparent);
        var curveRef = new Curve(refSamples, plot.MajorAxis, "Reference", refPen, true);
        curveRef.Samples.Add(curveRef.Samples.First());
        plot.AddNewCurve(curveRef);
    }

    private void DisplayAsCoords(ref LinePlot plot)
    {
        // Coordinates are added as point samples rather than curves, test first and reference
        // second, so RenderPoints draws them.
        foreach (var t in Data.Tm30SpectralCalculations.TestCoords)
            plot.Points.Add(new LinePlotSample(t.A, t.B, _settings.TestColour,
                SampleVisualisation.Point));
        foreach (var t in Data.Tm30SpectralCalculations.RefCoords)
            plot.Points.Add(new LinePlotSample(t.A, t.B, _settings.ReferenceColour,
                SampleVisualisation.Point));
    }

    private byte[] CreateBitmap(int width, int height)
    {
        // Every pixel is set to transparent, so the image only takes up the plot area's place
        // under the axes without showing any colour. Each colour is copied channel by channel into
        // a new LandenoColor before it is encoded.
        var pixel = new LandenoColor[width * height];
        for (var y = 1; y <= height; y++)
            for (var x = 1; x <= height; x++)
                for (var c = 0; c < width; c++)
                    pixel[(height - x) * width + c] = LandenoColors.Transparent;
        return BitmapFactory.GetBitmapFromPixelAsByteArray(width, height,
            pixel.Select(skColor => new LandenoColor(skColor.Red, skColor.Green, skColor.Blue, skColor.Alpha))
                .ToArray());
    }
}
