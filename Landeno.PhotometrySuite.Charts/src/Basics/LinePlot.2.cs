using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using SkiaSharp;

namespace Landeno.PhotometrySuite.Charts.Basics;

/*********************************************/
/*                  LINE PLOT                */
/*********************************************/

/// <summary>
///     Rendererinformation on how to create a diagram enclosed by a aoi.
///     The Chart-interface is the lock to get things drawn into the window
///     a x-/y-/abcissa is configure and a collection of curves which provie the points to display
/// </summary>
[System.Diagnostics.DebuggerDisplay("Curves ({Curves.Count})")]
internal class LinePlot {
    /// <summary>
    /// Changed only through AddNewCurve and RemoveCurve, so each sample subscription stays paired
    /// with membership.
    /// </summary>
    private readonly ObservableCollection<Curve> _curves = new ObservableCollection<Curve>();


    /// <summary>
    /// Abscissa and major axis are required. MinorAxis stays null unless the three-axis constructor
    /// is used.
    /// </summary>
    public LinePlot(Axis majorAxis, Axis abcissa) {
        Abcissa = abcissa ?? throw new ArgumentNullException(nameof(abcissa));
        MajorAxis = majorAxis ?? throw new ArgumentNullException(nameof(majorAxis));
    }

    public LinePlot(Axis majorAxis, Axis minorAxis, Axis abcissa)
        : this(majorAxis, abcissa) {
        MinorAxis = minorAxis ?? throw new ArgumentNullException(nameof(minorAxis));
    }

    public Axis Abcissa { get; }
    public Axis MajorAxis { get; }
    public Axis MinorAxis { get; }
    public ObservableCollection<LinePlotSample> Points { get; } = new ObservableCollection<LinePlotSample>();

    /// <summary>
    /// A new read-only wrapper per access over the live list, so it shows later adds and removes.
    /// </summary>
    public ReadOnlyObservableCollection<Curve> Curves => new ReadOnlyObservableCollection<Curve>(_curves);

    public void RemoveCurve(Curve curve) {
        curve.Samples.CollectionChanged -= SamplesCollectionChanged;
        _curves.Remove(curve);
    }

    /// <summary>
    /// Adding a curve twice lists and subscribes it twice; each remove undoes one of each.
    /// </summary>
    public void AddNewCurve(Curve curve) {
        curve.Samples.CollectionChanged += SamplesCollectionChanged;
        _curves.Add(curve);
    }

    private void SamplesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
        _curves.FirstOrDefault(c => (object)c.Samples == sender);
    }
}

/// <summary>
///     represent a diagram in the aoi of chart.
/// </summary>
internal class LinePlotChart {
    private readonly IViewport _canvas;

    private readonly TextStyle _centerLegendHugeStyle;

    private readonly TextStyle _centerLegendStyle;
    private readonly Chart _chart;
    private readonly GfxFactory _gfx;
    private readonly TextStyle _leftLegendStyle;

    private readonly TextStyle _rightLegendStyle;

    private readonly ILinePlotSettings _settings;

    public LinePlotChart(Chart chart, LinePlot plot, ILinePlotSettings settings) {
        Plot = plot;
        Aoi = chart.AoI;

        _gfx = chart.Gfx;
        _chart = chart;
        _canvas = chart.Canvas;
        _settings = settings;

        _leftLegendStyle = new TextStyle {
            FontName = _settings.FontName,
            FontSize = _settings.FontSizeNormalInPt,
            Background = LandenoColors.Transparent,
            FontColor = LandenoColors.Black,
            FontWeight = FontWeight.Normal,
            TextAlignment = TextAlignment.Left,
            BoxOrigin = BoxOrigin.RightMiddle
        };
        // The right, centre and huge styles are each derived from an earlier one. The huge style
        // keeps the centre origin and alignment and changes only the font size.
        _rightLegendStyle = _leftLegendStyle;
        _rightLegendStyle.BoxOrigin = BoxOrigin.LeftMiddle;
        _rightLegendStyle.TextAlignment = TextAlignment.Right;

        _centerLegendStyle = _leftLegendStyle;
        _centerLegendStyle.BoxOrigin = BoxOrigin.CenterTop;
        _centerLegendStyle.TextAlignment = TextAlignment.Center;

        _centerLegendHugeStyle = _centerLegendStyle;
        _centerLegendHugeStyle.FontSize = _settings.FontSizeHugeInPt;
    }

