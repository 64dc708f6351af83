/*
 * Renders the emission spectrum of the first equipment entry as a line plot normalised to a peak
 * of 1. The plot can be filled with a colour gradient. Create fixes the order of the steps: plot
 * area, LinePlotChart construction, legend, grid, curves, optional fill, frame. Legend and grid
 * rendering go through _linePlotChart, so they only work after Create has built it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using Charts = Landeno.PhotometrySuite.Charts.Public;

namespace Landeno.PhotometrySuite.Charts.Spectral_CIE
{
    internal class SpectrumChart : PhotometryChart, ISpectrumChart
    {
        /// <summary>
        /// Built once for all instances by wrapping every CIE RGB colour. FillSpectrum reads it to
        /// build its gradient.
        /// </summary>
        private static readonly List<LandenoColorWrapper> RgbColours;

        static SpectrumChart()
        {
            RgbColours = new List<LandenoColorWrapper>();
            foreach (var rgbColour in CieStandards.RgbColours)
            {
                RgbColours.Add(new LandenoColorWrapper(rgbColour));
            }
        }

        private readonly ISpectrumChartSettings _settings;
        private Basics.LinePlotChart _linePlotChart;

        public SpectrumChart(IPhotometryData data, ISpectrumChartSettings settings) : base(data, settings)
        {
            _settings = settings;
        }

        #region Public interface

        /// <summary>
        /// The spectrum chart reports itself as available for any data.
        /// </summary>
        public override bool IsAvailable()
        {
            return true;
        }

        public override void ValidateAndThrow()
        {
        }

        public override IBitmapWrapper Create(GfxFormat gfxFormat)
        {
            #region Base process

            base.Create(gfxFormat);

            #endregion

            InitializeCanvas();
            GetCoordinateSystem(GetLegendHeight());
            // Built after GetCoordinateSystem, because DrawLegend and DrawCoordinateSystem below
            // dereference this field.
            _linePlotChart = new Basics.LinePlotChart(this, CreatePlot(), _settings);
            DrawLegend();
            DrawCoordinateSystem();
            _linePlotChart.RenderCurves();

            // The fill polygons are added after the curves have been rendered.
            if (_settings.FillCurve)
            {
                FillSpectrum();
            }

            DrawFrame();

            return new BitmapWrapper(Canvas.Transform());
        }

        #endregion

        protected override void DrawLegend()
        {
            _linePlotChart.RenderLegend(0);
        }

        /// <summary>
        /// Legend band: four frame gaps plus one line of normal-size text.
        /// </summary>
        protected override int GetLegendHeight()
        {
            return 4*FrameDistance + Canvas.PtToPx(_settings.FontSizeNormalInPt);
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            // The plot area is shifted right by the width of the standard measure text, which
            // leaves room for the labels of the major axis.
            SkiaSharp.SKSize measure = Chart.MeasureText(StdMeasureText, _settings.FontName, _settings.FontSizeNormalInPt, FontType.Arial, FontWeight.Normal);
            var offset = new Point2D(Convert.ToInt32(measure.Width), 0);

            Size2D extension = new Size2D(CanvasWidth - offset.X, CanvasHeight - legendHeight);
            AoI = new AoI(extension, offset, _settings.FrameWidth, _settings.DrawFrame);
        }

        protected override void DrawCoordinateSystem()
        {
            _linePlotChart.RenderCoordinateSystem();
        }

        private void FillSpectrum()
        {
            var gradients = new Collection<Tuple<LandenoColorWrapper, int>>();
            // 100 gradient stops at positions 0 to 99 take every fourth RGB colour (indices 0 to
            // 396), so the colour table needs at least 397 entries.
            for (int i = 0; i < 100; i++)
            {
                gradients.Add(new Tuple<LandenoColorWrapper, int>(RgbColours[i*4], i));
            }
            ILinearGradient gradient = Gfx.LinearGradient("Spectrum", gradients);

            Canvas.Definitions.Add(gradient);
            IStrokeAndFillStyle style = Gfx.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.FrameColor, gradient);

            foreach (var curve in _linePlotChart.Plot.Curves)
            {
                Canvas.Childrens.Add(Gfx.Polygon(_linePlotChart.GetPointsForCurve(curve), style, null));
            }
        }

        private Basics.LinePlot CreatePlot()
        {
            #region Emissions

            ObservableCollection<Basics.LinePlotSample> xSamples = new ObservableCollection<Basics.LinePlotSample>();
            var spectrum = Data.ReadModel.Equipments[0].Spectrum;

            // Reciprocal of the peak emission, used to scale the strongest value to 1. Example:
            // emissions 2, 4, 1 become 0.5, 1, 0.25.
            double maxY = 1.0/spectrum.EmissionValues.Max();
            for (int i = 0; i < spectrum.Wavelengths.Length; i++)
            {
                xSamples.Add(new Basics.LinePlotSample(spectrum.Wavelengths[i], spectrum.EmissionValues[i] * maxY, _settings.FrameFillColor, SampleVisualisation.None));
            }

            Basics.Axis abcissa = new Basics.Axis(_settings.MinLimitAbcissa, _settings.MaxLimitAbcissa, _settings.StepCountAbcissa, _settings.TextForAbcissa, _settings.DigitsAbcissa, Basics.ScaleMode.Automatic);
            Basics.Axis major = new Basics.Axis(_settings.MinLimitMajorAxis, _settings.MaxLimitMajorAxis, _settings.StepCountMajorAxis, _settings.TextForMajorAxis, _settings.DigitsMajorAxis, Basics.ScaleMode.Automatic);
            Basics.LinePlot plot = new Basics.LinePlot(major, abcissa);

            IStrokeAndFillStyle style = Gfx.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.FrameFillColor, LandenoColors.Transparent);
            Basics.Curve curve = new Basics.Curve(xSamples, plot.MajorAxis, "Emissionen", style, true);
            // For a polygon curve, two zero points at 780 and then 380 on the wavelength axis
            // close the outline along the baseline, so FillSpectrum fills the area under the
            // curve.
            if (curve.IsPolygon)
            {
                curve.Samples.Add(new Basics.LinePlotSample(780, 0, _settings.FrameFillColor, SampleVisualisation.None));
                curve.Samples.Add(new Basics.LinePlotSample(380, 0, _settings.FrameFillColor, SampleVisualisation.None));
            }

            plot.AddNewCurve(curve);

            #endregion

            return plot;
        }
    }
}
