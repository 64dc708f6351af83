/*
 * Draws a CIE chromaticity chart with the colour-space outline, an optional black-body curve and
 * the measured coordinates as circled points. Create fixes the drawing area from the legend
 * height, then builds a LinePlot in CreatePlot and hands it to a LinePlotChart. Every later
 * drawing step goes through that LinePlotChart, so it must exist before the legend or axes are
 * drawn. When filling is on, a computed colour bitmap is clipped to the colour-space outline and
 * placed behind that outline.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Basics;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Spectral_CIE
{
    public class CieXyzChart : PhotometryChart, ICieXyzChart
    {
        /// <summary>
        /// Measured chromaticity points, drawn as highlights and not as curves.
        /// </summary>
        private readonly IList<CieXYZ> _coordinates;
        private readonly CieChromaticityChartSettings _settings;
        /// <summary>
        /// Null until Create runs; the drawing overrides read it with the null-forgiving operator.
        /// </summary>
        private LinePlotChart? _linePlotChart;

        public CieXyzChart(IPhotometryData data, IList<CieXYZ> coordinates, CieChromaticityChartSettings settings) : base(data, settings)
        {
            _settings = settings;
            _coordinates = coordinates;
        }

        public override bool IsAvailable() { return true; }
        public override void ValidateAndThrow() { }

        /// <summary>
        /// The legend height is needed before the plot exists, because the drawing area is sized
        /// from it. The highlight points are rendered after the curves so they are drawn over them.
        /// </summary>
        public override bool Create()
        {
            base.Create();
            InitializeCanvas();
            GetCoordinateSystem(GetLegendHeight());
            _linePlotChart = new(this, CreatePlot(), _settings);
            DrawLegend();
            DrawCoordinateSystem();
            _linePlotChart.RenderCurves();
            if (_settings.DrawHighlights) { _linePlotChart.RenderPoints(); }
            DrawFrame();

            return true;
        }

        protected override void DrawLegend() { _linePlotChart!.RenderLegend(0); }

        /// <summary>
        /// Four frame distances of padding plus one line of normal-size text, in pixels.
        /// </summary>
        protected override int GetLegendHeight() { return 4 * FrameDistance + Canvas.PtToPx(_settings.FontSizeNormalInPt); }

        /// <summary>
        /// The left margin is the measured width of the standard text, leaving room for axis
        /// labels. The area takes the rest of the width and the canvas height minus the legend.
        /// </summary>
        protected override void GetCoordinateSystem(int legendHeight)
        {
            var measureResult = Chart.MeasureText(StdMeasureText, _settings.FontName, _settings.FontSizeNormalInPt);
            var leftTopCorner = new MutablePoint2D(Convert.ToInt32(measureResult.Width), 0);
            var extension = new MutableSize2D(CanvasWidth - leftTopCorner.X, CanvasHeight - legendHeight);
            AoI = new AoI(extension, leftTopCorner, _settings.FrameWidth, _settings.DrawFrame);
        }

        /// <summary>
        /// The background image is added before the outline polygon so the outline is drawn over
        /// it. The clip path is also registered in the canvas definitions so the image can refer to
        /// it.
        /// </summary>
        protected override void DrawCoordinateSystem()
        {
            _linePlotChart!.RenderCoordinateSystem();
            if (!_settings.FillCurve) { return; }

            var transparentStyle = GfxFactory.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.FrameColor!, StdTransparent);
            var image = GfxFactory.Image(AoI!.LeftCorner.X, AoI.LeftCorner.Y, AoI.Extension.Width, AoI.Extension.Height, CreateBackground(AoI.Extension.Width, AoI.Extension.Height));
            // Looks up the curve by the same text given in CreatePlot; First throws if no curve
            // has that text.
            var plotLine = _linePlotChart.Plot!.Curves.First(c => c.Text.Equals("CIE Farbraum"));
            var points = _linePlotChart.GetPointsForCurve(plotLine).ToArray();
            var polygon = GfxFactory.Polygon(points, transparentStyle);
            var mask = GfxFactory.ClipPath("mask", GfxFactory.Polygon(points));
            image.ClipPath = mask;
            Canvas.Childrens.Add(image);
            Canvas.Childrens.Add(polygon);
            Canvas.Definitions.Add(mask);
        }

        /// <summary>
        /// The colour-space curve gets a transparent stroke and fill. It only shows when
        /// DrawCoordinateSystem draws its outline, but it still supplies the points for the fill
        /// mask.
        /// </summary>
        private LinePlot CreatePlot()
        {
            var plotLineSamples = new ObservableCollection<LinePlotSample>();

            foreach (var coordinate in CieStandards.ColorSpace1932) { plotLineSamples.Add(new LinePlotSample(coordinate.X, coordinate.Y, LandenoColors.Transparent)); }

            var abscissa = new Axis(_settings.MinLimitAbcissa, _settings.MaxLimitAbcissa, _settings.StepCountAbcissa, _settings.SubStepCountAbcissa, _settings.TextForAbcissa, _settings.DigitsAbcissa);
            var plot = new LinePlot(new Axis(_settings.MinLimitMajorAxis, _settings.MaxLimitMajorAxis, _settings.StepCountMajorAxis, _settings.SubStepCountMajorAxis, _settings.TextForMajorAxis, _settings.DigitsMajorAxis), abscissa);
            var targetPenStyle = GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth, LandenoColors.Transparent, LandenoColors.Transparent);
            var curve = new Curve(plotLineSamples, plot.MajorAxis!, "CIE Farbraum", targetPenStyle, true);
            plot.AddNewCurve(curve);

            if (_settings.DrawBlackBody)
            {
                var planckLineSamples = new ObservableCollection<LinePlotSample>();
                foreach (var planckianLociCoordinates in CieStandards.BlackBody) { planckLineSamples.Add(new LinePlotSample(planckianLociCoordinates.X, planckianLociCoordinates.Y, _settings.BlackBodyPenColor!)); }
                var planckLinePenStyle = GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth * 2.0d, _settings.BlackBodyPenColor!, LandenoColors.Transparent);
                plot.AddNewCurve(new Curve(planckLineSamples, plot.MajorAxis!, "Plank", planckLinePenStyle, false));
            }

            // Measured coordinates go into Points, not Curves, so they are drawn only through
            // RenderPoints.
            foreach (var coordinate in _coordinates) { plot.Points.Add(new LinePlotSample(coordinate.X, coordinate.Y, LandenoColors.Black, SampleVisualisation.Encircled)); }

            return plot;
        }

        /// <summary>
        /// Column x maps to chromaticity x = x·0.8/width, and row y to y·0.9/height. With width
        /// 400, stepX is 0.002, so x runs from 0 to 0.798.
        /// </summary>
        private byte[] CreateBackground(Int32 width, Int32 height)
        {
            var calculator = Data.Cie15SpectralCalculations!;
            var pixel = new LandenoColor[width * height];
            var stepX = 0.8d / width;
            var stepY = 0.9d / height;

            // The loop starts at 1 and writes to row height − y. So y = 1 goes to the bottom row,
            // and y = height (value 0.9) goes to row 0 at the top, which flips the image to match
            // the chart's upward axis.
            for (var y = 1; y <= height; y++)
            {
                var yAxis = y * stepY;
                for (var x = 0; x < width; x++)
                {
                    var xAxis = x * stepX;
                    pixel[(height - y) * width + x] = (LandenoColor)(uint)calculator.GetRgbColorFromCie(xAxis, yAxis, true)!;
                }
            }

            // Rebuilds each colour from its red, green, blue and alpha channels before the pixels
            // are encoded into the bitmap byte array.
            var skPixel = pixel.Select(skColor => new LandenoColor(skColor.Red, skColor.Green, skColor.Blue, skColor.Alpha)).ToArray();
            return BitmapFactory.GetBitmapFromPixelAsByteArray(width, height, skPixel);
        }
    }
}
