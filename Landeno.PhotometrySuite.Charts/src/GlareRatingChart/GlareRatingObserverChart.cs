/*
 * Draws one observer's glare rating rose onto a shared GlareRatingChart: an optional shaded wedge,
 * rating class circles, max and min circles, one ray per evaluated direction and an optional
 * central label holding the observer's maximum. DrawCoordinateSystem separately places degree
 * labels around the outer circle. A rating value v maps to a distance of (v − ZeroPointOffset) ×
 * Scale from the observer position. Directions are turned by RefCoordSysZRotation before being
 * made into unit vectors. The chart creates every shape and text, and the dimensions calculator
 * fits font sizes into boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Core.MathFunctions;
using System.Globalization;
using static Landeno.PhotometrySuite.Core.MathFunctions.Vector3D;

namespace Landeno.PhotometrySuite.Charts.GlareRatingChart;

public class GlareRatingObserverChart {
    GlareRatingChart _chart;
    private readonly GlareRatingDimensionsCalculator _glareRatingDimensionsCalculator;

    public GlareRatingObserverChart(GlareRatingChart chart, GlareRatingDimensionsCalculator glareRatingDimensionsCalculator) {
        _chart = chart;
        _glareRatingDimensionsCalculator = glareRatingDimensionsCalculator;
    }

    /// <summary>
    /// drawIndex adds the central maximum label and makes DrawGlareRatingClasses skip circles
    /// hidden under it. globalMax, rounded, is compared with each ray's rounded value to choose the
    /// thicker max strokes.
    /// </summary>
    public void Draw(GlareRatingChartSettings settings, GlareRatingObserverData observerData, bool drawIndex, double globalMax) {
        MutablePoint2D pos = observerData.Position;

        if (settings.HighlightAngle) {
            DrawHighlightAngle(settings, observerData);
        }

        DrawGlareRatingClasses(settings, observerData, drawIndex);

        StrokeAndFillStyle circlemax = _chart.CreateStrokeAndFill(
            settings.CircleLineWidth,
            settings.MaxValueColor,
            LandenoColors.Transparent);

        StrokeAndFillStyle circlemin = _chart.CreateStrokeAndFill(
            settings.CircleLineWidth,
            settings.MinValueColor,
            LandenoColors.Transparent);

        IStrokeStyle strokewhite = _chart.CreateStroke(settings.LineWidth, settings.LineColor);
        IStrokeStyle strokewhiteMax = _chart.CreateStroke(settings.LineWidthMax, settings.LineColor);

        IStrokeStyle strokeRed = _chart.CreateStroke(settings.CriticalLineWidth, settings.CriticalColor);

        // Dashes and gaps are each 3% of Radius, so a Radius of 100 gives 3 units each.
        DashArray criticalLineDash = _chart.CreateDashArray(.03 * settings.Radius, .03 * settings.Radius);
        IStrokeStyle strokeRedDash = _chart.CreateStroke(settings.CriticalLineWidth, settings.CriticalColor, criticalLineDash);

        IStrokeStyle strokeRedMax = _chart.CreateStroke(settings.LineWidthMax, settings.CriticalColor);
        IStrokeStyle strokeRedMaxDash = _chart.CreateStroke(settings.LineWidthMax, settings.CriticalColor, criticalLineDash);

        if (settings.ShowMax) {
            _chart.CreateCircle(pos, settings.Radius, circlemax);
        }

        if (settings.ShowMin) {
            // The radius is clamped at zero and truncated to int; e.g. MinValue 18,
            // ZeroPointOffset 10 and Scale 5 give 40.
            _chart.CreateCircle(pos, Math.Max(0, (int)((observerData.MinValue - settings.ZeroPointOffset) * settings.Scale)), circlemin);
        }

        GlareRatingCalcResult glareRatingCalcResult = observerData.GlareRatingCalcResult;
        double observerMax = observerData.GlareRatingCalcResult.GlareRatingValues.Max();
        // Zip pairs values and directions by index and stops at the end of the shorter sequence.
        var valDirPairs =
            glareRatingCalcResult.GlareRatingValues.Zip(glareRatingCalcResult.Directions, (first, second) => new Tuple<double, double>(first, second))
            .ToList();
        double maxVal = valDirPairs.Max(v => v.Item1);
        var criticalLineMaxLength = settings.CriticalLineLength;

        foreach (var tuple in valDirPairs) {
            var value = tuple.Item1;
            var dir = GetDirectionVec(tuple.Item2 + settings.RefCoordSysZRotation);

            var roundedValue = Math.Round(value, MidpointRounding.AwayFromZero);
            if (value > settings.ZeroPointOffset) {

                // The test uses the rounded value, so against a critical value of 19 a value of
                // 19.4 stays solid, while 19.5 rounds to 20 and becomes critical.
                bool renderCriticalLine = roundedValue > observerData.CriticalValue;
                // The thick stroke needs both conditions: the rounded value matches the rounded
                // global maximum, and the raw value matches this observer's own maximum.
                bool isObserverMax = value > settings.ZeroPointOffset && MathToolBox.ApproxEquals(Math.Round(globalMax, MidpointRounding.AwayFromZero), roundedValue, 0.01) && MathToolBox.ApproxEquals(observerMax, value);

                if (renderCriticalLine) {
                    // The solid part ends on the critical circle; e.g. CriticalValue 19,
                    // ZeroPointOffset 10 and Scale 5 place it 45 units from the center.
                    Vector3D criticalCirclePoint = (observerData.CriticalValue - settings.ZeroPointOffset) * settings.Scale * dir;
                    Vector3D dashLineBasePoint = new Vector3D(pos.X, pos.Y, 0) + criticalCirclePoint;

                    // The dashed length scales with value / maxVal, e.g. 22.4 / 25 ×
                    // CriticalLineLength 20 = 17.92 units. Only when maxVal is about zero does the
                    // plain excess over CriticalValue remain.
                    var relExceedCriticalLineLength = value - observerData.CriticalValue;
                    if (!MathToolBox.ApproxZero(maxVal)) {
                        relExceedCriticalLineLength = (value / maxVal) * criticalLineMaxLength;
                    }
                    Vector3D dashLineEndPoint = dashLineBasePoint + (relExceedCriticalLineLength) * dir;

                    MutablePoint2D end = new MutablePoint2D((int)dashLineEndPoint.X, (int)dashLineEndPoint.Y);
                    MutablePoint2D dashLineBasePointCanvas = new MutablePoint2D((int)dashLineBasePoint.X, (int)dashLineBasePoint.Y);

                    _chart.CreateLine(pos, dashLineBasePointCanvas, isObserverMax ? strokeRedMax : strokeRed);
                    _chart.CreateLine(dashLineBasePointCanvas, end,
                        isObserverMax ? strokeRedMaxDash : strokeRedDash);
                } else {
                    // A non-critical ray is a single solid line; e.g. value 15 with offset 10 and
                    // Scale 5 is 25 units long.
                    Vector3D start = new Vector3D(pos.X, pos.Y, 0) + (value - settings.ZeroPointOffset) * settings.Scale * dir;
                    _chart.CreateLine(pos, new MutablePoint2D((int)start.X, (int)start.Y), isObserverMax ? strokewhiteMax : strokewhite);
                }
            }
        }

        if (drawIndex) {
            DrawObserverMaxValue(settings, observerData, pos, globalMax);
        }
    }

    /// <summary>
    /// Returns (cos, sin, 0) for an angle in radians, e.g. π/2 gives (0, 1, 0); the vector already
    /// has unit length before Normalize.
    /// </summary>
    private static Vector3D GetDirectionVec(double direction) {
        var x = Math.Cos(direction);
        var y = Math.Sin(direction);

        Vector3D dir = new Vector3D(x, y, 0);

        Normalize(dir);

        return dir;
    }

    /// <summary>
    /// A quarter of Radius, e.g. 25 for a Radius of 100. This radius sizes the central label and
    /// also sets which class circles get skipped.
    /// </summary>
    private static double GetObserverMaxValCircleRadius(GlareRatingChartSettings settings) => settings.Radius / 4d;

    private void DrawObserverMaxValue(GlareRatingChartSettings settings, GlareRatingObserverData observerData,
        MutablePoint2D centerPos, double globalMax) {
        // Rounding is half away from zero. If the observer's maximum is below ZeroPointOffset,
        // both strings become the fixed "<10" text.
        double observerMax = Math.Round(observerData.GlareRatingCalcResult.GlareRatingValues.Max(), MidpointRounding.AwayFromZero);
        string txt = observerMax < settings.ZeroPointOffset ? "<10" : $"{observerMax:0}";
        string globalMaxStr = observerMax < settings.ZeroPointOffset ? "<10" : $"{Math.Round(globalMax, MidpointRounding.AwayFromZero):0}";
        // Comparing the formatted strings compares rounded integers, e.g. an observer maximum of
        // 23.6 and a global maximum of 24.2 both print 24 and count as the global maximum.
        bool isGlobalMax = settings.HighlightGlobalMax && observerMax > settings.ZeroPointOffset && txt.Equals(globalMaxStr);

        StrokeAndFillStyle circlemax = _chart.CreateStrokeAndFill(
            settings.CircleLineWidth,
            settings.LineColor,
            LandenoColors.White);

        StrokeAndFillStyle circlemaxHighlightGlobalMax = _chart.CreateStrokeAndFill(
            settings.CircleLineWidth,
            settings.LineColor,
            settings.HighlightAngleColor);

        var obsMaxValCircleRadius = GetObserverMaxValCircleRadius(settings);
        // This is the side of the square inscribed in the label circle, 2r/√2; r = 25 gives about
        // 35.36 units before canvas conversion.
        float maxSize = _chart.ToCanvas(2 * obsMaxValCircleRadius / Math.Sqrt(2));

        Size2D textsize = new Size2D(maxSize, maxSize);
        // Bold marks the global maximum, and the text turns CriticalColor only if that maximum
        // also exceeds CriticalValue.
        var textStyle = new TextStyle() {
            TextAlignment = Core.DataInterface.TextAlignment.Center,
            VerticalTextAlignment = Core.DataInterface.VerticalTextAlignment.Middle,
            FontWeight = isGlobalMax ? Core.DataInterface.FontWeight.Bold : Core.DataInterface.FontWeight.Regular,
            FontColor = isGlobalMax && observerMax > observerData.CriticalValue ? settings.CriticalColor : LandenoColors.Black,
            Background = LandenoColors.White
        };
        _glareRatingDimensionsCalculator.OptimizeFontSize(txt, textStyle, textsize);

        _chart.CreateCircle(centerPos, (int)obsMaxValCircleRadius, isGlobalMax ? circlemaxHighlightGlobalMax : circlemax);
        _chart.CreateText(txt, centerPos, textStyle);
    }

    /// <summary>
    /// Fills the part of the outer circle running from the largest direction round to the smallest
    /// direction plus a full turn, i.e. the range the evaluated directions do not span, turned by
    /// RefCoordSysZRotation.
    /// </summary>
    private void DrawHighlightAngle(GlareRatingChartSettings chartData, GlareRatingObserverData observerData) {
        MutablePoint2D pos = observerData.Position;
        StrokeAndFillStyle fillhighlightAngle = _chart.CreateStrokeAndFill(
            chartData.CircleLineWidth,
            chartData.HighlightAngleColor,
            chartData.HighlightAngleColor);

        var glareRatingCalcResult = observerData.GlareRatingCalcResult;
        var startAngleRad = glareRatingCalcResult.Directions.Min() + chartData.RefCoordSysZRotation;
        var endAngleRad = glareRatingCalcResult.Directions.Max() + chartData.RefCoordSysZRotation;

        // A span of about zero or about a full turn draws nothing; an exact full turn already
        // becomes zero through the modulo.
        var angleDiff = (endAngleRad - startAngleRad) % (2 * Math.PI);
        if (MathToolBox.ApproxEquals(angleDiff, 2 * Math.PI, 0.001) || MathToolBox.ApproxZero(angleDiff, 0.001)) {
            return;
        }

        // Lifts the start by whole turns until it is no longer below the end, so the loop below
        // can walk downward. E.g. directions 0.5 to 2.0 rad give a start of about 6.783.
        while (startAngleRad < endAngleRad) {
            startAngleRad += (2 * Math.PI);
        }

        List<MutablePoint2D> vertices = new List<MutablePoint2D>();

        // Steps of 0.01 rad along the outer circle; the example above yields about 479 vertices,
        // truncated to int.
        for (double angleRad = startAngleRad; angleRad >= endAngleRad; angleRad -= 0.01) {
            Vector3D direction = GetDirectionVec(angleRad);
            Vector3D v1 = new Vector3D(pos.X, pos.Y, 0) + chartData.Radius * direction;
            vertices.Add(new MutablePoint2D((int)v1.X, (int)v1.Y));
        }

        if (!(MathToolBox.ApproxEquals(endAngleRad, 2 * Math.PI) && MathToolBox.ApproxZero(startAngleRad))) {
            vertices.Add(pos);
        }

        _chart.CreatePolygon(vertices.ToArray(), fillhighlightAngle);
    }

    private void DrawGlareRatingClasses(GlareRatingChartSettings settings,
        GlareRatingObserverData observerData,
        bool drawIndex) {
        if (observerData.CriticalValue > 60) {
            return;
        }

        MutablePoint2D pos = observerData.Position;

        List<double> glareRatingClasses = [13, 16, 19, 22, 25, 28];
        // Half the class radius is used only to size the labels; the circles themselves use the
        // full radius. E.g. ZeroPointOffset 10, Scale 5 and CriticalValue 20 keep classes 13, 16
        // and 19, with limits 7.5, 15 and 22.5.
        var radiusLimits = glareRatingClasses
            .Where(c => c < observerData.CriticalValue)
            .Select(c => (c - settings.ZeroPointOffset) * settings.Scale/2)
            .ToArray();

        if (radiusLimits.Any()) {
            // The label box is the smallest of Radius minus the first limit and the gaps between
            // neighbouring limits. With Radius 100, the example gives min(92.5, 7.5, 7.5) = 7.5.
            double diameter = _chart.ToCanvas(settings.Radius - radiusLimits[0]);
            for (var i = 0; i < radiusLimits.Length - 1; i++) {
                diameter = Math.Min(_chart.ToCanvas(Math.Abs(radiusLimits[i + 1] - radiusLimits[i])), diameter);
            }
            var baseTextStyle = new TextStyle() {
                TextAlignment = Core.DataInterface.TextAlignment.Center,
                VerticalTextAlignment = Core.DataInterface.VerticalTextAlignment.Middle
            };

            Size2D basetextsize = new Size2D((float)diameter, (float)diameter);
            // The font is fitted once to the largest class text, and the returned height sets the
            // label offset for every class.
            var maxVal = $"{glareRatingClasses.Last():F0}";
            Size2D maxGlareTextSize = _glareRatingDimensionsCalculator.OptimizeFontSize(maxVal, baseTextStyle, basetextsize);
            var glareClasses = glareRatingClasses
                .Where(c => c < observerData.CriticalValue);

            foreach (var glareClass in glareClasses) {
                double circleRadius = (glareClass - settings.ZeroPointOffset) * settings.Scale;
                // With the central label drawn, circles no larger than Radius / 4 would lie inside
                // the label circle, so they are skipped.
                if (drawIndex && GetObserverMaxValCircleRadius(settings) >= circleRadius) {
                    continue;
                }

                // The label keeps the center's X; its Y is moved back by the circle radius plus
                // twice the fitted label height.
                var posShifted = new MutablePoint2D(pos.X, (int)(pos.Y - circleRadius - maxGlareTextSize.Height*2));

                StrokeAndFillStyle circle = _chart.CreateStrokeAndFill(
                    settings.CircleLineWidth,
                    settings.LimitCircleColor,
                    LandenoColors.Transparent);
                _chart.CreateCircle(pos, (int)circleRadius, circle);
                _chart.CreateText($"{glareClass:F0}", posShifted, baseTextStyle);

            }
        }
    }

    /// <summary>
    /// Places degree labels outside the outer circle at 0° and every 30°, plus the smallest and
    /// largest evaluated directions. Grid labels within 15° of either end direction are left out.
    /// </summary>
    public void DrawCoordinateSystem(GlareRatingChartSettings settings, GlareRatingObserverData observerData) {
        MutablePoint2D pos = observerData.Position;
        GlareRatingCalcResult glareRatingCalcResult = observerData.GlareRatingCalcResult;

        // All labels share one font, fitted to a three-digit sample string in a square of Radius /
        // 10.
        var simmulatedMaxText = $"{666:F0}";
        int textSize = _chart.ToCanvas(settings.Radius / 10d);
        Size2D textSizeAngle = new Size2D(textSize, textSize);
        var textStyle = new TextStyle() {
            FontColor = LandenoColors.Black,
            Background = LandenoColors.White,
            TextAlignment = Core.DataInterface.TextAlignment.Center
        };
        _glareRatingDimensionsCalculator.OptimizeFontSize(simmulatedMaxText, textStyle, textSizeAngle);

        List<double> directionsRadForAngleText = new List<double>();
        var minDirRad = glareRatingCalcResult.Directions.Min();
        var maxDirRad = glareRatingCalcResult.Directions.Max();
        var minDirDegree = MathToolBox.RadianToDegree(minDirRad);
        var maxDirDegree = MathToolBox.RadianToDegree(maxDirRad);

        if (!MathToolBox.ApproxEquals(0, minDirDegree, 15) &&
            !MathToolBox.ApproxEquals(0, maxDirDegree, 15) &&
            !MathToolBox.ApproxEquals(360, minDirDegree, 15) &&
            !MathToolBox.ApproxEquals(360, maxDirDegree, 15)) {
            directionsRadForAngleText.Add(0);
        }

        // E.g. directions from 40° to 200° keep 0° and every step except 30° and 210°, then add
        // 40° and 200°, giving twelve labels.
        for (double angleDeg = 30; angleDeg < 360; angleDeg += 30) {
            if (!MathToolBox.ApproxEquals(angleDeg, minDirDegree, 15) &&
                !MathToolBox.ApproxEquals(angleDeg, maxDirDegree, 15)) {
                directionsRadForAngleText.Add(angleDeg.ToRadian());
            }
        }
        directionsRadForAngleText.Add(minDirRad);
        directionsRadForAngleText.Add(maxDirRad);

        foreach (double angleInRadiant in directionsRadForAngleText) {
            DrawAngle(settings, angleInRadiant, pos, textStyle);
        }
    }

    private void DrawAngle(GlareRatingChartSettings settings, double angle, MutablePoint2D centerPos,
        TextStyle textStyle) {
        // Placement uses the angle turned by both rotations and brought into [0, 2π), since C#'s %
        // keeps the dividend's sign. The text shows the unturned angle, e.g. 90° with a total
        // rotation of −120° sits at 330° but reads 90°.
        double rotationOffset = settings.BuildingRotation + settings.RefCoordSysZRotation;
        double directionRad = (angle + rotationOffset) % (2 * Math.PI);
        if (directionRad < 0) {
            directionRad += 2 * Math.PI;
        }
        double directionDeg = (angle % (2 * Math.PI)).ToDegree();
        // An angle just below a full turn would print as 360, so it is shown as 0.
        if (MathToolBox.ApproxEquals(directionDeg, 360, 1e-05)) {
            directionDeg = 0;
        }

        string angleText = string.Format(CultureInfo.InvariantCulture, "{0:F0}", directionDeg) + "°";
        var angleTextSize = Chart.MeasureText(angleText, textStyle);
        Vector3D insertPoint = CalculateTextInsertPoint((double)directionRad, settings.Radius, centerPos, angleTextSize);

        _chart.CreateText(angleText, new MutablePoint2D((int)insertPoint.X, (int)insertPoint.Y), textStyle);
    }

    /// <summary>
    /// Finds where the ray at directionRad meets an ellipse with semi-axes a = radius + text width
    /// and b = radius + text height, both in chart units. It uses x = a·b / √(b² + a²·tan²θ) and y
    /// = x·tanθ. Because x comes out non-negative, angles in (π/2, 3π/2] are mirrored through the
    /// center. E.g. θ = 0 gives (a, 0), and near π/2 the result approaches (0, b).
    /// </summary>
    private Vector3D CalculateTextInsertPoint(double directionRad, double circleRadius, MutablePoint2D centerPos, Size2D textSize) {
        var textSizeHalbWidth = _chart.FromCanvas(textSize.Width);
        var textSizeHalbHeight = _chart.FromCanvas(textSize.Height);
        var offsetX = circleRadius + textSizeHalbWidth * 1;
        var offsetY = circleRadius + textSizeHalbHeight * 1;
        var n = Math.Tan(directionRad);
        var n2 = Math.Sqrt(Math.Pow(offsetY, 2) + Math.Pow(offsetX, 2) * Math.Pow(n, 2));
        double x = offsetX * offsetY / n2;
        double y = offsetX * offsetY * n / n2;
        if (directionRad is > Math.PI / 2 and <= 1.5 * Math.PI) {
            x = -x;
            y = -y;
        }

        Vector3D insertPoint = new Vector3D(centerPos.X + x, centerPos.Y + y, 0);
        return insertPoint;
    }
}
