/*
 * Renders a polar light distribution chart: it checks that the luminaire flux is usable, sizes the
 * plot area and a rounded intensity scale, then draws concentric rings, radial gamma lines, one
 * closed curve per selected C plane, gamma labels around the plot and intensity labels along the
 * vertical axis. GetCoordinateSystem has to run before the drawing methods, because it sets AoI,
 * StepCount, StepSize, MaxIntensity and _radiusForIMaxInPx, which they read. The gamma-label
 * helpers share the margin and radius fields that InitializeAngleCalculation fills, so positions
 * are computed only after that call for a given text size. Labels that would overlap are dropped,
 * not moved.
 */
using System.Collections.Generic;
using System.Linq;

using Landeno.PhotometrySuite.Charts.Basics;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Gfx.Interface;

using SkiaSharp;

using Point = Landeno.PhotometrySuite.Gfx.Interface.Point2D;
using Size = Landeno.PhotometrySuite.Gfx.Interface.Size2D;

namespace Landeno.PhotometrySuite.Charts.LightDistributionChart
{
    internal class PolarLdcChart : LdcChart, IPolarLdcChart
    {
        private readonly double _halfPI = System.Math.PI / 2;
        /// <summary>
        /// Equals the length of _values and _steps and bounds the search in GetScaleForCoordsys.
        /// </summary>
        private readonly int _maxIndex = 21;
        /// <summary>
        /// Ring counts parallel to _values: _steps[i] rings for the scale top _values[i]. Every
        /// pair gives a round ring value, e.g. 35 over 7 rings gives 5 and 75 over 5 gives 15.
        /// </summary>
        private readonly int[] _steps = { 5, 6, 5, 7, 5, 8, 7, 5, 6, 5, 7, 6, 7, 5, 5, 6, 7, 5, 5, 6, 5 };
        /// <summary>
        /// Candidate scale tops for an intensity that GetScaleForCoordsys has normalised into the
        /// range 10 to 100.
        /// </summary>
        private readonly double[] _values = { 10, 12, 12.5, 14, 15, 16, 17.5, 20, 24, 25, 28, 30, 35, 40, 50, 60, 70, 75, 80, 90, 100 };
        private readonly TextStyle _normalTextStyle;
        private readonly IPolarLdcSettings _settings;
        /// <summary>
        /// Label margins set by InitializeAngleCalculation: the vertical one is one text height and
        /// the horizontal one is two thirds of a text width.
        /// </summary>
        private double _distanceToHorizontalBorder;
        private double _distanceToVerticalBorder;
        /// <summary>
        /// Share of Centre.Y by which GetRadiusForIMaxAccordingToHalfSphere shifts the centre for
        /// the direct and indirect half-space types.
        /// </summary>
        private readonly double factor = 0.692;
        /// <summary>
        /// Half-width and half-heights of the rectangle on which gamma labels sit, all derived in
        /// InitializeAngleCalculation from AoI and the margins.
        /// </summary>
        private double _longestHorizontalDistance;
        private double _radiusForBothHalfSpaces;
        private double _radiusForDirectHalfSpace;
        /// <summary>
        /// Pixel radius of the outermost ring, kept from GetCoordinateSystem for DrawCurves.
        /// </summary>
        private double _radiusForIMaxInPx;
        private double _radiusForIndirectHalfSpace;

        public PolarLdcChart(IPhotometryData data, IPolarLdcSettings settings)
            : base(data, settings)
        {
            _settings = settings;
            _normalTextStyle = new TextStyle
            {
                FontName = _settings.FontName,
                FontSize = _settings.FontSizeNormalInPt,
                Background = StdBackground,
                FontColor = _settings.FontColor,
                FontWeight = FontWeight.Normal,
                TextAlignment = TextAlignment.center,
                BoxOrigin = BoxOrigin.topleft
            };
        }