    /// <summary>
    ///     Returns the drawing ares aka: "AoI" ares of interest,
    ///     cut-out of the visible canvas, omitting axis-legend
    /// </summary>
    public AoI Aoi { get; }

    /// <summary>
    ///     The actually to be drawn lineplot. Samples are represented by curves
    ///     which could be added and removed on demand.
    /// </summary>
    public LinePlot Plot { get; }

    public void RenderCurves() {
        foreach (var curve in Plot.Curves) {
            double penWidth = curve.Style.Width;
            IStrokeAndFillStyle filling = _gfx.StrokeAndFillStyle(penWidth, curve.Style.StrokeColor, curve.Style.FillColor);
            IStrokeAndFillStyle line = _gfx.StrokeAndFillStyle(penWidth, curve.Style.StrokeColor, LandenoColors.Transparent);
            if (curve.IsPolygon) { // FILL
                _canvas.Childrens.Add(_gfx.Polygon(GetPointsForCurve(curve), filling));
            }
            else { // LINE
                _canvas.Childrens.Add(_gfx.Polyline(GetPointsForCurve(curve), line));
            }
        }
    }

    /// <summary>
    ///     Should be executed after the actual values of the axises had been determined and are fixed.
    ///     The legend can be build. Therefore every renderer implementation should replace the
    ///     Axis.Digits and Axis.Step count at any time.
    /// </summary>
    public void RenderLegend(int reservedHeight) {
        // The abscissa title sits one normal text line above the reserved strip at the bottom. The
        // major axis title is centred on the AoI height, one text line in from the left.
        int center = Aoi.Centre.X;

        int yHeight = _canvas.PtToPx(_settings.FontSizeNormalInPt);
        double y = _canvas.ViewBoxHeight - yHeight - reservedHeight;

        RenderMajorAxisLegend(Plot.MajorAxis);
        RenderAbcissaLegend(Plot.Abcissa);

        _canvas.Childrens.Add(_gfx.Text(_settings.TextForAbcissa, center, y, Aoi.Extension.Width, _centerLegendHugeStyle));
        _canvas.Childrens.Add(_gfx.Text(_settings.TextForMajorAxis, yHeight, Aoi.Centre.Y, Aoi.Extension.Height, _centerLegendHugeStyle, true));
    }

