/*
 * Draws a normalised emission spectrum of the first equipment as a line or closed curve, with an
 * optional rainbow gradient fill. Create sizes the drawing area from the legend height, builds the
 * plot in CreatePlot, and then renders through a LinePlotChart. FillSpectrum runs only after the
 * curves exist, because it redraws each of them as a polygon filled with the gradient.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Basics;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Spectral_CIE
{
    public class SpectrumChart : PhotometryChart, ISpectrumChart
    {
        /// <summary>
        /// Filled once by the static constructor from CieStandards.RgbColours and shared by all
        /// instances.
        /// </summary>
        private static readonly List<LandenoColor> RgbColours;

        private readonly SpectrumChartSettings _settings;
        private LinePlotChart? _linePlotChart;

        static SpectrumChart()
        {
            RgbColours = [];
            foreach (var value in CieStandards.RgbColours) { RgbColours.Add(new LandenoColor(value)); }
        }

        public SpectrumChart(IPhotometryData data, SpectrumChartSettings settings) : base(data, settings) { _settings = settings; }

        public override bool IsAvailable() { return true; }
        public override void ValidateAndThrow() { }

        /// <summary>
        /// The gradient fill comes after RenderCurves so the filled polygons are drawn over the
        /// plain curves.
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
            if (_settings.FillCurve) { FillSpectrum(); }
            DrawFrame();

            return true;
        }

        protected override void DrawLegend() { _linePlotChart!.RenderLegend(0); }

        protected override int GetLegendHeight() { return 4 * FrameDistance + Canvas.PtToPx(_settings.FontSizeNormalInPt); }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            var measureResult = Chart.MeasureText(StdMeasureText, _settings.FontName, _settings.FontSizeNormalInPt);
            var leftTopCorner = new MutablePoint2D(Convert.ToInt32(measureResult.Width), 0);
            var extension = new MutableSize2D(CanvasWidth - leftTopCorner.X, CanvasHeight - legendHeight);
            AoI = new AoI(extension, leftTopCorner, _settings.FrameWidth, _settings.DrawFrame!);
        }

        protected override void DrawCoordinateSystem() { _linePlotChart!.RenderCoordinateSystem(); }

        /// <summary>
        /// Takes every fourth colour, at indices 0 to 396, as 100 gradient stops at offsets 0 to
        /// 99. The table must hold at least 397 entries.
        /// </summary>
        private void FillSpectrum()
        {
            // Add new linear gradient 380 - 780 nm
            var colors = new Collection<Tuple<LandenoColor, Int32>>();
            for (var i = 0; i < 100; i++) { colors.Add(new Tuple<LandenoColor, Int32>(RgbColours[i * 4], i)); }

            var linearGradient = GfxFactory.LinearGradient("Spectrum", colors);
            Canvas.Definitions.Add(linearGradient);

            // Recreate every curve / polygon and fill with linear gradient.
            var penStyle = GfxFactory.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.FrameColor!, linearGradient);

            // Every curve in the plot is redrawn, so any extra curve would also get the gradient.
            foreach (var curve in _linePlotChart!.Plot!.Curves) { Canvas.Childrens.Add(GfxFactory.Polygon(_linePlotChart.GetPointsForCurve(curve), penStyle)); }
        }

        private LinePlot CreatePlot()
        {
            var plotLineSamples = new ObservableCollection<LinePlotSample>();
            // Reads only the first equipment's spectrum and scales by the reciprocal of its peak.
            // For example, a peak of 250 gives a factor of 0.004, so an emission of 125 plots as
            // 0.5.
            var emission = Data.ReadModel!.Equipments[0].Spectrum;
            var maxValue = 1.0d / emission.EmissionValues.Max();

            // Create the coordinates of the curve. Linear scale 100% = 1.0d
            for (var i = 0; i < emission.Wavelengths.Length; i++) { plotLineSamples.Add(new LinePlotSample(emission.Wavelengths[i], emission.EmissionValues[i] * maxValue, _settings.FrameFillColor!)); }

            // Set the properties of the curve here.
            var abscissa = new Axis(_settings.MinLimitAbcissa, _settings.MaxLimitAbcissa, _settings.StepCountAbcissa, _settings.TextForAbcissa, _settings.DigitsAbcissa);
            // Unlike the chromaticity chart, these axes are built without sub-step counts.
            var plot = new LinePlot(new Axis(_settings.MinLimitMajorAxis, _settings.MaxLimitMajorAxis, _settings.StepCountMajorAxis, _settings.TextForMajorAxis, _settings.DigitsMajorAxis), abscissa);
            var targetPenStyle = GfxFactory.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.FrameFillColor!, LandenoColors.Transparent);
            var curve = new Curve(plotLineSamples, plot.MajorAxis!, "Emissionen", targetPenStyle, true);

            if (curve.IsPolygon)
            {
                // A polygon is a closed shape.
                curve.Samples.Add(new LinePlotSample(780, 0, _settings.FrameFillColor!));
                // Added after the 780 corner so the outline runs along the baseline back toward
                // the start of the curve.
                curve.Samples.Add(new LinePlotSample(380, 0, _settings.FrameFillColor!));
            }

            plot.AddNewCurve(curve);

            return plot;
        }
    }
}
