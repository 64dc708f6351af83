/*
 * Draws a light distribution chart on Cartesian axes: intensity runs up the vertical axis, and the
 * horizontal axis runs from the maximum angle on the left, down to 0° at the centre, and back up
 * to the maximum on the right. GetCoordinateSystem fixes the plot area, the angle range, the step
 * count and the scaled MaxIntensity. The drawing methods then read those values to place the grid,
 * the labels and the curves. DrawCoordinateSystem also sets StepSize, which DrawIntensities reads.
 * Each curve is a filled polygon: one C-plane fills the right half and its opposite plane (C+180°)
 * fills the left half.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.LightDistributionChart
{
    public class CartesianLdcChart : LdcChart, ICartesianLdcChart
    {
        /// <summary>
        /// Number of vertical grid columns; DrawAngles puts one label on each of the 9 column
        /// edges.
        /// </summary>
        private const int SegmentCount = 8;

        private readonly CartesianLdcSettings _settings;
        /// <summary>
        /// Starts at 180° and is only changed by GetCoordinateSystem, so in Automatic mode with a
        /// non-Type-C LDC it keeps whatever value it already had.
        /// </summary>
        private double _maxAngle;


        public CartesianLdcChart(IPhotometryData data, CartesianLdcSettings settings)
            : base(data, settings)
        {
            _settings = settings;
            _maxAngle = Std.C180Degree;
        }

        #region Implementation of ILdcChart

        public override bool IsAvailable()
        {
            double sum = Data.Calculations.IntegratedFluxes.Sum;
            // double.Equals treats NaN as equal to NaN, so this catches a NaN sum as well as zero.
            bool available = !sum.Equals(0) && !sum.Equals(double.NaN);

            if (!available)
            {
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Info, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }

            // Even when the flux is zero or NaN, the info message is sent and the chart still
            // counts as available if the settings ask for an empty chart.
            return available || _settings.DoCreateEmptyChartWhenLuminaireFluxIsZero;
        }

        public override void ValidateAndThrow()
        {
            double sum = Data.Calculations.IntegratedFluxes.Sum;
            // Same zero/NaN test as IsAvailable, but a failing check always throws here, whatever
            // the empty-chart setting says.
            if (!(sum.Equals(0) || sum.Equals(double.NaN)))
            {
                return;
            }

            LuminaireFluxIsZeroException exception = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            throw new CartesianLdcChartRenderingException(string.Empty, ExceptionAndMessageStrings.CartesianLdcChartRenderIssueString, exception);
        }

        #endregion

        protected override void DrawCurves()
        {
            foreach (PathSettings path in PlanesToDraw)
            {
                StrokeAndFillStyle style = GfxFactory.StrokeAndFillStyle(path.Width, path.PathColor, path.FillColor);
                if (path.LineType == LineType.Dotted)
                {
                    // Only dotted lines get a dash array; other line types keep the style's
                    // default stroke.
                    style.DashArray = GfxFactory.DashArray(path.DashStyle.Solid, Convert.ToDouble(path.DashStyle.Gap));
                }

                MutablePoint2D[] points = GetPointsForPlane(path.Angle);
                Canvas.Childrens.Add(GfxFactory.Polygon(points, style));
            }
        }

        protected override int GetLegendHeight()
        {
            if (!_settings.ShowLegend)
            {
                return 0;
            }

            int height = 0;
            if (_settings.ShowAngles)
            {
                // Example: with angles, efficiency and two planes shown, the height is
                // HalfLineSpacing + small + FrameDistance, plus huge + FrameDistance, plus
                // 2·normal + FrameDistance, plus a final FrameDistance.
                height = HalfLineSpacing +
                         Canvas.PtToPx(_settings.FontSizeSmallInPt) + FrameDistance;
            }
            else
            {
                height += FrameDistance;
            }

            if (_settings.ShowEfficiency || _settings.ShowValueUnit)
            {
                height += Canvas.PtToPx(_settings.FontSizeHugeInPt) + FrameDistance;
            }

            if (_settings.ShowPlanesLegend)
            {
                height += PlanesToDraw.Count * Canvas.PtToPx(_settings.FontSizeNormalInPt) + FrameDistance;
            }

            return height + FrameDistance;
        }

        protected override void DrawCoordinateSystem()
        {
            IStrokeStyle style = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
            style.DashArray = GfxFactory.DashArray();

            // StepSize is stored for DrawIntensities, so the grid and the intensity labels line up
            // only if this runs first.
            StepSize = AoI.Extension.Height / StepCount;
            // Inner lines only, from 1 to StepCount−1; the area's edges are not drawn here.
            for (int i = 1; i < StepCount; i++)
            {
                int y = Convert.ToInt32(i * StepSize);
                Canvas.Childrens.Add(GfxFactory.Line(0, y, AoI.Extension.Width, y, style));
            }

            // Integer division: for a width of 403 each column is 50 px, so the last inner line
            // sits at 350 and the rightmost column is 3 px wider.
            int stepWidth = AoI.Extension.Width / SegmentCount;
            for (int i = 1; i < SegmentCount; i++)
            {
                int x = Convert.ToInt32(i * stepWidth);
                Canvas.Childrens.Add(GfxFactory.Line(x, 0, x, AoI.Extension.Height, style));
            }
        }

        protected override void GetCoordinateSystem(int legendHeight)
        {
            AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight),
                _settings.FrameWidth,
                _settings.DrawFrame);

            if (_settings.CartesianStepSize == CartesianStepSize.Automatic)
            {
                // In Automatic mode only Type C data narrows the range to 90°; a manual setting
                // always overrides it with MaximumAngle.
                if (Data.Calculations.IntegratedFluxes.LdcType == LdcType.TypeC)
                {
                    _maxAngle = 90;
                }
            }
            else
            {
                _maxAngle = _settings.MaximumAngle;
            }

            // ScaleSystem returns the step count and writes the scale's top value back through
            // maxIp. That value replaces MaxIntensity in intensity-factor units, which is also
            // what GetPointsForPlane divides by.
            double maxIp = MaxIntensity * IntensityFactor;
            if (!_settings.OtherIMaxForScale.IsZero())
            {
                // A nonzero OtherIMaxForScale sets the scale from its absolute value instead of
                // from the data maximum.
                StepCount = ScaleSystem(Math.Abs(_settings.OtherIMaxForScale), ref maxIp);
            }
            else
            {
                StepCount = ScaleSystem(maxIp, ref maxIp);
            }

            MaxIntensity = maxIp;
        }

        protected override void DrawAngles(MutablePoint2D p, LdcType ldcType)
        {
            TextStyle textStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeSmallInPt,
                Background = StdTransparent,
                FontColor = StdFontColor,
                FontWeight = FontWeight.Normal,
                BoxOrigin = BoxOrigin.Top,
                TextAlignment = TextAlignment.Left
            };

            TextStyle textStyleCentre = new TextStyle(textStyle)
            {
                BoxOrigin = BoxOrigin.Bottom,
                TextAlignment = TextAlignment.Center
            };

            TextStyle textStyleRight = new TextStyle(textStyle)
            {
                BoxOrigin = BoxOrigin.Right,
                TextAlignment = TextAlignment.Right
            };

            p.X = 0;
            p.Y = AoI.Extension.Height + FrameDistance;

            // Each half of the axis holds four columns, so the step is a quarter of the range.
            double step = _maxAngle / 4;
            int width = AoI.Extension.Width / SegmentCount;

            for (int i = 0; i <= SegmentCount; i++)
            {
                p.X = i * width;
                // Labels count down to 0 at the centre (i = 4) and back up; for 90° they read
                // 90.0, 67.5, 45.0, 22.5, 0.0, 22.5, 45.0, 67.5, 90.0.
                double cAngle = i < 4 ? _maxAngle - step * i : (i - 4) * step;
                string angleText = string.Format(CultureInfo.InvariantCulture, "{0:F1}°", cAngle);

                if (i == 0) // First angle is on left side
                {
                    // The end labels use left or right alignment so their text stays inside the
                    // plot width.
                    Canvas.Childrens.Add(GfxFactory.Text(angleText, 0, p.Y, width, textStyle));
                }
                else if (i == SegmentCount) // Last angle is on right side
                {
                    Canvas.Childrens.Add(GfxFactory.Text(angleText,
                        AoI.Extension.Width, p.Y, width, textStyleRight));
                }
                else // All other angles are written in centre
                {
                    Canvas.Childrens.Add(GfxFactory.Text(angleText, p.X, p.Y, width, textStyleCentre));
                }
            }
        }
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
            // The widest value label is taken to be the maximum intensity, so its measured size
            // serves for every label.
            Size2D size = MeasureText($"{MaxIntensity:F0}", _settings.FontName, _settings.FontSizeNormalInPt);

            TextStyle textStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeNormalInPt,
                Background = LandenoColors.Transparent,
                FontColor = _settings.FontColor,
                FontWeight = FontWeight.Normal,
                BoxOrigin = BoxOrigin.Top,
                TextAlignment = TextAlignment.Left
            };

            if (_settings.ShowIntensitiesInBold)
            {
                textStyle.FontWeight = FontWeight.Bold;
            }

            double content = MaxIntensity / StepCount;
            double stepCount = StepCount;
            if (!string.IsNullOrEmpty(_settings.UserDefinedHeader))
            {
                // When a user header is set, the top label is left out, presumably so it does not
                // collide with the header.
                stepCount--;
            }

            for (int i = 1; i <= stepCount; i++)
            {
                // Label i sits on grid line i, counted up from the bottom. For example,
                // MaxIntensity 500 with 5 steps gives the labels 100 to 500.
                double y = AoI.Extension.Height - StepSize * i;
                int x = FrameDistance;

                if (i == Convert.ToInt32(StepCount))
                {
                    // The top label would start at the area's top edge, so it is moved down by one
                    // text height.
                    y += size.Height;
                }

                Canvas.Childrens.Add(GfxFactory.Text($"{content * i:F0}", x, y, size.Width, textStyle));
            }
        }

        private MutablePoint2D[] GetPointsForPlane(double cInDegree)
        {
            // step is the number of samples per half-axis. anglePointDistance spreads them across
            // half the width; for example, 18 samples on a 200 px half give about 11.1 px each.
            double step = _maxAngle / Std.SampleStep;
            double anglePointDistance = AoI.Centre.X / step;
            double ip1onPlaneC = Std.CheckAngleRangeForC(cInDegree);
            double ip2onPlaneC = Std.CheckAngleRangeForC(cInDegree + Std.C180Degree);

            // The two bottom corners close the polygon along the baseline, so the fill reaches
            // down to zero intensity.
            List<MutablePoint2D> points = new List<MutablePoint2D>
            {
                new MutablePoint2D(0, AoI.Extension.Height),
                new MutablePoint2D(AoI.Extension.Width, AoI.Extension.Height)
            };

            for (int iDistance = 0; iDistance < step; iDistance++)
            {
                double ip1 = Data.Calculations.GetIntensity(InterpolationType.Linear, ip1onPlaneC, iDistance) * IntensityFactor;
                double ip2 = Data.Calculations.GetIntensity(InterpolationType.Linear, ip2onPlaneC, iDistance) * IntensityFactor;

                // Normalised to MaxIntensity, so the scale top maps to y = 0 and zero intensity
                // maps to the baseline.
                double p1 = ip1 / MaxIntensity * AoI.Extension.Height;
                double p2 = ip2 / MaxIntensity * AoI.Extension.Height;

                // Plane C goes to the right of centre; the opposite plane, from ip2, mirrors it on
                // the left.
                points.Add(new MutablePoint2D(
                    Convert.ToInt32(AoI.Centre.X + iDistance * anglePointDistance),
                    Convert.ToInt32(AoI.Extension.Height - p1)));
                points.Add(new MutablePoint2D(
                    Convert.ToInt32(AoI.Centre.X - iDistance * anglePointDistance),
                    Convert.ToInt32(AoI.Extension.Height - p2)));
            }

            // An extra centre point uses cInDegree as passed, without the range check applied to
            // the two planes.
            double absP = Data.Calculations.GetIntensity(
                InterpolationType.Linear,
                cInDegree, 0) * IntensityFactor / MaxIntensity * AoI.Extension.Height;
            points.Add(new MutablePoint2D(AoI.Centre.X, Convert.ToInt32(AoI.Extension.Height - absP)));

            // The points are sorted by X so the polygon traces left to right. OrderBy is stable,
            // so on ties the baseline corners keep their place ahead of the curve points.
            points = points.OrderBy(p => p.X).ToList();
            return points.ToArray();
        }
    }
}
