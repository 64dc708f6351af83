/*
 * Draws a chart of the ANSI chromaticity bins as filled quadrangles: ten 7-step bins and ten
 * 4-step bins. It overlays the black-body locus and marks the supplied measured coordinates as
 * stars. Create sets the order: the canvas and plot area are laid out first, then a LinePlotChart
 * is built from CreatePlot. The legend, axes, curves, optional bin-centre crosses and points
 * follow, and the frame comes last. The drawing helpers share the AoI and _linePlotChart state
 * that Create fills in, so none of them may run before it.
 */
namespace Landeno.PhotometrySuite.Charts.Spectral_IESNA_ANSI
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
    using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
    using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
    using Landeno.PhotometrySuite.Charts.Abstractions.Models;
    using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
    using Landeno.PhotometrySuite.Charts.Basics;
    using Landeno.PhotometrySuite.Core;
    using Landeno.PhotometrySuite.Core.Enums;
    using Landeno.PhotometrySuite.Core.Interfaces;
    using Landeno.PhotometrySuite.Core.MathFunctions;
    using Landeno.PhotometrySuite.Core.Models;

    public class AnsiBinningChart : PhotometryChart, IAnsiBinningChart
    {
        /// <summary>
        /// Measured chromaticities; CreatePlot adds each as a black star point, using only their X
        /// and Y.
        /// </summary>
        private readonly IList<CieXYZ> _coordinates;
        private readonly TextStyle _legendTextStyle;
        private readonly AnsiBinningChartSettings _settings;
        /// <summary>
        /// Stays null until Create builds it. DrawLegend, DrawMidPoints and DrawCoordinateSystem
        /// dereference it, so they work only after that step.
        /// </summary>
        private LinePlotChart _linePlotChart;

        public AnsiBinningChart(IPhotometryData data,
            IList<CieXYZ> coordinates,
            AnsiBinningChartSettings settings)
            : base(data, settings)
        {
            _settings = settings;
            _coordinates = coordinates;

            // Shared by both rows of DrawPlaneLegend: normal font size, left-aligned, transparent
            // background.
            _legendTextStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeNormalInPt,
                Background = StdTransparent,
                FontColor = StdFontColor,
                FontWeight = FontWeight.Regular,
                BoxOrigin = BoxOrigin.CenterCenter,
                TextAlignment = TextAlignment.Left
            };
        }

        public override bool IsAvailable()
        {
            return true;
        }

        public override void ValidateAndThrow()
        {

        }

        /// <summary>
        /// GetLegendHeight must run before GetCoordinateSystem, because the plot height is the
        /// canvas height minus the legend strip. DrawLegend must follow the LinePlotChart
        /// construction because it reads _linePlotChart.Aoi. Crosses and points are drawn after the
        /// curves, and the frame after everything else.
        /// </summary>
        public override bool Create()
        {
            base.Create();
            InitializeCanvas();
            GetCoordinateSystem(GetLegendHeight());
            _linePlotChart = new LinePlotChart(this, CreatePlot(), _settings);
            DrawLegend();
            DrawCoordinateSystem();
            _linePlotChart.RenderCurves();

            if (_settings.ShowMidPoints)
                DrawMidPoints();
            if (_settings.HighlightCoords)
                _linePlotChart.RenderPoints();
            DrawFrame();
            return true;
        }

        /// <summary>
        /// Fills the strip below the plot area, from AoI height to the canvas bottom, with the
        /// background brush. It then draws the two bin-type sample rows and, only when ShowLegend
        /// is set, the per-curve legend.
        /// </summary>
        protected override void DrawLegend()
        {
            //Draw Background
            Canvas.Childrens.Add(
                GfxFactory.Rectangle(0, AoI.Extension.Height,
                AoI.Extension.Width, CanvasHeight - AoI.Extension.Height, BackgroundBrush));

            // Vertical space reserved for the sample rows: three font heights less one
            // FrameDistance. The first row is placed that far above the canvas bottom.
            var lineAndTextExtention = (3 * Canvas.PtToPx(_settings.FontSizeNormalInPt)) - FrameDistance;

            var point = new MutablePoint2D(_linePlotChart.Aoi.LeftCorner.X, CanvasHeight - lineAndTextExtention);
            DrawPlaneLegend(point);
            if (_settings.ShowLegend)
                _linePlotChart.RenderLegend(lineAndTextExtention);
        }

        /// <summary>
        /// Height reserved below the plot. The base is half a line spacing plus one font height
        /// plus four FrameDistance. With a 16 px font, HalfLineSpacing 4 and FrameDistance 5, that
        /// is 40. ShowLegend adds two font heights plus two FrameDistance, giving 82 in the
        /// example.
        /// </summary>
        protected override int GetLegendHeight()
        {
            var result = Convert.ToInt32(HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt) + 4 * FrameDistance);

            if (!_settings.ShowLegend)
                return result;

            result += (2 * Canvas.PtToPx(_settings.FontSizeNormalInPt) + FrameDistance);

            return result + FrameDistance;
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The left margin is the measured width of StdMeasureText, which leaves room for the
            // vertical axis labels.
            var stringSize = MeasureText(StdMeasureText, _settings.FontName, _settings.FontSizeNormalInPt);

            // The plot area starts at y = 0, so screen Y inside it runs from the top;
            // DrawMidPoint's Y flip relies on this.
            var innerTopLeft = new MutablePoint2D(Convert.ToInt32(stringSize.Width), 0);
            var coordSysSize = new MutableSize2D(CanvasWidth - innerTopLeft.X, CanvasHeight - legendHeight);

            AoI = new AoI(coordSysSize, innerTopLeft, _settings.FrameWidth, _settings.DrawFrame);
        }

        protected override void DrawCoordinateSystem()
        {
            _linePlotChart.RenderCoordinateSystem();
        }

        private void DrawPlaneLegend(MutablePoint2D p)
        {
            var width = (int)(AoI.Extension.Width * 0.05);
            // Eight font heights, passed in the argument slot that DrawMidPoint fills with a
            // measured text width.
            var fontHeight = Canvas.PtToPx(_settings.FontSizeNormalInPt) * 8;


            var y7Stroke = GfxFactory.StrokeStyle(1, _settings.Step7StrokeColour);
            var y4Stroke = GfxFactory.StrokeStyle(1, _settings.Step4StrokeColour);
            Canvas.Childrens.Add(
                GfxFactory.Line(p.X, p.Y, p.X + width, p.Y, y7Stroke));
            p.X += width + FrameDistance;

            Canvas.Childrens.Add(
                GfxFactory.Text(_settings.Step7LegendText,
                p.X, p.Y, fontHeight, _legendTextStyle));

            // Returns to the left edge of the plot and moves down one font height plus half a line
            // spacing for the second row.
            p.X = _linePlotChart.Aoi.LeftCorner.X;
            p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);

            Canvas.Childrens.Add(
                GfxFactory.Line(p.X, p.Y, p.X + width, p.Y, y4Stroke));
            p.X += width + FrameDistance;

            Canvas.Childrens.Add(
               GfxFactory.Text(_settings.Step4LegendText,
               p.X, p.Y, fontHeight, _legendTextStyle));
        }

        /// <summary>
        /// Builds the plot with a vertical axis and a horizontal axis, both linear, all limits,
        /// steps and captions from settings. Bin quadrangles are added first, all 7-step then all
        /// 4-step, then the Planck curve. The measured points are added last and go into Points
        /// rather than into the curves.
        /// </summary>
        private LinePlot CreatePlot()
        {
            var coordAxis = new Axis(_settings.MinLimitAbcissa, _settings.MaxLimitAbcissa,
                _settings.StepCountAbcissa, _settings.SubStepCountAbcissa, _settings.TextForAbcissa,
                _settings.DigitsAbcissa, ScaleMode.LinearUnscaled);

            var plot = new LinePlot(new Axis(_settings.MinLimitMajorAxis, _settings.MaxLimitMajorAxis,
                _settings.StepCountMajorAxis, _settings.SubStepCountMajorAxis, _settings.TextForMajorAxis,
                _settings.DigitsMajorAxis, ScaleMode.LinearUnscaled), coordAxis);

            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
           AnsiStandards.C78_2200K_7StepSDCM, "2200 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_2500K_7StepSDCM, "2500 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_2700K_7StepSDCM, "2700 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_3000K_7StepSDCM, "3000 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_3500K_7StepSDCM, "3500 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_4000K_7StepSDCM, "4000 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_4500K_7StepSDCM, "4500 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_5000K_7StepSDCM, "5000 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_5700K_7StepSDCM, "5700 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_6500K_7StepSDCM, "6500 K 7-Step SDCM", _settings.Step7StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_2200K_4StepSDCM, "2200 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_2500K_4StepSDCM, "2500 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_2700K_4StepSDCM, "2700 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_3000K_4StepSDCM, "3000 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_3500K_4StepSDCM, "3500 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_4000K_4StepSDCM, "4000 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_4500K_4StepSDCM, "4500 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_5000K_4StepSDCM, "5000 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_5700K_4StepSDCM, "5700 K 4-Step SDCM", _settings.Step4StrokeColour));
            plot.AddNewCurve(GetCurveForTemperatureSpace(plot,
                AnsiStandards.C78_6500K_4StepSDCM, "6500 K 4-Step SDCM", _settings.Step4StrokeColour));


            // Keeps only black-body samples with x in (0.24, 0.55] and y at least 0.28. It sorts
            // them by x so the polyline runs monotonically left to right.
            var allValues = CieStandards.BlackBody.Where(v =>
            {
                var x = v.X;
                return x > 0.24 && x <= 0.55 && v.Y >= 0.28;
            }).OrderBy(v => v.X);

            var curveValues = new ObservableCollection<LinePlotSample>();

            foreach (var coord in allValues)
            {
                curveValues.Add(new LinePlotSample(coord.X, coord.Y, DialColors.Red));
            }

            // Stroke is twice the coordinate-system line width with a transparent fill, so the
            // locus shows as a line only.
            var style = GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth * 2, DialColors.Red,
                DialColors.Transparent);

            var planckCurve = new Curve(curveValues, plot.MajorAxis, "Plank", style);
            plot.AddNewCurve(planckCurve);


            foreach (var coord in _coordinates)
            {
                plot.Points.Add(new LinePlotSample(coord.X, coord.Y, DialColors.Black, SampleVisualisation.AsStar));
            }

            return plot;
        }

        /// <summary>
        /// The bin array layout expected here is: index 0 is the centre (DrawMidPoints reads it),
        /// indices 1 to 4 are the corners and index 5 gives the fill colour. An array shorter than
        /// six entries throws IndexOutOfRangeException.
        /// </summary>
        private Curve GetCurveForTemperatureSpace(LinePlot plot, CieXYZ[] space, string description, DialColor strokeColour)
        {
            var values = new ObservableCollection<LinePlotSample>();
            values.Add(new LinePlotSample(space[1].X, space[1].Y, strokeColour));
            values.Add(new LinePlotSample(space[2].X, space[2].Y, strokeColour));
            values.Add(new LinePlotSample(space[3].X, space[3].Y, strokeColour));
            values.Add(new LinePlotSample(space[4].X, space[4].Y, strokeColour));
            // Repeating corner 1 closes the quadrangle, so the outline has five samples for four
            // corners.
            values.Add(new LinePlotSample(space[1].X, space[1].Y, strokeColour));

            // The fill is the RGB colour computed from entry 5 by the spectral calculations of the
            // chart data. The stroke uses the colour of the bin type.
            var color = new DialColor((uint)Data.Cie15SpectralCalculations.GetRgbColorFromCie(space[5], true));
            var style = GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth, strokeColour, color);
            return new Curve(values, plot.MajorAxis, description, style, true);
        }

        /// <summary>
        /// Marks the centre, entry 0, of each 7-step bin with a cross and its temperature label.
        /// Labels for 2200 to 2700 K are anchored at their centre and the rest at their bottom
        /// edge.
        /// </summary>
        private void DrawMidPoints()
        {
            var stroke = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.FrameColor);
            DrawMidPoint(AnsiStandards.C78_2200K_7StepSDCM[0], stroke, "2200 K", BoxOrigin.CenterCenter);
            DrawMidPoint(AnsiStandards.C78_2500K_7StepSDCM[0], stroke, "2500 K", BoxOrigin.CenterCenter);
            DrawMidPoint(AnsiStandards.C78_2700K_7StepSDCM[0], stroke, "2700 K", BoxOrigin.CenterCenter);
            DrawMidPoint(AnsiStandards.C78_3000K_7StepSDCM[0], stroke, "3000 K", BoxOrigin.BottomCenter);
            DrawMidPoint(AnsiStandards.C78_3500K_7StepSDCM[0], stroke, "3500 K", BoxOrigin.BottomCenter);
            DrawMidPoint(AnsiStandards.C78_4000K_7StepSDCM[0], stroke, "4000 K", BoxOrigin.BottomCenter);
            DrawMidPoint(AnsiStandards.C78_4500K_7StepSDCM[0], stroke, "4500 K", BoxOrigin.BottomCenter);
            DrawMidPoint(AnsiStandards.C78_5000K_7StepSDCM[0], stroke, "5000 K", BoxOrigin.BottomCenter);
            DrawMidPoint(AnsiStandards.C78_5700K_7StepSDCM[0], stroke, "5700 K", BoxOrigin.BottomCenter);
            DrawMidPoint(AnsiStandards.C78_6500K_7StepSDCM[0], stroke, "6500 K", BoxOrigin.BottomCenter);
        }

        /// <summary>
        /// Maps a chromaticity to canvas pixels by hand, using the plot's axis limits and ranges
        /// together with the chart's AoI.
        /// </summary>
        private void DrawMidPoint(CieXYZ coords, IStrokeStyle strokeStyle, string x, BoxOrigin origin)
        {
            var textStyle = new TextStyle()
            {
                FontSize = _settings.FontSizeSmallInPt,
                FontName = _settings.FontName,
                Background = DialColors.Transparent,
                FontColor = DialColors.Black,
                FontWeight = FontWeight.Bold,
                TextAlignment = TextAlignment.Middle,
                BoxOrigin = origin
            };

            // Pixels per chromaticity unit. For example, with a 600 px wide area and an abscissa
            // range of 0.3, stepX is 2000.
            var stepX = AoI.Extension.Width / _linePlotChart.Plot.Abcissa.Range;
            var stepY = AoI.Extension.Height / _linePlotChart.Plot.MajorAxis.Range;

            // With the example scale and an abscissa minimum of 0.25, x = 0.40 gives 0.15 * 2000 =
            // 300 px plus the AoI origin X.
            var posX = (coords.X - _linePlotChart.Plot.Abcissa.MinLimit) * stepX + AoI.Origin.X;
            // Y is flipped, because chromaticity y grows upward while screen Y grows downward from
            // the top of the plot area.
            var posY = AoI.Extension.Height - (coords.Y - _linePlotChart.Plot.MajorAxis.MinLimit) * stepY;

            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour, so the cross lands on whole pixels.
            posX = Convert.ToInt32(posX);
            posY = Convert.ToInt32(posY);


            // Horizontal and vertical strokes 10 px long, centred on the point, form the cross.
            Canvas.Childrens.Add(
                GfxFactory.Line(posX - 5, posY, posX + 5, posY, strokeStyle));
            Canvas.Childrens.Add(
                GfxFactory.Line(posX, posY - 5, posX, posY + 5, strokeStyle));

            var w = MeasureText(x, _settings.FontName, _settings.FontSizeNormalInPt);

            // The label sits one eighth of the view-box height above the cross; its box origin
            // comes from the caller.
            Canvas.Childrens.Add(GfxFactory.Text(x, posX, posY - Canvas.ViewBoxHeight / 8, w.Width, textStyle));
        }
    }
}