    /// <summary>
    ///     Commonly the execution should be done before RenderLegend(). This provides visual pointers
    ///     onto the exact position the samples are collected.
    /// </summary>
    public void RenderPoints() {
        // Data to pixels: x = Origin.X + (X - MinLimit) * Width / Range. Example: Width 400, Range
        // 20, MinLimit 0 and X 5 give Origin.X + 100. y is counted down from Extension.Height
        // without an origin offset, matching the grid. A zero Range makes any sample throw.
        double xFactor = Aoi.Extension.Width / Plot.Abcissa.Range;
        double yFactor = Aoi.Extension.Height / Plot.MajorAxis.Range;

        foreach (var sample in Plot.Points) {
            var style = _gfx.StrokeAndFillStyle(_settings.SamplePenWidth, sample.Colour, sample.Colour);
            // Convert.ToInt32 rounds halves to even: 2.5 becomes 2, 3.5 becomes 4.
            int xCrosshair = Aoi.Origin.X + Convert.ToInt32((sample.X - Plot.Abcissa.MinLimit) * xFactor);
            int yCrosshair = Aoi.Extension.Height - Convert.ToInt32((sample.Y - Plot.MajorAxis.MinLimit) * yFactor);

            if (sample.SampleVisualisation != SampleVisualisation.None) {
                if (sample.SampleVisualisation == SampleVisualisation.Dot) {
                    _canvas.Childrens.Add(_gfx.Circle(xCrosshair, yCrosshair, 3, style));
                }
                else if (sample.SampleVisualisation == SampleVisualisation.CrossHair) {
                    // The crosshair spans 5 px before and 4 px after the centre.
                    _canvas.Childrens.Add(_gfx.Line(xCrosshair - 5, yCrosshair, xCrosshair + 4, yCrosshair, style));
                    _canvas.Childrens.Add(_gfx.Line(xCrosshair, yCrosshair - 5, xCrosshair, yCrosshair + 4, style));
                }
                else {
                    // Any other visualisation draws guide lines from 8 px beside the sample to 8
                    // px past LeftCorner.X and RightCorner.Y.
                    _canvas.Childrens.Add(_gfx.Line(xCrosshair + 8, yCrosshair, Aoi.LeftCorner.X - 8, yCrosshair, style));
                    _canvas.Childrens.Add(_gfx.Line(xCrosshair, yCrosshair - 8, xCrosshair, Aoi.RightCorner.Y + 8, style));
                }
            }
        }
    }

    /// <summary>
    ///     Draws the coordinate system with every lines that considers the intervalsteps
    ///     and drawing lines for the subintervals
    /// </summary>
    public void RenderCoordinateSystem() {
        var style = _gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
        // One grid line per substep. Example: 5 steps with 2 substeps on a 300 px high AoI give 10
        // lines every 30 px.
        int yStepCount = Plot.MajorAxis.StepCount * Plot.MajorAxis.Substeps;
        // The double cast keeps the fractional step: 7 lines on 300 px are 42.86 px apart, not 42.
        double yStep = Aoi.Extension.Height / ((double)yStepCount);

        // Starting at 1 leaves out the line at y 0. The vertical lines below start at 0 and cover
        // both edges.
        for (int i = 1; i <= yStepCount; i++) {
            int y = Convert.ToInt32(i * yStep);
            _canvas.Childrens.Add(_gfx.Line(Aoi.LeftCorner.X, y, Aoi.RightCorner.X, y, style));
        }

        int xStepCount = Plot.Abcissa.StepCount * Plot.Abcissa.Substeps;
        double xStep = Aoi.Extension.Width / ((double)xStepCount);
        // A zero step count on the abscissa throws on the first line; on the major axis it just
        // draws no lines.
        for (int i = 0; i <= xStepCount; i++) {
            int x = Convert.ToInt32(i * xStep) + Aoi.LeftCorner.X;
            _canvas.Childrens.Add(_gfx.Line(x, Aoi.LeftCorner.Y, x, Aoi.RightCorner.Y, style));
        }
    }

    /// <summary>
    /// Must use the same mapping as RenderPoints so markers sit on the curve. Samples keep their
    /// collection order, and an empty curve gives an empty array.
    /// </summary>
    public Point2D[] GetPointsForCurve(Curve curve) {
        double xFactor = Aoi.Extension.Width / Plot.Abcissa.Range;
        double yFactor = Aoi.Extension.Height / Plot.MajorAxis.Range;

        return curve.Samples.Select(s => new { s, pX = Aoi.Origin.X + Convert.ToInt32((s.X - Plot.Abcissa.MinLimit) * xFactor) })
            .Select(a => new { a, pY = Aoi.Extension.Height - Convert.ToInt32((a.s.Y - Plot.MajorAxis.MinLimit) * yFactor) })
            .Select(a => new Point2D(a.a.pX, a.pY)).ToArray();
    }

