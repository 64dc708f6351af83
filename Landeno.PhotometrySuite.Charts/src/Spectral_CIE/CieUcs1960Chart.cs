/*
 * Renders a CIE 1960 UCS chromaticity diagram through a LinePlotChart built in Create: the
 * spectral locus as a curve, optionally the black-body locus, and each supplied uv coordinate as a
 * black diamond. Create must keep its order, because GetCoordinateSystem sets AoI and the
 * LinePlotChart must exist before DrawLegend and DrawCoordinateSystem dereference it. When
 * FillCurve is set, a computed colour bitmap covering AoI is clipped to the spectral-locus
 * polygon. CreatePlot and CreateBackround are virtual, so a subclass can swap in another colour
 * space.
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
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.Spectral_CIE
{
    public class CieUcs1960Chart : PhotometryChart, ICieUcs1960Chart
    {
        #region fields
        /// <summary>
        /// Stays null until Create assigns it; DrawLegend and DrawCoordinateSystem dereference it,
        /// so they only work after that assignment.
        /// </summary>
        private LinePlotChart _linePlotChart = null!;
        #endregion
        
        #region construction
        public CieUcs1960Chart(IPhotometryData data, IList<CieUvUcs> coordinates, CieChromaticityChartSettings settings)
            : base(data, settings)
        {
            UcsSettings = settings;
            Coordinates = coordinates;
        }
        #endregion
        
        #region properties
        protected IList<CieUvUcs> Coordinates { get; }
        protected CieChromaticityChartSettings UcsSettings { get; }
        #endregion

        #region method overrides
        public override bool IsAvailable() => true;
        public override void ValidateAndThrow() { }
        public override bool Create()
        {
            base.Create();
            
            InitializeCanvas();
            GetCoordinateSystem(GetLegendHeight());
            
            _linePlotChart = new LinePlotChart(this, CreatePlot(), UcsSettings);
            
            DrawLegend();
            DrawCoordinateSystem();
            _linePlotChart.RenderCurves();
            
            if (UcsSettings.DrawHighlights)
                _linePlotChart.RenderPoints();
            
            DrawFrame();
            
            return true;
        }
        
        protected override void DrawLegend()
        {
            _linePlotChart.RenderLegend(0);
        }
        /// <summary>
        /// Reserves four frame distances plus the normal font size converted from points to pixels.
        /// </summary>
        protected override int GetLegendHeight()
        {
            return 4 * FrameDistance + Canvas.PtToPx(UcsSettings.FontSizeNormalInPt);
        }
        /// <summary>
        /// The width of StdMeasureText is reserved at the left for axis digits, so the plot area is
        /// the canvas minus that width and minus the legend height; digitsSize has no vertical
        /// offset.
        /// </summary>
        protected override void GetCoordinateSystem(int legendHeight)
        {
            var mt = Chart.MeasureText(StdMeasureText, UcsSettings.FontName, UcsSettings.FontSizeNormalInPt);
            var digitsSize = new MutablePoint2D(Convert.ToInt32(mt.Width), 0);
            
            var coordSysSizePx = new MutableSize2D(CanvasWidth - digitsSize.X, CanvasHeight - legendHeight);
            
            AoI = new AoI(coordSysSizePx, digitsSize, UcsSettings.FrameWidth, UcsSettings.DrawFrame);
        }
        protected override void DrawCoordinateSystem()
        {
            _linePlotChart.RenderCoordinateSystem();
            
            if (!UcsSettings.FillCurve)
                return;
            
            var strokeAndFillStyle = GfxFactory.StrokeAndFillStyle(UcsSettings.CoordSysWidth, UcsSettings.FrameColor, StdTransparent);
            
            var image = GfxFactory.Image(AoI.LeftCorner.X, AoI.LeftCorner.Y,
                AoI.Extension.Width, AoI.Extension.Height, 
                CreateBackround(AoI.Extension.Width, AoI.Extension.Height));
            
            // First throws if no curve is titled "CIE UCS", so this text must stay equal to the
            // title given in CreatePlot.
            var curve = _linePlotChart.Plot.Curves.First(c => c.Text.Equals("CIE UCS"));
            var points = _linePlotChart.GetPointsForCurve(curve).ToArray();
            var polygon = GfxFactory.Polygon(points, strokeAndFillStyle);
            // The locus polygon is both stroked and used as the clip path, so the rectangular
            // background shows only inside the locus.
            var mask = GfxFactory.ClipPath("mask", GfxFactory.Polygon(points));
            image.ClipPath = mask;
            
            Canvas.Childrens.Add(image);
            Canvas.Childrens.Add(polygon);
            Canvas.Definitions.Add(mask);
        }
        #endregion

        #region methods
        /// <summary>
        /// Inverts the 1960 uv transform: x = 3u/(2u − 8v + 4), y = 2v/(2u − 8v + 4). For u = 0.2
        /// and v = 0.3 the denominator is 2.0, giving x = 0.3 and y = 0.3. With u ≥ 0 and v ≤ 0.4
        /// the denominator stays at least 0.8, so it never reaches zero over the chart's range.
        /// </summary>
        protected CieXYZ GetXyFromUv1960(double u1960, double v1960)
        {
            double y = 2 * v1960 / (2 * u1960 - 8 * v1960 + 4);
            double x = 3 * u1960 / (2 * u1960 - 8 * v1960 + 4);

            return new CieXYZ(x, y, 1);
        }
        protected virtual LinePlot CreatePlot()
        {
            // The X and Y of each ColorSpace1960 entry are plotted directly as u and v.
            ObservableCollection<LinePlotSample> pointsSpectralLocus = [];
            foreach (var cieXyz in CieStandards.ColorSpace1960)
                pointsSpectralLocus.Add(new LinePlotSample(cieXyz.X, cieXyz.Y, DialColors.Transparent, SampleVisualisation.Plankscher));
            
            // The ranges 0 to 0.7 and 0 to 0.4 must match the scale used in CreateBackround, or
            // the background colours would not line up with the plotted locus.
            var axisX = new Axis(0, 0.7, 7, 5, UcsSettings.TextForAbcissa, 1);
            var linePlot = new LinePlot(new Axis(0, 0.4, 8, 5, UcsSettings.TextForMajorAxis, 2), axisX);
            var strokeFillStyle = GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth, DialColors.Transparent, DialColors.Transparent);
            var curveSpectralLocus = new Curve(pointsSpectralLocus, linePlot.MajorAxis, "CIE UCS", strokeFillStyle, true);
            linePlot.AddNewCurve(curveSpectralLocus);
            
            if (UcsSettings.DrawBlackBody)
            {
                var blackBody = new ObservableCollection<LinePlotSample>();
                foreach (var blackBodyColor in CieStandards.BlackBody)
                {
                    // Converted to 1960 uv so the curve shares the locus's coordinates; it is
                    // drawn at double line width below.
                    var uv1960 = Data.Cie15SpectralCalculations.GetCie1960UcsCoordinates(blackBodyColor);
                    blackBody.Add(new LinePlotSample(uv1960.U, uv1960.V, UcsSettings.BlackBodyPenColor, SampleVisualisation.Plankscher));
                }
                
                strokeFillStyle = GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth * 2, UcsSettings.BlackBodyPenColor, DialColors.Transparent);
                
                linePlot.AddNewCurve(new Curve(blackBody, linePlot.MajorAxis, "Plankscher Strahler", strokeFillStyle, false));
            }
            
            // Supplied coordinates go into Points rather than a curve and are plotted as given,
            // without conversion.
            foreach (var uv in Coordinates)
                linePlot.Points.Add(new LinePlotSample(uv.U, uv.V, DialColors.Black, SampleVisualisation.Diamond));

            return linePlot;
        }
        protected virtual byte[] CreateBackround(int width, int height)
        {
            var cie15Calculations = Data.Cie15SpectralCalculations;
            var pixel = new DialColor[width * height];

            double stepWidth = (double) 0.7 / width;
            double stepHeight = (double) 0.4 / height;
                
            // rowIndex starts at 1 and the pixel row is height − rowIndex, so the top image row
            // gets v = 0.4 and the bottom row one step above zero; with height 400 each step is
            // 0.001. Columns run from u = 0 to one step below 0.7.
            for (int rowIndex = 1; rowIndex <= height; rowIndex++)
            {
                // invert steps to show u'v' coordinates the right way...
                double v1960 = rowIndex * stepHeight;
                    
                for (int colIndex = 0; colIndex < width; colIndex++)
                {
                    double u1960 = colIndex * stepWidth;
                    var xyz = GetXyFromUv1960(u1960,v1960);
                    
                    pixel[(height - rowIndex) * width + colIndex] = (DialColor)(uint) cie15Calculations.GetRgbColorFromCie(xyz, true);
                }
            }

            return BitmapFactory.GetBitmapFromPixelAsByteArray(width, height, pixel.Select(skColor => new DialColor(skColor.Red, skColor.Green, skColor.Blue, skColor.Alpha)).ToArray());
        }
        #endregion
    }
}
