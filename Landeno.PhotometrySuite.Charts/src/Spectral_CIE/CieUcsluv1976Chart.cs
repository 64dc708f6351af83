/*
 * Renders the same diagram in CIE 1976 u'v' coordinates by overriding only CreatePlot and
 * CreateBackround; Create, the legend, the axes and the clipped background fill are inherited from
 * CieUcs1960Chart. The plot uses the 1976 spectral locus and a major axis up to 0.6, and the
 * background converts each u'v' pixel back to 1960 uv before reusing GetXyFromUv1960.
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
    public class CieUcsluv1976Chart : CieUcs1960Chart, ICieUcsLuv1967Chart
    {
        #region construction
        public CieUcsluv1976Chart(IPhotometryData data, IList<CieUvUcs> coordinates, CieChromaticityChartSettings settings)
            : base(data, coordinates, settings)
        { }
        #endregion

        #region methods
        protected override LinePlot CreatePlot()
        {
            ObservableCollection<LinePlotSample> pointsSpectralLocus = [];
            foreach (var cieXyz in CieStandards.ColorSpace1976)
                pointsSpectralLocus.Add(new LinePlotSample(cieXyz.X, cieXyz.Y, DialColors.Transparent, SampleVisualisation.Plankscher));
            
            var axisX = new Axis(0, 0.7, 7, 7, UcsSettings.TextForAbcissa, 1);
            // The major axis spans 0 to 0.6 here and must agree with stepHeight in
            // CreateBackround.
            var linePlot = new LinePlot(new Axis(0, 0.6, 6, 8, UcsSettings.TextForMajorAxis, 2), axisX);
            var strokeFillStyle = GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth, DialColors.Transparent, DialColors.Transparent);
            // The title must stay "CIE UCS" because the inherited DrawCoordinateSystem finds the
            // fill outline by it.
            var curveSpectralLocus = new Curve(pointsSpectralLocus, linePlot.MajorAxis, "CIE UCS", strokeFillStyle, true);
            linePlot.AddNewCurve(curveSpectralLocus);
            
            if (UcsSettings.DrawBlackBody)
            {
                var blackBody = new ObservableCollection<LinePlotSample>();
                foreach (var blackBodyColor in CieStandards.BlackBody)
                {
                    var uv1960 = Data.Cie15SpectralCalculations.GetCie1960UcsCoordinates(blackBodyColor);
                    // Black-body points are converted to 1960 uv and then to 1976 u'v', so they
                    // sit in the same coordinates as the locus.
                    var uv1976 = Data.Cie15SpectralCalculations.GetCie1976UcsLuvCoordinates(uv1960);
                    
                    blackBody.Add(new LinePlotSample(uv1976.U, uv1976.V, UcsSettings.BlackBodyPenColor, SampleVisualisation.Plankscher));
                }
                strokeFillStyle = GfxFactory.StrokeAndFillStyle(Settings.CoordSysWidth * 2, UcsSettings.BlackBodyPenColor, DialColors.Transparent);
                linePlot.AddNewCurve(new Curve(blackBody, linePlot.MajorAxis, "Plankscher Strahler", strokeFillStyle, false));
            }
            
            // Supplied coordinates are plotted unconverted, so they line up with the loci only if
            // they are already u'v' values.
            foreach (var uv in Coordinates)
                linePlot.Points.Add(new LinePlotSample(uv.U, uv.V, DialColors.Black, SampleVisualisation.Diamond));
            
            return linePlot;
        }
        
        protected override byte[] CreateBackround(int width, int height)
        {
            var cie15Calculations = Data.Cie15SpectralCalculations;
            var pixel = new DialColor[width * height];
            
            // scale to u'v' coordinates
            double stepWidth = (double) 0.7 / width;
            // Dividing 0.6 by height maps the image rows onto the major axis range, while width
            // still spans 0 to 0.7.
            double stepHeight = (double) 0.6 / height;
            
            for (int rowIndex = 1; rowIndex <= height; rowIndex++)
            {
                // invert steps to show u'v' coordinates the right way...
                double v1976 = rowIndex * stepHeight;
                
                for (int colIndex = 0; colIndex < width; colIndex++)
                {
                    double u1976 = colIndex * stepWidth;
                    // USC uv = 1960 and luv = 1976... odd but it is so...
                    var xyz = GetXyFromUv1960(u1976, v1976/1.5);
                    
                    // Row height − rowIndex puts rowIndex 1 in the bottom image row, so v' grows
                    // upwards as it does on the axis.
                    pixel[(height - rowIndex) * width + colIndex] = (DialColor)(uint)cie15Calculations.GetRgbColorFromCie(xyz, true);
                }
            }

            return  BitmapFactory.GetBitmapFromPixelAsByteArray(width, height, pixel.Select(skColor => new DialColor(skColor.Red, skColor.Green, skColor.Blue, skColor.Alpha)).ToArray());
        }
        #endregion
    }
}