        /// <summary>
        /// A flux sum of zero or NaN sends a warning, and the chart then counts as available only
        /// when the settings ask for an empty chart in that case.
        /// </summary>
        public override bool IsAvailable()
        {
            double sum = Data.Calculations.IntegratedFluxes.Sum;
            // double.Equals treats NaN as equal to NaN, unlike ==, so this test does catch a NaN
            // sum.
            bool isAvailable = !sum.Equals(0) && !sum.Equals(double.NaN);
            if (!isAvailable)
            {
                Data.MsgHandler.SendMessage(this,
                    new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
            }

            return isAvailable || _settings.DoCreateEmptyChartWhenLuminaireFluxIsZero;
        }

        /// <summary>
        /// Throws for the same zero-or-NaN flux as IsAvailable but ignores
        /// DoCreateEmptyChartWhenLuminaireFluxIsZero; the flux error is carried as the inner
        /// exception.
        /// </summary>
        public override void ValidateAndThrow()
        {
            double sum = Data.Calculations.IntegratedFluxes.Sum;

            if (!sum.Equals(0)
                && !sum.Equals(double.NaN))
                return;

            LuminaireFluxIsZeroException innerException =
                new LuminaireFluxIsZeroException(
                    "idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            throw new PolarLdcChartRenderingException(
                string.Empty, ExceptionAndMessageStrings.PolarLdcChartRenderIssueString, innerException);
        }

        /// <summary>
        /// Draws each selected C plane as one closed polygon with its own stroke and fill, dashed
        /// when its line type is Dashed; the points come from GetPointsForPlane, scaled against
        /// _radiusForIMaxInPx.
        /// </summary>
        protected override void DrawCurves()
        {
            foreach (PathSettings setting in PlanesToDraw.ToArray())
            {
                IStrokeAndFillStyle s = Gfx.StrokeAndFillStyle(setting.Width, setting.PathColor, setting.FillColor);
                if (setting.LineType == LineType.Dashed)
                {
                    s.DashArray = Gfx.DashArray(setting.DashStyle.Solid, setting.DashStyle.Gap);
                }

                Point[] points = GetPointsForPlane(setting.Angle, _radiusForIMaxInPx);
                Canvas.Childrens.Add(Gfx.Polygon(points, s));
            }
        }

        /// <summary>
        /// Adds up the legend height that GetCoordinateSystem removes from the canvas: a header
        /// line when efficiency or unit is shown, one normal-font line per drawn plane, spacing and
        /// a closing frame distance. For example, HalfLineSpacing 4, FrameDistance 10, a 16 px
        /// header and 3 planes of 12 px give 30 + 46 + 4 + 10 = 90.
        /// </summary>
        protected override int GetLegendHeight()
        {
            if (!_settings.ShowLegend)
                return 0;

            int result = 0;

            if (_settings.ShowEfficiency || _settings.ShowValueUnit)
            {
                result += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeHugeInPt) + FrameDistance;
            }

            if (_settings.ShowPlanesLegend)
            {
                result += PlanesToDraw.Count * Canvas.PtToPx(_settings.FontSizeNormalInPt) + FrameDistance;
            }

            // The half line spacing separates the header line from the plane list, so it is added
            // only when both are shown.
            if (_settings.ShowEfficiency || _settings.ShowValueUnit)
            {
                if (_settings.ShowPlanesLegend)
                {
                    result += HalfLineSpacing;
                }
            }

            return result + FrameDistance;
        }

        protected override void DrawCoordinateSystem()
        {
            IStrokeStyle s = Gfx.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
            IStrokeStyle crossLineStyle = Gfx.StrokeStyle(_settings.CrossLineWidth, _settings.CrossLineColor);
            IStrokeAndFillStyle circleStyle = Gfx.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.CoordSysColor, DialColors.Transparent);

            int max = AoI.Extension.Height > AoI.Extension.Width ? AoI.Extension.Height : AoI.Extension.Width;
            int index = 1;
            int radius;
            // Falls back to 5 px when StepSize is zero, because a zero step would keep the radius
            // at 0 and the loop would never end.
            double stepSize = System.Math.Abs(StepSize).Equals(0) ? 5 : System.Math.Abs(StepSize);
            // Rings are drawn at whole multiples of the step until one reaches the larger AoI
            // dimension, so the last ring may reach past the area; step 40 with max 300 draws
            // radii 40 through 320.
            do
            {
                radius = System.Convert.ToInt32(index++ * stepSize);
                Canvas.Childrens.Add(Gfx.Circle(AoI.Centre.X, AoI.Centre.Y, radius, circleStyle));
            }
            while (radius < max);

            double currentAngle = 0;
            int lineMax = CanvasWidth > CanvasHeight ? CanvasWidth : CanvasHeight;
            // Radial lines start one StepSize out from the centre, leaving the innermost ring
            // clear, and run lineMax further. Angle 0 points toward larger y because x uses sine
            // and y uses cosine. GammaStepSize must be positive or this loop never ends.
            do
            {
                double theta = currentAngle.ToRadian();
                double sin = System.Math.Sin(theta);
                double cos = System.Math.Cos(theta);

                double x = sin * StepSize + AoI.Centre.X;
                double y = cos * StepSize + AoI.Centre.Y;
              
                double x2 = x + sin * lineMax;
                double y2 = y + cos * lineMax;
                Canvas.Childrens.Add(Gfx.Line((int)x, (int)y, (int)x2, (int)y2, s));
                currentAngle += _settings.GammaStepSize;
            }
            while (currentAngle < 360);

