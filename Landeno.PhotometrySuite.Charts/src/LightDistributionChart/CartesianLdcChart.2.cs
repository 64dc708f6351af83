/*
 * Draws a light distribution curve on a Cartesian grid. The grid's x axis runs from the maximum
 * angle down to zero at the centre and back up to the maximum, and its y axis shows intensity.
 * GetCoordinateSystem must run before the other drawing steps. It sets the plot area (AoI), the
 * maximum angle, StepCount and the rescaled MaxIntensity, and DrawCoordinateSystem, DrawAngles,
 * DrawIntensities and GetPointsForPlane all read these values. DrawCoordinateSystem sets StepSize,
 * which DrawIntensities reuses when placing its labels. Each plane in PlanesToDraw becomes one
 * filled polygon whose right half comes from the plane itself and whose left half comes from the
 * opposite plane, 180 degrees away.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Gfx.Interface;
using Charts = Landeno.PhotometrySuite.Charts.Public;

namespace Landeno.PhotometrySuite.Charts.LightDistributionChart
{
    internal class CartesianLdcChart : LdcChart, ICartesianLdcChart
    {
        /// <summary>
        /// Number of equal vertical grid columns. DrawAngles labels the SegmentCount + 1 column
        /// edges.
        /// </summary>
        private const int SegmentCount = 8;

        private readonly ICartesianLdcSettings _settings;
        /// <summary>
        /// Angle shown at both outer edges of the chart. It starts at 180 degrees and
        /// GetCoordinateSystem may change it. DrawAngles and GetPointsForPlane both scale their x
        /// positions by it.
        /// </summary>
        private double _maxAngle;

        public CartesianLdcChart(IPhotometryData data, ICartesianLdcSettings settings) : base(data, settings)
        {
            _settings = settings;
            _maxAngle = Std.C180Degree;
        }

        #region Public interface

        /// <summary>
        /// The chart is available when the summed integrated flux is neither zero nor NaN.
        /// Double.Equals treats NaN as equal to NaN, so the NaN test matches. When the flux fails
        /// this test, an info message is sent, and the method still returns true if the settings
        /// ask for an empty chart.
        /// </summary>
        public override bool IsAvailable()
        {
            double totalLuminaireFlux = Data.Calculations.IntegratedFluxes.Sum;
            bool ret = !totalLuminaireFlux.Equals(0.0) && !totalLuminaireFlux.Equals(Double.NaN);

            if (!ret)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Info, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }

            return ret || _settings.DoCreateEmptyChartWhenLuminaireFluxIsZero;
        }

        /// <summary>
        /// Uses the same flux test as IsAvailable but throws instead. The zero-flux exception is
        /// wrapped as the inner exception of a chart rendering exception.
        /// </summary>
        public override void ValidateAndThrow()
        {
            double totalLuminaireFlux = Data.Calculations.IntegratedFluxes.Sum;
            if (!totalLuminaireFlux.Equals(0.0) && !totalLuminaireFlux.Equals(Double.NaN))
            {
                return;
            }

            Exception exception = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            throw new CartesianLdcChartRenderingException(String.Empty, ExceptionAndMessageStrings.CartesianLdcChartRenderIssueString, exception);
        }

        #endregion

        /// <summary>
        /// Each plane to draw gets its own stroke-and-fill style. Only dashed planes receive a dash
        /// array.
        /// </summary>
        protected override void DrawCurves()
        {
            foreach (PathSettings pathSettings in PlanesToDraw)
            {
                IStrokeAndFillStyle style = Gfx.StrokeAndFillStyle(pathSettings.Width, pathSettings.PathColor, pathSettings.FillColor);

                if (pathSettings.LineType == LineType.Dashed)
                {
                    style.DashArray = Gfx.DashArray(pathSettings.DashStyle.Solid, pathSettings.DashStyle.Gap);
                }

                Point2D[] allPoints = GetPointsForPlane(pathSettings.Angle);
                Canvas.Childrens.Add(Gfx.Polygon(allPoints, style, null));
            }
        }

        /// <summary>
        /// Adds up the vertical space below the plot: the angle labels, or just a gap when they are
        /// hidden, then one large line for efficiency or unit, then one normal-size line per plane.
        /// Example: with only the planes legend shown and 3 planes, the height is FrameDistance +
        /// (3 × line height + FrameDistance) + FrameDistance.
        /// </summary>
        protected override int GetLegendHeight()
        {
            if (!_settings.ShowLegend)
            {
                return 0;
            }

            // Half line spacing + Measure angles + Space
            int yStart = 0;
            if (_settings.ShowAngles)
            {
                yStart = HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeSmallInPt) + FrameDistance;
            }
            else
            {
                yStart += FrameDistance;
            }

            // Measure efficiency text block + Space
            if (_settings.ShowEfficiency || _settings.ShowValueUnit)
            {
                yStart += Canvas.PtToPx(_settings.FontSizeHugeInPt) + FrameDistance;
            }

            // Measure key for each curve in a vertical line
            if (_settings.ShowPlanesLegend)
            {
                yStart += PlanesToDraw.Count*Canvas.PtToPx(_settings.FontSizeNormalInPt) + FrameDistance;
            }

            return yStart + FrameDistance;
        }

        protected override void DrawCoordinateSystem()
        {
            IStrokeStyle style = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
            style.DashArray = Gfx.DashArray();

            StepSize = AoI.Extension.Height / StepCount;
            for (int i = 1; i < StepCount; i++)
            {
                int yLineOffset = Convert.ToInt32(i * StepSize);
                Canvas.Childrens.Add(Gfx.Line(0, yLineOffset, AoI.Extension.Width, yLineOffset, style, null));
            }

            // Integer division, so any remainder of the width is left at the right edge. For
            // example, a width of 805 gives columns 100 pixels wide.
            int xLineDistance = AoI.Extension.Width / SegmentCount;
            for (int i = 1; i < SegmentCount; i++)
            {
                int xLineOffset = Convert.ToInt32(i * xLineDistance);
                Canvas.Childrens.Add(Gfx.Line(xLineOffset, 0, xLineOffset, AoI.Extension.Height, style, null));
            }
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            AoI = new AoI(new Size2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);

            // In automatic mode a rotationally symmetric distribution is shown up to 90 degrees,
            // and any other type keeps 180. A manual step size always takes the configured maximum
            // angle.
            if (_settings.CartesianStepSize == CartesianStepSize.Automatic)
            {
                if (Data.Calculations.IntegratedFluxes.LdcType == LdcType.Rotationssymmetrisch)
                {
                    _maxAngle = 90;
                }
            }
            else
            {
                _maxAngle = _settings.MaximumAngle;
            }

            // ScaleSystem returns the number of grid steps and can update the maximum through ref.
            // MaxIntensity is then overwritten with this value, which already includes
            // IntensityFactor, and GetPointsForPlane divides factor-scaled intensities by it.
            double localMaxIntensity = MaxIntensity*IntensityFactor;

            #region Calculate second number of step for displaying intensity

            // A nonzero OtherIMaxForScale replaces the measured maximum as the scale basis, using
            // its absolute value.
            if (!_settings.OtherIMaxForScale.IsZero())
            {
                StepCount = ScaleSystem(Math.Abs(_settings.OtherIMaxForScale), ref localMaxIntensity);
            }
            else
            {
                StepCount = ScaleSystem(localMaxIntensity, ref localMaxIntensity);
            }

            #endregion

            MaxIntensity = localMaxIntensity;
        }
        protected override void DrawAngles(Point2D p, LdcType ldcType)
        {
            TextStyle leftStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeSmallInPt,
                Background = StdTransparent,
                FontColor = StdFontColor,
                FontWeight = FontWeight.Normal,
                BoxOrigin = BoxOrigin.BottomLeft,
                TextAlignment = TextAlignment.Left,
            };

            TextStyle topStyle = new TextStyle(leftStyle)
            {
                BoxOrigin = BoxOrigin.BottomCenter,
                TextAlignment = TextAlignment.Center,
            };

            TextStyle rightStyle = new TextStyle(leftStyle)
            {
                BoxOrigin = BoxOrigin.BottomRight,
                TextAlignment = TextAlignment.Right,
            };

            p.X = 0;
            p.Y = AoI.Extension.Height + FrameDistance;

            // Half the segments cover zero to the maximum angle. Example: a maximum of 90 gives
            // steps of 22.5, so the labels read 90, 67.5, 45, 22.5, 0, 22.5, 45, 67.5, 90 from
            // left to right.
            double angleStep = _maxAngle/(SegmentCount/2);
            int xSegmentPiece = AoI.Extension.Width/SegmentCount;
            for (int segment = 0; segment <= SegmentCount; segment++)
            {
                p.X = segment*xSegmentPiece;
                // The literal 4 equals SegmentCount / 2. Segments left of the centre count down
                // from the maximum angle, and those right of it count up from zero.
                double angle = segment < 4 ? _maxAngle - angleStep*segment : ((segment - 4)*angleStep);

                #region Draw texts

                // The outer labels are left- and right-aligned at the plot edges so they stay
                // inside it; the inner labels are centred on their grid line. The literal 8 equals
                // SegmentCount.
                if (segment == 0)
                {
                    Canvas.Childrens.Add(Gfx.Text(String.Format(CultureInfo.InvariantCulture, "{0:F1}°", angle), 0, p.Y, xSegmentPiece, leftStyle, false, null, 0));
                }
                else if (segment == 8)
                {
                    Canvas.Childrens.Add(Gfx.Text(String.Format(CultureInfo.InvariantCulture, "{0:F1}°", angle), AoI.Extension.Width, p.Y, xSegmentPiece, rightStyle, false, null, 0));
                }
                else
                {
                    Canvas.Childrens.Add(Gfx.Text(String.Format(CultureInfo.InvariantCulture, "{0:F1}°", angle), p.X, p.Y, xSegmentPiece, topStyle, false, null, 0));
                }

                #endregion
            }
        }

        /// <summary>
        /// Vertical room reserved for the angle label row, or nothing when angles are hidden.
        /// </summary>
        protected override int GetYSpaceForLegend()
        {
            if (_settings.ShowAngles)
            {
                return Canvas.PtToPx(_settings.FontSizeSmallInPt) + HalfLineSpacing;
            }

            return 0;
        }

        protected override void DrawIntensities(LdcType ldcType)
        {
            #region Find maximum text width / text height
            
            // The widest label is assumed to be the rounded maximum intensity. Its measured size
            // sets the label box width and the height shift of the top label.
            SkiaSharp.SKSize maxStringSize = Chart.MeasureText($"{MaxIntensity:F0}", _settings.FontName, _settings.FontSizeNormalInPt, FontType.Arial, FontWeight.Normal);

            #endregion

            #region Create value description style

            TextStyle leftStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeNormalInPt,
                Background = LandenoColors.Transparent,
                FontColor = _settings.FontColor,
                FontWeight = FontWeight.Normal,
                BoxOrigin = BoxOrigin.BottomLeft,
                TextAlignment = TextAlignment.Left,
            };

            if (_settings.ShowIntensitiesInBold)
            {
                leftStyle.FontWeight = FontWeight.Bold;
            }

            #endregion

            // Each label is a multiple of one step's intensity. Example: MaxIntensity 400 with
            // StepCount 4 gives labels 100, 200, 300 and 400.
            double lineOffsetValue = MaxIntensity/StepCount;
            double stepSizeCount = StepCount;
            // A user-defined header takes the top position, so the topmost intensity label is left
            // out.
            if (!String.IsNullOrEmpty(_settings.UserDefinedHeader))
            {
                stepSizeCount--;
            }

            for (int i = 1; i <= stepSizeCount; i++)
            {
                double yDescStart = AoI.Extension.Height - (StepSize*i);
                int xStart = FrameDistance;

                // Labels are anchored at their bottom-left corner. The label at the top grid line
                // is moved down by one text height so it is not drawn above the plot area.
                if (i == Convert.ToInt32(StepCount))
                {
                    yDescStart += maxStringSize.Height;
                }

                Canvas.Childrens.Add(Gfx.Text($"{lineOffsetValue*i:F0}", xStart, yDescStart, maxStringSize.Width, leftStyle, false, null, 0));
            }
        }

        private Point2D[] GetPointsForPlane(double cInDegree)
        {
            // sampleStep is the number of samples across half the chart width, and
            // interpolationStep is the pixel distance between neighbouring samples going out from
            // the centre.
            double sampleStep = _maxAngle/Std.SampleStep;
            double interpolationStep = AoI.Centre.X/sampleStep;

            // The opposite plane, 180 degrees further on, supplies the left half of the curve.
            // Both angles are brought back into the valid C range.
            double startAngle = Std.CheckAngleRangeForC(cInDegree);
            double endAngle = Std.CheckAngleRangeForC(cInDegree + Std.C180Degree);

            // The two bottom corners anchor the polygon to the baseline. After sorting they become
            // its first and last points, which closes the fill.
            List<Point2D> allPoints = new List<Point2D>
            {
                new Point2D(0, AoI.Extension.Height),
                new Point2D(AoI.Extension.Width, AoI.Extension.Height)
            };

            // Sample n is placed n × interpolationStep pixels right of the centre for the start
            // plane and the same distance left for the opposite plane.
            for (int n = 0; n < sampleStep; n++)
            {
                double startIntensity = Data.Calculations.GetIntensity(InterpolationType.Linear, startAngle, n, false)*IntensityFactor;
                double endIntensity = Data.Calculations.GetIntensity(InterpolationType.Linear, endAngle, n, false)*IntensityFactor;

                // The y axis is flipped. Example: with a height of 200, an intensity of half of
                // MaxIntensity gives a y of 200 − 100 = 100.
                double yStart = startIntensity/MaxIntensity*AoI.Extension.Height;
                double yEnd = endIntensity/MaxIntensity*AoI.Extension.Height;

                allPoints.Add(new Point2D(Convert.ToInt32(AoI.Centre.X + n*interpolationStep), Convert.ToInt32(AoI.Extension.Height - yStart)));
                allPoints.Add(new Point2D(Convert.ToInt32(AoI.Centre.X - n*interpolationStep), Convert.ToInt32(AoI.Extension.Height - yEnd)));
            }

            // An extra point at the centre is taken from the plane's own angle at sample 0.
            double zeroAngleIntensity = Data.Calculations.GetIntensity(InterpolationType.Linear, cInDegree, 0, false)*IntensityFactor/MaxIntensity*AoI.Extension.Height;
            allPoints.Add(new Point2D(AoI.Centre.X, Convert.ToInt32(AoI.Extension.Height - zeroAngleIntensity)));

            // Sorting by x turns the mixed left and right points into one outline from left to
            // right. OrderBy is stable, so points with the same x keep the order in which they
            // were added.
            allPoints = allPoints.OrderBy(p => p.X).ToList();

            return allPoints.ToArray();
        }
    }
}