    /// <summary>
    ///     draws labels for primary y-axis
    /// </summary>
    private void RenderMajorAxisLegend(Axis majorAxis) {
        double yStep = Aoi.Extension.Height / (double)majorAxis.StepCount;
        double intervalLength = majorAxis.Range / (double)majorAxis.StepCount;

        // Labels start at the first step, so MinLimit itself gets none. The top one is placed half
        // a text line from the top instead of at 0.
        for (int i = 1; i <= majorAxis.StepCount; i++) {
            double pY = Aoi.Extension.Height - yStep * i;
            if (i == majorAxis.StepCount) {
                pY = _canvas.PtToPx(_settings.FontSizeNormalInPt) / 2f;
            }

            // Builds a format like {0:F2} for Digits 2. Example: MinLimit 0, Range 500, 5 steps
            // and Digits 0 give 100 to 500.
            var text = string.Format(CultureInfo.InvariantCulture, $"{{0:F{majorAxis.Digits}}}", majorAxis.MinLimit + intervalLength * i);
            var size = Chart.MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt, FontType.Default, FontWeight.Normal);
            // Subtracting the measured width ends each label at the AoI origin.
            float xPos = Aoi.Origin.X - size.Width;
            _canvas.Childrens.Add(_gfx.Text(text, xPos, pY, size.Width, _leftLegendStyle));
        }
    }

    /// <summary>
    ///     draws labels for x-axis
    /// </summary>
    private void RenderAbcissaLegend(Axis abcissa) {
        // xStep reads Plot.Abcissa while the label values read the parameter; both are the same
        // axis when called from RenderLegend.
        double xStep = Aoi.Extension.Width / ((double)Plot.Abcissa.StepCount);
        double intervalLength = abcissa.Range / (double)abcissa.StepCount;
        // StepCount + 1 labels cover both ends. The first and last use the left and right styles,
        // with the last pinned to RightCorner.X.
        for (int i = 0; i < abcissa.StepCount + 1; i++) {
            string text = string.Format(CultureInfo.InvariantCulture, $"{{0:F{abcissa.Digits}}}", abcissa.MinLimit + intervalLength * i);
            // Labels sit 1.5 frame distances below the AoI.
            double pY = Aoi.Extension.Height + 1.5 * _chart.FrameDistance;
            double pX = i * xStep + Aoi.Origin.X;

            if (i == 0) {
                _canvas.Childrens.Add(_gfx.Text(text, pX, pY, pX, _leftLegendStyle));
            }
            else if (i == abcissa.StepCount) {
                _canvas.Childrens.Add(_gfx.Text(text, Aoi.RightCorner.X, pY, pX, _rightLegendStyle));
            }
            else {
                _canvas.Childrens.Add(_gfx.Text(text, pX, pY, pX, _centerLegendStyle));
            }
        }
    }
}

internal struct LinePlotSample {
    /// <summary>
    ///     One point in a coordinate system included of - coordinate - colour and - visualisation style. THis object
    ///     is a immutable
    /// </summary>
    public LinePlotSample(double x, double y, LandenoColorWrapper color, SampleVisualisation visualisation) {
        // Clears every field before the properties are set; the getter-only properties make the
        // sample immutable afterwards.
        this = default;
        X = x;
        Y = y;
        // color is not nullable type so it is okay
        Colour = color;
        SampleVisualisation = visualisation;
    }

    /// <summary>
    ///     The x-coordinate of the point
    /// </summary>
    public double X { get; }

    /// <summary>
    ///     The y-coordinate of the point
    /// </summary>
    public double Y { get; }

    /// <summary>
    ///     The colour the point is drawn in
    /// </summary>
    public LandenoColorWrapper Colour { get; }

    /// <summary>
    ///     Whether the sample needs to be somehow indicated in the plot. None indicates no indication should be made.
    /// </summary>
    public SampleVisualisation SampleVisualisation { get; }

    /// <summary>
    /// Two decimals in the current culture.
    /// </summary>
    public override string ToString() {
        return $"({X:F2}, {Y:F2}) > {Colour} {SampleVisualisation}";
    }
}