            // The cross lines span the whole canvas, not only the AoI.
            if (!_settings.ShowCrossLine) return;

            Canvas.Childrens.Add(
                Gfx.Line(AoI.Centre.X, 0d, AoI.Centre.X, CanvasHeight, crossLineStyle));
            Canvas.Childrens.Add(
                Gfx.Line(0, AoI.Centre.Y, CanvasWidth, AoI.Centre.Y, crossLineStyle));
        }

        /// <summary>
        /// Fits the plot area into the canvas minus the legend and gets the outer radius, moving
        /// the centre for single half-space charts. It then rounds the peak intensity times
        /// IntensityFactor up to a scale top and sets the ring count and spacing from it.
        /// </summary>
        protected override void GetCoordinateSystem(int legendHeight)
        {
            AoI = new AoI(new Size(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
            double radiusForIMaxInPx = GetRadiusForIMaxAccordingToHalfSphere(AoI, LdcType);

            double scaledIMax = 0;
            double intensity = MaxIntensity * IntensityFactor;

            // A non-zero OtherIMaxForScale replaces the measured peak as the scale top; its
            // absolute value is used, so a negative setting still gives a positive scale.
            if (!_settings.OtherIMaxForScale.IsZero())
            {
                // The +1 adds one ring beyond the scale top. GetPointsForPlane holds that ring
                // back again, so the scale top maps to the second-to-last ring.
                StepCount = GetScaleForCoordsys(System.Math.Abs(_settings.OtherIMaxForScale), ref scaledIMax, ref radiusForIMaxInPx) + 1;
            }
            else
            {
                StepCount = GetScaleForCoordsys(intensity, ref scaledIMax, ref radiusForIMaxInPx) + 1;
            }

            StepSize =  radiusForIMaxInPx / StepCount;
            // From here on MaxIntensity holds the rounded scale top, which GetPointsForPlane and
            // DrawIntensities divide by.
            MaxIntensity = scaledIMax;

            _radiusForIMaxInPx = radiusForIMaxInPx;
        }

        /// <summary>
        /// Builds a label for every GammaStepSize step from 0° up to below 360°, placed on a
        /// rectangle inside the AoI. It then hands them to DrawAnglesWithoutCollisions, which
        /// decides which labels reach the canvas. GammaStepSize must be positive, otherwise the
        /// loop never ends.
        /// </summary>
        protected override void DrawAngles(Point p, LdcType ldcType)
        {
            Dictionary<double, IText> texts = new Dictionary<double, IText>();

            // 360° used due to sufficient string size
            SKSize measuredSize = MeasureText("360°", _settings.FontName,
                _settings.FontSizeNormalInPt, FontType.Regular, FontWeight.Normal);
            double angle = 0;

            InitializeAngleCalculation(measuredSize);

            do
            {
                double offsetX = 0;
                double offsetY = 0;
                bool areHelperVariablesSet = GetAngleDrawingPosition(ldcType, ref angle, ref offsetX, ref offsetY);

                // A true result means this angle lies outside the half space being drawn, so no
                // label is made for it.
                if (areHelperVariablesSet)
                {
                    angle += _settings.GammaStepSize;
                    continue;
                }

                // Angles past 180 are shown mirrored, so 210 is labelled 150°.
                double drawnAngle = angle > 180 ? System.Math.Abs(360 - angle) : angle;

                texts.Add(angle, Gfx.Text($"{drawnAngle.ToString("F0")}°", offsetX, offsetY, measuredSize.Width, _normalTextStyle));
                angle += _settings.GammaStepSize;
            }
            while (angle < 360);

            DrawAnglesWithoutCollisions(texts);
        }

        protected override void DrawIntensities(LdcType ldcType)
        {
            // Removes the extra ring added in GetCoordinateSystem, so intensityStep is the value
            // of one ring: a scale top of 350 over 7 rings gives 50.
            StepCount -= 1;
            double intensityStep = MaxIntensity / StepCount;
            // Direct charts label the rings toward larger y and indirect ones toward smaller y.
            // The curve's intensity at gamma 0 or 180 in the C 0 plane is read so that labels are
            // left out where the curve crosses the axis.
            int direction = ldcType == LdcType.DirectHalfSpace ? 1 : -1;
            double gamma = ldcType == LdcType.DirectHalfSpace ? 0 : 180;

            double iGamma = Data.Calculations.GetIntensity(InterpolationType.Nearest, 0, gamma, false);
            iGamma *= IntensityFactor;

            TextStyle intensityStyle = new TextStyle(_normalTextStyle) { Background = StdTransparent };
            if (_settings.ShowIntensitiesInBold)
            {
                intensityStyle.FontWeight = FontWeight.Bold;
            }

            // Labels start at the second ring, so the first ring stays unlabelled.
            for (int i = 2; i < StepCount + 1; i++)
            {
                double currentIntensity = intensityStep * i;
                // A ring label is skipped when the axis intensity lies within a fifth of a step of
                // its value: with steps of 50 and iGamma 205, the 200 label is skipped.
                if ((iGamma > currentIntensity + 0.2 * intensityStep)
                    || (iGamma < currentIntensity - 0.2 * intensityStep))
                {
                    double stepSize = i * StepSize;
                    Point position = new Point(AoI.Centre.X, System.Convert.ToInt32(AoI.Centre.Y + stepSize * direction));

                    SKSize textSize = MeasureText($"{currentIntensity.ToString("F0")}", intensityStyle.FontName,
                        intensityStyle.FontSize, intensityStyle.FontType, intensityStyle.FontWeight);

                    // The overlap test against the 0° and 180° labels runs only when
                    // ShowIntensities is set.
                    if (_settings.ShowIntensities && IsBoundingBoxCollidingForIntensity(ldcType, position, textSize))
                        continue;

                    Canvas.Childrens.Add(
                        Gfx.Text($"{currentIntensity.ToString("F0")}", position.X, position.Y, 120, intensityStyle));
                }
            }
        }

        #region Angle Calculation Logic

        /// <summary>
        /// Returns true, leaving pX and pY untouched, for angles outside the drawn half space:
        /// above 105 and below 255 for direct, and above 285 or below 75 for indirect. Otherwise it
        /// measures how far along the ray the label rectangle's horizontal edge lies (radius over
        /// cosine). It also measures how far its vertical edge lies, then lets GetAngles pick the
        /// nearer edge.
        /// </summary>
        private bool GetAngleDrawingPosition(LdcType ldcType, ref double angle, ref double pX, ref double pY)
        {
            double hypothenuse = 0;
            double radiant = angle.ToRadian();
            switch (ldcType)
            {
                case LdcType.DirectHalfSpace:
                    hypothenuse = _radiusForDirectHalfSpace / System.Math.Cos(radiant);
                    if (angle > 105 && angle < 255)
                        return true;
                    break;
                case LdcType.IndirectHalspSpace:
                    hypothenuse = _radiusForIndirectHalfSpace / System.Math.Cos(radiant);
                    if (angle > 285 || angle < 75)
                        return true;
                    break;
                case LdcType.BothHalfSpaces:
                    hypothenuse = _radiusForBothHalfSpaces / System.Math.Cos(radiant);
                    break;
            }

            // cos(x − π/2) equals sin x, so this is the half-width divided by the sine of the
            // angle.
            double horizontal = _longestHorizontalDistance / System.Math.Cos(radiant - _halfPI);

            GetAngles(angle, radiant, horizontal, hypothenuse, ref pX, ref pY);
            return false;
        }

        /// <summary>
        /// For two-sided charts the radius is the space below the centre. For single half-space
        /// charts it shifts the centre by floor(0.692 × Centre.Y), up for direct and down for
        /// indirect, and returns Centre.Y plus that shift. For example, Height 400 and Centre.Y 200
        /// give a shift of 138, a radius of 338 and a centre at 62 or 338, leaving 338 px to the
        /// far border.
        /// </summary>
        private double GetRadiusForIMaxAccordingToHalfSphere(AoI aoi, LdcType ldcType)
        {
            int maxByHeight = aoi.Extension.Height - aoi.Centre.Y;

            if (ldcType != LdcType.DirectHalfSpace && ldcType != LdcType.IndirectHalspSpace)
                return maxByHeight;

            int difference = (int)System.Math.Floor(factor * aoi.Centre.Y);
            // The expression reduces to Centre.Y + difference, taken before the centre moves.
            maxByHeight = aoi.Extension.Height
                          - (aoi.Extension.Height - (aoi.Centre.Y + difference));

            if (ldcType == LdcType.DirectHalfSpace)
            {
                aoi.Centre.Y -= difference;
            }
            else
            {
                aoi.Centre.Y += difference;
            }

            return maxByHeight;
        }

        /// <summary>
        /// Traces both half planes of one C plane, C and C+180, in whole gamma degrees, turning
        /// each intensity into a distance from the centre. The scale top lands at radiusForIMaxInPx
        /// minus one step.
        /// </summary>
        private Point[] GetPointsForPlane(double cInDegree, double radiusForIMaxInPx)
        {
            double angleA = Landeno.PhotometrySuite.Core.MathFunctions.Std.CheckAngleRangeForC(cInDegree);
            double angleB = Landeno.PhotometrySuite.Core.MathFunctions.Std.CheckAngleRangeForC(
                cInDegree + Landeno.PhotometrySuite.Core.MathFunctions.Std.C180Degree);
            double max = Landeno.PhotometrySuite.Core.MathFunctions.Std.G180Degree / Landeno.PhotometrySuite.Core.MathFunctions.Std.SampleStep;

            // One StepSize is held back so the scale top reaches the ring inside the outermost
            // one.
            double radius = radiusForIMaxInPx - StepSize;
            List<Point> pathFirstHalfPlane = new List<Point>();
            // Sine puts this half plane to the right of the centre (+x).
            for (int i = 0; i < max + 1; i++)
            {
                double inten = Data.Calculations.GetIntensity(InterpolationType.Nearest, angleA, i, false);
                inten *= IntensityFactor;
                double iPxScale = inten / MaxIntensity * radius;

                double optX = System.Math.Sin(((double)i).ToRadian()) * iPxScale;
                double optY = System.Math.Cos(((double)i).ToRadian()) * iPxScale;

                // When max exceeds 90, gamma 0 points toward larger y; otherwise it points toward
                // smaller y.
                pathFirstHalfPlane.Add(max > 90
                    ? new Point((int)(AoI.Centre.X + optX), (int)(AoI.Centre.Y + optY))
                    : new Point((int)(AoI.Centre.X + optX), (int)(AoI.Centre.Y - optY)));
            }

            List<Point> pathSecoundHalfPlane = new List<Point>();

            // The C+180 half plane goes to the left (−x) and stops one sample before max, so the
            // point at gamma max comes only from the first half.
            for (int i = 0; i < max; i++)
            {
                double inten = Data.Calculations.GetIntensity(InterpolationType.Nearest, angleB, i, false);
                inten *= IntensityFactor;
                double iPxScale = inten / MaxIntensity * radius;

                double optX = System.Math.Sin(((double)i).ToRadian()) * iPxScale;
                double optY = System.Math.Cos(((double)i).ToRadian()) * iPxScale;

                pathSecoundHalfPlane.Add(max > 90
                    ? new Point((int)(AoI.Centre.X - optX), (int)(AoI.Centre.Y + optY))
                    : new Point((int)(AoI.Centre.X - optX), (int)(AoI.Centre.Y - optY)));
            }

            // Reversing the left half makes the outline run from its far end down to gamma 0 and
            // then out along the right half, giving one continuous polygon.
            pathSecoundHalfPlane.Reverse();
            return pathSecoundHalfPlane.Concat(pathFirstHalfPlane).ToArray();
        }

        /// <summary>
        /// Places the label on whichever edge of the label rectangle the ray meets first, the one
        /// whose distance has the smaller absolute value. Negative distances are negated so the
        /// point lands on the ray rather than behind the centre. If neither distance is strictly
        /// smaller, pX and pY keep their incoming values before the border correction.
        /// </summary>
        private void GetAngles(double angle, double rad, double horizontal, double vertical, ref double pX, ref double pY)
        {
            double absH = System.Math.Abs(horizontal);
            double absV = System.Math.Abs(vertical);

            // The ray points toward smaller y (negative cosine) and meets the horizontal edge
            // first.
            if (vertical < 0 && absH > absV)
            {
                // opposite side of y arrow
                pX = AoI.Centre.X - vertical * System.Math.Sin(rad);
                pY = AoI.Centre.Y - vertical * System.Math.Cos(rad);
            }
            else if (vertical > 0 || (horizontal < 0))
            {
                // The ray meets the horizontal edge first; this case returns after its own border
                // correction.
                if (absH > absV)
                {
                    pX = AoI.Centre.X + vertical * System.Math.Sin(rad);
                    pY = AoI.Centre.Y + vertical * System.Math.Cos(rad);
                    AdjustAnglePosition(rad, horizontal, vertical, ref pX, ref pY);
                    return;
                }
            }
            // The vertical edge is nearer: a positive distance means the right side, and a
            // negative one is negated for the left.
            if (horizontal > 0 && absH < absV)
            {
                pX = horizontal * System.Math.Sin(rad) + AoI.Centre.X;
                pY = horizontal * System.Math.Cos(rad) + AoI.Centre.Y;
            }
            else if (horizontal < 0 && absH < absV)
            {
                pX = AoI.Centre.X - horizontal * System.Math.Sin(rad);
                pY = AoI.Centre.Y - horizontal * System.Math.Cos(rad);
            }
            AdjustAnglePosition(rad, horizontal, vertical, ref pX, ref pY);
        }

        /// <summary>
        /// Because horizontal·sin(rad) equals _longestHorizontalDistance and vertical·cos(rad)
        /// equals the radius in use, each correction moves a label that strayed into a border
        /// margin to the centre plus or minus that distance. For example, on the left, pX becomes
        /// Centre.X minus _longestHorizontalDistance.
        /// </summary>
        private void AdjustAnglePosition(double rad, double horizontal, double vertical, ref double pX, ref double pY)
        {
            if (pX < _distanceToHorizontalBorder)
            {
                pX = AoI.Centre.X - horizontal * System.Math.Sin(rad);
            }
            else if (pX > AoI.RightBorderCorner.X - _distanceToHorizontalBorder)
            {
                pX = AoI.Centre.X + horizontal * System.Math.Sin(rad);
            }

            if (pY < _distanceToVerticalBorder)
            {
                pY = AoI.Centre.Y - vertical * System.Math.Cos(rad);
            }
            else if (pY > AoI.RightBorderCorner.Y - _distanceToVerticalBorder)
            {
                pY = AoI.Centre.Y + vertical * System.Math.Cos(rad);
            }
        }
        #endregion

        #region GetScaleForCoordsys Logic

        /// <summary>
        /// Rounds the peak up to the next entry of _values in its decade and returns that entry's
        /// ring count. For example, 345 gives exp 1 and iMax 34.5, which selects 35: a scale top of
        /// 350 with 7 rings. It may also shrink radiusInPx so the peak fits sideways.
        /// </summary>
        private int GetScaleForCoordsys(double maxIntensity, ref double scaledMaxIntensity, ref double radiusInPx)
        {
            // A zero peak yields 5 intervals and leaves scaledMaxIntensity and radiusInPx as
            // passed.
            if (maxIntensity.IsZero())
                return 5;

            int index = 0;
            // exp is one less than the decade of maxIntensity, so iMax falls in [10, 100).
            int exp = System.Convert.ToInt32(System.Math.Floor((System.Math.Log10(maxIntensity) - 1)));

            double iMax = maxIntensity / System.Math.Pow(10, exp);
            for (; index < _maxIndex && _values[index] < iMax; index++)
            { }

            scaledMaxIntensity = _values[index] * System.Math.Pow(10, exp);
            int noIntervalls = _steps[index];

            double oldStepSize = radiusInPx / noIntervalls;
            double cAngle = GetMaximumGAngleForPlaneConfiguration(Data.Calculations);

            // This is where the unrounded peak lands on the current radius: radius × peak ÷ scale
            // top.
            double oldMaxInPx = (oldStepSize * noIntervalls * maxIntensity) / scaledMaxIntensity;
            // cos(90° − g) equals sin g, so xMax is the sideways reach of the peak at gamma g. If
            // it passes the centre's distance to the left edge, the radius shrinks by that ratio:
            // xMax 300 with Centre.X 240 scales it by 0.8.
            double cRad = Std.G90Degree - cAngle;

            double xMax = oldMaxInPx * System.Math.Cos(cRad.ToRadian());

            if (xMax > AoI.Centre.X &&
                AoI.Centre.X > 0)
            {
                radiusInPx = radiusInPx * (AoI.Centre.X / xMax);
            }

            return noIntervalls;
        }

        /// <summary>
        /// Lists both half planes of each drawn plane, C and C+180 without wrapping, and returns
        /// the gamma chosen by GetBestGAngleForScale. PlanesToDraw must not be empty, because Min
        /// on an empty collection throws InvalidOperationException.
        /// </summary>
        private double GetMaximumGAngleForPlaneConfiguration(ILightDistributionCalculator ld)
        {
            double[] cAngles = new double[PlanesToDraw.Count * 2];

            for (int i = 0; i < PlanesToDraw.Count; i++)
            {
                cAngles[i] = PlanesToDraw[i].Angle;
                cAngles[i + PlanesToDraw.Count] = PlanesToDraw[i].Angle + Std.C180Degree;
            }

            Dictionary<double, double> gAnglesAndIMaxForHalfPlanes = GetGAngleAndIMaxForHalfPlanes(ld, cAngles);
            return GetBestGAngleForScale(gAnglesAndIMaxForHalfPlanes);
        }

        /// <summary>
        /// For each C angle it looks up the gamma of that half plane's peak and keeps a running
        /// maximum across all half planes. Each entry is keyed by the gamma of the running maximum
        /// so far and keeps the largest value stored under it, so the entries hold running maxima,
        /// not each half plane's own peak.
        /// </summary>
        private Dictionary<double, double> GetGAngleAndIMaxForHalfPlanes(ILightDistributionCalculator ld, double[] cAngles)
        {
            double iMax = 0;
            CgDirection cgForMaximumIntensity = new CgDirection();
            Dictionary<double, double> gAnglesAndIMaxForHalfSpaces = new Dictionary<double, double>();

            for (int i = 0; i < cAngles.Length; i++)
            {
                ld.TryGetCgOfMaxIntensityForSpecificCAngle(cAngles[i], out CgDirection cgOfMaxIntensity, LdcType.Theoretical);
                double intensity = ld.GetIntensity(InterpolationType.Nearest, cAngles[i], cgOfMaxIntensity.G, false);

                if (intensity > iMax)
                {
                    cgForMaximumIntensity = cgOfMaxIntensity;
                    iMax = intensity;
                }

                if (gAnglesAndIMaxForHalfSpaces.ContainsKey(cgForMaximumIntensity.G))
                {
                    if (gAnglesAndIMaxForHalfSpaces[cgForMaximumIntensity.G] < iMax)
                    {
                        gAnglesAndIMaxForHalfSpaces[cgForMaximumIntensity.G] = iMax;
                    }
                }
                else
                {
                    gAnglesAndIMaxForHalfSpaces.Add(cgForMaximumIntensity.G, iMax);
                }
            }

            return gAnglesAndIMaxForHalfSpaces;
        }

        /// <summary>
        /// If the smallest stored intensity is within 10% of the largest, the gamma of the smallest
        /// wins; otherwise the gamma of the largest does. For example, 950 against 1000 gives 0.95
        /// and picks the 950 entry. On equal values, FirstOrDefault takes the first match in
        /// enumeration order.
        /// </summary>
        private double GetBestGAngleForScale(Dictionary<double, double> intensitiesForAngles)
        {
            double min = intensitiesForAngles.Values.Min();
            double max = intensitiesForAngles.Values.Max();

            double acceptedDifference = 0.1;

            if (System.Math.Abs(min / max - 1) <= acceptedDifference)
            {
                return intensitiesForAngles.FirstOrDefault(x => x.Value == min).Key;
            }

            return intensitiesForAngles.FirstOrDefault(x => x.Value == max).Key;
        }
        #endregion


        #region Draw Grad texts

        private void DrawAnglesWithoutCollisions(Dictionary<double, IText> texts)
        {
            double optimalDegree = 90;

            foreach (KeyValuePair<double, Landeno.PhotometrySuite.Gfx.Interface.IText> additional in texts)
            {
                // The width is measured from the raw key, so 210 is measured as 210° though it is
                // shown as 150°.
                SKSize measuredText = MeasureText($"{additional.Key.ToString("F0")}°", _settings.FontName,
                    _settings.FontSizeNormalInPt, FontType.Regular, FontWeight.Normal);

                // The first label and the last are always drawn.
                if (additional.Key < _settings.GammaStepSize || additional.Key >= 360 - _settings.GammaStepSize)
                {
                    Canvas.Childrens.Add(additional.Value);
                    continue;
                }

                // Below 90° and from 180° to 270°, a label yields to its lower neighbour; in the
                // other two quadrants it yields to its higher one, so labels nearer 0°, 180° and
                // 360° win. The neighbour counts whether or not it was drawn itself, and a missing
                // neighbour, as in a skipped half space, lets the label through.
                if ((additional.Key >= _settings.GammaStepSize && additional.Key < optimalDegree)
                    || (additional.Key >= 180 && additional.Key < 180 + optimalDegree))
                {
                    Landeno.PhotometrySuite.Gfx.Interface.IText valueOne = additional.Value;

                    if (!texts.ContainsKey(additional.Key - _settings.GammaStepSize))
                    {
                        Canvas.Childrens.Add(valueOne);
                        continue;
                    }

                    Landeno.PhotometrySuite.Gfx.Interface.IText valueOptimal = texts[additional.Key - _settings.GammaStepSize];
                    SKSize measuredOptimalText = MeasureText($"{(additional.Key - _settings.GammaStepSize).ToString("F0")}°", _settings.FontName,
                        _settings.FontSizeNormalInPt, FontType.Regular, FontWeight.Normal);

                    if (IsColliding(valueOne, measuredText, valueOptimal, measuredOptimalText))
                        continue;

                    Canvas.Childrens.Add(valueOne);
                    continue;
                }

                double key = additional.Key;
                if ((key >= optimalDegree && key < 180)
                    || (key >= 180 + optimalDegree && key < 360 - _settings.GammaStepSize))
                {
                    Landeno.PhotometrySuite.Gfx.Interface.IText valueOne = additional.Value;

                    if (!texts.ContainsKey(additional.Key + _settings.GammaStepSize))
                    {
                        Canvas.Childrens.Add(valueOne);
                        continue;
                    }

                    Landeno.PhotometrySuite.Gfx.Interface.IText valueOptimal = texts[additional.Key + _settings.GammaStepSize];
                    SKSize measuredOptimalText = MeasureText($"{(additional.Key + _settings.GammaStepSize).ToString("F0")}°", _settings.FontName,
                        _settings.FontSizeNormalInPt, FontType.Regular, FontWeight.Normal);

                    if (IsColliding(valueOne, measuredText, valueOptimal, measuredOptimalText))
                        continue;

                    Canvas.Childrens.Add(valueOne);
                }
            }
        }

        /// <summary>
        /// Both boxes start at the text positions and are narrowed by two space widths, so a small
        /// overlap is tolerated.
        /// </summary>
        private bool IsColliding(IText currentItem, SKSize textSize, IText otherItem, SKSize otherTextSize)
        {
            SKSize spaceSize = MeasureText(" ", _settings.FontName,
                   _settings.FontSizeNormalInPt, FontType.Regular, FontWeight.Normal);

            BoundingBox2D thisBox = new BoundingBox2D(
                currentItem.X,
                currentItem.Y,
                textSize.Width - 2 * spaceSize.Width,
                textSize.Height
                );

            BoundingBox2D otherBox = new BoundingBox2D(
                otherItem.X,
                otherItem.Y,
                otherTextSize.Width - 2 * spaceSize.Width,
                otherTextSize.Height);

            return thisBox.IsCollidingWith(otherBox);
        }

        /// <summary>
        /// Centres a box for the intensity label on its position and tests it against boxes centred
        /// on the 0° and 180° gamma label positions. Those boxes are sized like 360°, as in
        /// DrawAngles.
        /// </summary>
        private bool IsBoundingBoxCollidingForIntensity(LdcType ldcType, Point position, SKSize size)
        {
            SKSize collidingSize = MeasureText("360°", _settings.FontName,
                      _settings.FontSizeNormalInPt, FontType.Regular, FontWeight.Normal);

            double[] optimalPosition0 = GetAnglePosition(ldcType, 0, collidingSize);
            double[] optimalPosition180 = GetAnglePosition(ldcType, 180, collidingSize);

            BoundingBox2D thisBox = new BoundingBox2D(
                position.X - size.Width / 2, position.Y - size.Height / 2,
                size.Width, size.Height);

            BoundingBox2D optimalBox0 = new BoundingBox2D(
                optimalPosition0[0] - collidingSize.Width / 2,
                optimalPosition0[1] - collidingSize.Height / 2,
                collidingSize.Width,
                collidingSize.Height);

            BoundingBox2D optimalBox180 = new BoundingBox2D(
              optimalPosition180[0] - collidingSize.Width / 2,
              optimalPosition180[1] - collidingSize.Height / 2,
              collidingSize.Width,
              collidingSize.Height);

            return thisBox.IsCollidingWith(optimalBox0) || thisBox.IsCollidingWith(optimalBox180);
        }

        /// <summary>
        /// Recomputes the shared label fields for this size before asking for the position; for an
        /// angle outside the drawn half space, such as 180 in a direct chart, the position stays at
        /// 0,0.
        /// </summary>
        private double[] GetAnglePosition(LdcType ldcType, double angle, SKSize collidingSize)
        {
            InitializeAngleCalculation(collidingSize);

            double[] pos = new double[2];

            GetAngleDrawingPosition(ldcType, ref angle, ref pos[0], ref pos[1]);

            return pos;
        }

        /// <summary>
        /// Direct charts take the label radius from the space toward larger y (Height − Centre.Y),
        /// while indirect and two-sided charts take it from Centre.Y. Both subtract one text
        /// height, and the horizontal reach is Centre.X minus two thirds of a text width.
        /// </summary>
        private void InitializeAngleCalculation(SKSize size)
        {
            _distanceToVerticalBorder = size.Height;
            _distanceToHorizontalBorder = (size.Width * 2d) / 3d;

            _radiusForIndirectHalfSpace = AoI.Centre.Y - _distanceToVerticalBorder;
            _radiusForBothHalfSpaces = AoI.Centre.Y - _distanceToVerticalBorder;
            _radiusForDirectHalfSpace = AoI.Extension.Height
                                        - AoI.Centre.Y
                                        - _distanceToVerticalBorder;
            _longestHorizontalDistance = AoI.Centre.X - _distanceToHorizontalBorder;
        }

        #endregion
    }
}
