/*
 * Draws one observer's glare rating figure onto a shared GlareRatingChart: an optional shaded
 * sector, circles for the rating classes below the critical value, one ray per rated direction,
 * and an optional badge holding the rounded maximum. A rating v is drawn at (v − ZeroPointOffset)
 * × Scale from the observer position. Ray directions are turned by RefCoordSysZRotation.
 * DrawCoordinateSystem places compass labels on an ellipse just outside the circle of radius
 * Radius.
 */
using System;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Charts.DataInterface.GlareRatingChart;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Module;
using Vector3D = Landeno.PhotometrySuite.Core.MathFunctions.Vector3D;
using Point2D = Landeno.PhotometrySuite.Gfx.Interface.Point2D;
using Math = System.Math;

namespace Landeno.PhotometrySuite.Charts.GlareRatingChart;

internal class GlareRatingObserverChart
{
    private GlareRatingChart _chart;
    private GlareRatingDimensionsCalculator _dimensionsCalculator;

    public GlareRatingObserverChart(GlareRatingChart chart, GlareRatingDimensionsCalculator glareRatingDimensionsCalculator)
    {
        _chart = chart;
        _dimensionsCalculator = glareRatingDimensionsCalculator;
    }

    /// <summary>
    /// Steps run in this order: sector, class circles, outer and minimum circles, rays, badge.
    /// globalMax is the largest rating of all the observers being compared. Empty rating values
    /// make the Max calls throw.
    /// </summary>
    public void Draw(IGlareRatingChartSettings settings, IGlareRatingObserverData observerData, bool drawIndex, double globalMax)
    {
        Point2D position = observerData.Position;

        if (settings.HighlightAngle)
        {
            DrawHighlightAngle(settings, observerData);
        }

        DrawGlareRatingClasses(settings, observerData, drawIndex);

        var circleStyle = _chart.CreateStrokeAndFill(settings.CircleLineWidth, settings.MaxValueColor, LandenoColors.Transparent);
        var minCircleStyle = _chart.CreateStrokeAndFill(settings.CircleLineWidth, settings.MinValueColor, LandenoColors.Transparent);
        var lineStyle = _chart.CreateStroke(settings.LineWidth, settings.LineColor);
        var lineStyleMax = _chart.CreateStroke(settings.LineWidthMax, settings.LineColor);
        var lineStyleCritical = _chart.CreateStroke(settings.CriticalLineWidth, settings.CriticalColor);
        // Dash and gap are each 0.03 × Radius.
        var dashArray = _chart.CreateDashArray(0.03 * settings.Radius, 0.03 * settings.Radius);
        var lineStyleCriticalDashed = _chart.CreateStroke(settings.CriticalLineWidth, settings.CriticalColor, dashArray);
        var lineStyleCriticalMax = _chart.CreateStroke(settings.LineWidthMax, settings.CriticalColor);
        var lineStyleCriticalDashedMax = _chart.CreateStroke(settings.LineWidthMax, settings.CriticalColor, dashArray);
        if (settings.ShowMax)
        {
            _chart.CreateCircle(position, settings.Radius, circleStyle);
        }

        if (settings.ShowMin)
        {
            // Uses the same value-to-length mapping as the rays, truncated to int and clamped at
            // zero, so with positive Scale a MinValue at or below ZeroPointOffset gives radius 0.
            _chart.CreateCircle(
                position: position,
                radius: Math.Max(0, (int)((observerData.MinValue - settings.ZeroPointOffset) * settings.Scale)),
                style: minCircleStyle);
        }

        var rating = observerData.GlareRatingCalcResult;
        // Taken over all values, while max below covers only the zipped pairs.
        double globalMaxSub = observerData.GlareRatingCalcResult.GlareRatingValues.Max();
        // Zip pairs values with directions by index and stops at the shorter sequence.
        var observerGlareRatingData = rating.GlareRatingValues.Zip(rating.Directions, (first, second) => new Tuple<double, double>(first, second)).ToList();

        var max = observerGlareRatingData.Max(v => v.Item1);

        // Distance over the maximum ratings observer must travel in m
        var observerDistancePerMaxRating = settings.CriticalLineLength;

        foreach (var dataPoint in observerGlareRatingData)
        {
            var dataVal = dataPoint.Item1;

            // Angle position of TiL value + recieved angle from canvas rotation (must also be reacted in draw coord system)
            var direction = GetDirectionVec(dataPoint.Item2 + settings.RefCoordSysZRotation);
            // Rounded the same way as the badge text, e.g. 22.5 becomes 23, which is critical when
            // CriticalValue is 22.
            var roundGlareRating = Math.Round(dataVal, MidpointRounding.AwayFromZero);
            var critIndicator = roundGlareRating > observerData.CriticalValue;
            // Marks the peak ray: above the offset, equal to this observer's maximum, and equal to
            // the rounded globalMax within 0.01. Only the peak ray gets the LineWidthMax styles.
            var exceedValueIndicator = dataVal > settings.ZeroPointOffset
                                       && MathToolBox.ApproxEquals(Math.Round(globalMax, MidpointRounding.AwayFromZero),
                                           roundGlareRating, 0.01)
                                            && MathToolBox.ApproxEquals(globalMaxSub, dataVal);

            // Ratings at or below ZeroPointOffset get no ray.
            if (dataVal > settings.ZeroPointOffset)
            {
                if (critIndicator)
                {
                    var elongationOfLineByCriticalValue = (observerData.CriticalValue - settings.ZeroPointOffset) * settings.Scale * direction;
                    var positionOfObserverCriticalPoint = new Vector3D(position.X, position.Y, 0) + elongationOfLineByCriticalValue;
                                                      
                    // The excess over CriticalValue is used only when max is about zero. Otherwise
                    // the dashed part is dataVal / max × CriticalLineLength, e.g. 25 / 30 × 60 =
                    // 50, and is not multiplied by Scale.
                    var deltaGlareRating = dataVal - observerData.CriticalValue;
                    if (!MathToolBox.ApproxZero(max))
                    {
                        deltaGlareRating = dataVal / max * observerDistancePerMaxRating;
                    }

                    var positionOfDimmedCriticalLine = positionOfObserverCriticalPoint + (deltaGlareRating * direction);
                    Point2D dimmedPoint = new Point2D((int)positionOfDimmedCriticalLine.X, (int)positionOfDimmedCriticalLine.Y);
                    Point2D positionOfCriticalPoint = new Point2D((int)positionOfObserverCriticalPoint.X, (int)positionOfObserverCriticalPoint.Y);
                    _chart.CreateLine(position, positionOfCriticalPoint, exceedValueIndicator ? lineStyleCriticalMax : lineStyleCritical);
                    _chart.CreateLine(positionOfCriticalPoint, dimmedPoint, exceedValueIndicator ? lineStyleCriticalDashedMax : lineStyleCriticalDashed);
                }
                else
                {
                    var endPointOfNormalLine = (new Vector3D(position.X, position.Y, 0)) + ((dataVal - settings.ZeroPointOffset) * settings.Scale * direction);

                    _chart.CreateLine(position, new Point2D((int)endPointOfNormalLine.X, (int)endPointOfNormalLine.Y), exceedValueIndicator ? lineStyleMax : lineStyle);
                }
            }
        }

        if (drawIndex)
        {
            DrawObserverMaxValue(settings, observerData, position, globalMax);
        }
    }

    /// <summary>
    /// (cos a, sin a, 0) has length one for any angle a in radians.
    /// </summary>
    private static Vector3D GetDirectionVec(double direction)
    {
        var xDir = Math.Cos(direction);
        var yDir = Math.Sin(direction);
        Vector3D retVal = new Vector3D(xDir, yDir, 0);
        Vector3D.Normalize(retVal);
        return retVal;
    }

    /// <summary>
    /// DrawGlareRatingClasses also uses this radius to skip rings that are no larger than the
    /// badge.
    /// </summary>
    private static double GetObserverMaxValCircleRadius(IGlareRatingChartSettings settings)
    {
        return settings.Radius / 4.0;
    }

    private void DrawObserverMaxValue(IGlareRatingChartSettings settings, IGlareRatingObserverData observerData, Point2D centerPos, double globalMax)
    {
        var localMaxRounded = Math.Round(observerData.GlareRatingCalcResult.GlareRatingValues.Max(), MidpointRounding.AwayFromZero);
        // If the rounded local maximum is below ZeroPointOffset, both texts become "<10".
        string sLocalMax = localMaxRounded < settings.ZeroPointOffset ? "<10" : $"{localMaxRounded:0}";
        string sGlobalMax = localMaxRounded < settings.ZeroPointOffset ? "<10" : $"{Math.Round(globalMax, MidpointRounding.AwayFromZero):0}";
        // Example: a local maximum of 24.6 and a global one of 25.4 both print "25" and are
        // highlighted.
        var highlightCrit = settings.HighlightGlobalMax && localMaxRounded > settings.ZeroPointOffset && sLocalMax.Equals(sGlobalMax);
        var black = _chart.CreateStrokeAndFill(settings.CircleLineWidth, settings.LineColor, LandenoColors.White);
        var critical = _chart.CreateStrokeAndFill(settings.CircleLineWidth, settings.LineColor, settings.HighlightAngleColor);
        double radius = GetObserverMaxValCircleRadius(settings);
        // Side of the square inscribed in the badge circle, 2r/√2 = r√2, in canvas units.
        float circleDimensions = _chart.ToCanvas((2 * radius) / Math.Sqrt(2));
        var size = new SkiaSharp.SKSize(circleDimensions, circleDimensions);
        TextStyle textStyle = new TextStyle()
        {
            TextAlignment = TextAlignment.Center,
            VerticalTextAlignment = VerticalTextAlignment.Center,
            FontWeight = (highlightCrit ? FontWeight.Bold : FontWeight.Regular),
            FontColor = (highlightCrit && localMaxRounded > observerData.CriticalValue
                ? settings.CriticalColor
                : LandenoColors.Black),
            Background = LandenoColors.White
        };
        _dimensionsCalculator.OptimizeFontSize(sLocalMax, textStyle, size);
        _chart.CreateCircle(centerPos, (int)radius, highlightCrit ? critical : black);
        _chart.CreateText(sLocalMax, centerPos, textStyle);
    }

    /// <summary>
    /// Fills a fan of radius Radius around the observer. Nothing is drawn when the rotated spread
    /// is about zero or a full turn, within 0.001 rad.
    /// </summary>
    private void DrawHighlightAngle(IGlareRatingChartSettings chartData, IGlareRatingObserverData observerData)
    {
        var position = observerData.Position;
        var style = _chart.CreateStrokeAndFill(chartData.CircleLineWidth, chartData.HighlightAngleColor, chartData.HighlightAngleColor);
        var rating = observerData.GlareRatingCalcResult;
        double minAngle = rating.Directions.Min() + chartData.RefCoordSysZRotation;
        double maxAngle = rating.Directions.Max() + chartData.RefCoordSysZRotation;

        // Avoid crossing 0°
        double diff = (maxAngle - minAngle) % (2 * Math.PI);
        if (MathToolBox.ApproxEquals(diff, (2 * Math.PI), 0.001) || MathToolBox.ApproxZero(diff, 0.001))
            return;

        // Raises minAngle by whole turns until it is not below maxAngle; e.g. min 0.5 and max 2.0
        // give a start of about 6.78.
        while (minAngle < maxAngle)
            minAngle += 2 * Math.PI;

        // initially, make a pac out of the two max/min glare rating values
        var points = new System.Collections.Generic.List<Point2D>();
        // Counts down in steps of 0.01 rad; the example above gives about 479 rim points, the last
        // up to 0.01 short of maxAngle.
        for (double i = minAngle; i >= maxAngle; i -= 0.01)
        {
            // center off the angle
            Vector3D middleAngleDirection = GetDirectionVec(i);
            Vector3D middleAnglePoint = new Vector3D(position.X, position.Y, 0) + chartData.Radius * middleAngleDirection;
            points.Add(new Point2D((int)middleAnglePoint.X, (int)middleAnglePoint.Y));
        }

        // The observer position closes the rim into a wedge. It is left out only when maxAngle is
        // about 2π and minAngle is about zero.
        if (!MathToolBox.ApproxEquals(maxAngle, (2 * Math.PI)) || !MathToolBox.ApproxZero(minAngle))
            points.Add(position);
        _chart.CreatePolygon(
            points: points.ToArray(),
            style: style);
    }

    private void DrawGlareRatingClasses(IGlareRatingChartSettings settings, IGlareRatingObserverData observerData, bool drawIndex)
    {
        // Classes are drawn only for CriticalValue up to 60, and only the limits below it.
        if (observerData.CriticalValue > 60)
            return;

        var center = observerData.Position;
        System.Collections.Generic.List<double> limits = new System.Collections.Generic.List<double>() { 13, 16, 19, 22, 25, 28 };
        // Half-radii are used only to size the font. Example: offset 10, Scale 2 and CriticalValue
        // 20 keep 13, 16 and 19, which gives 3, 6 and 9.
        double[] radii = limits.Where(c => c < observerData.CriticalValue).Select(c => (c - settings.ZeroPointOffset) * settings.Scale / 2.0).ToArray();
        
        if (!radii.Any())
            return;

        // The font box is the smallest of Radius minus the first half-radius and the gaps between
        // neighbouring half-radii, so a label fits between rings.
        double minStepSize = _chart.ToCanvas(settings.Radius - radii[0]);
        for (int i = 0; i < radii.Length - 1; i++)
        {
            minStepSize = Math.Min(_chart.ToCanvas(Math.Abs(radii[i + 1] - radii[i])), minStepSize);
        }

        TextStyle textStyle = new TextStyle()
        {
            TextAlignment = TextAlignment.Center,
            VerticalTextAlignment = VerticalTextAlignment.Center
        };
        var fontSize = new SkiaSharp.SKSize((float)minStepSize, (float)minStepSize);
        string exampleString = $"{28:F0}";
        // Its measured height sets how far each label sits from its ring.
        var result = _dimensionsCalculator.OptimizeFontSize(exampleString, textStyle, fontSize);

        foreach (var limit in limits.Where(c => c < observerData.CriticalValue))
        {
            double r = (limit - settings.ZeroPointOffset) * settings.Scale;
            // When the badge is drawn, rings no larger than its radius are skipped, along with
            // their labels.
            if (drawIndex && GetObserverMaxValCircleRadius(settings) >= r)
                continue;

            // The label sits on the observer's vertical line, r plus twice the text height below
            // center.Y.
            Point2D drawCenterPosition = new Point2D(center.X, (int)(center.Y - r - (result.Height * 2)));
            var drawStyle = _chart.CreateStrokeAndFill(
                    settings.CircleLineWidth,
                    settings.LimitCircleColor,
                    LandenoColors.Transparent);
            _chart.CreateCircle(
                position: center,
                radius: (int)r,
                style: drawStyle
            );
            _chart.CreateText($"{limit:F0}", drawCenterPosition, textStyle);
        }
    }

    /// <summary>
    /// Compass labels show unrotated angles, but DrawAngle places them after rotation. Empty
    /// Directions make Min and Max throw.
    /// </summary>
    public void DrawCoordinateSystem(IGlareRatingChartSettings settings, IGlareRatingObserverData observerData)
    {
        Point2D centerPos = observerData.Position;
        var rating = observerData.GlareRatingCalcResult;
        // The font is fitted so a three-digit sample fits a square one tenth of Radius wide.
        string sMeasureText = $"{666:F0}";
        int textSize = _chart.ToCanvas(settings.Radius / 10);
        var textSizeVec = new SkiaSharp.SKSize(textSize, textSize);
        TextStyle textStyle = new TextStyle()
        {
            FontColor = LandenoColors.Black,
            Background = LandenoColors.White,
            TextAlignment = TextAlignment.Center
        };
        _dimensionsCalculator.OptimizeFontSize(sMeasureText, textStyle, textSizeVec);

        System.Collections.Generic.List<double> drawAnglesInRad = new System.Collections.Generic.List<double>();
        double minAngle = rating.Directions.Min();
        double maxAngle = rating.Directions.Max();

        // Define angles for drawing the compass circle
        int angleDrawingIntervals = 30;
        double minDrawAngle = MathToolBox.RadianToDegree(minAngle);
        double maxDrawAngle = MathToolBox.RadianToDegree(maxAngle);
        
        // Avoid crossing 360°-0°
        if (!MathToolBox.ApproxEquals(0, minDrawAngle, 15)
                && !MathToolBox.ApproxEquals(0, maxDrawAngle, 15)
                && !MathToolBox.ApproxEquals(360, minDrawAngle, 15)
                && !MathToolBox.ApproxEquals(360, maxDrawAngle, 15))
            drawAnglesInRad.Add(0);
        
        // Example: with min 100° and max 250°, 90 and 240 are dropped, and 100 and 250 are added
        // after the loop.
        for (double angle = angleDrawingIntervals; angle < 360; angle += angleDrawingIntervals)
        {
            if (MathToolBox.ApproxEquals(angle, minDrawAngle, 15) ||
                MathToolBox.ApproxEquals(angle, maxDrawAngle, 15))
                continue;

            drawAnglesInRad.Add(MathToolBox.DegreeToRadian(angle));
        }

        drawAnglesInRad.Add(minAngle);
        drawAnglesInRad.Add(maxAngle);

        // Draw all angles
        foreach (var angle in drawAnglesInRad)
            DrawAngle(settings, angle, centerPos, textStyle);
    }

    private void DrawAngle(IGlareRatingChartSettings settings, double angle, Point2D centerPos, TextStyle textStyle)
    {
        // Angles are in rad
        double drawRotationOffset = settings.BuildingRotation + settings.RefCoordSysZRotation;
        // The remainder of a double keeps its sign, so adding 2π and taking the remainder again
        // maps into [0, 2π), e.g. −π/2 becomes 3π/2.
        double newAngle = ((angle + drawRotationOffset) % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
        double textAngle = MathToolBox.RadianToDegree(angle % (2 * Math.PI));

        // A value just under 360 would print as 360.
        if (MathToolBox.ApproxEquals(textAngle, 360,0.00001))
            textAngle = 0;
        
        var txt = string.Format(CultureInfo.InvariantCulture, "{0:F0}", textAngle) + "°";
        var size = Chart.MeasureText(txt, textStyle);
        Vector3D drawPos = CalculateTextInsertPoint(newAngle, settings.Radius, centerPos, size);
        _chart.CreateText(txt, new Point2D((int)drawPos.X, (int)drawPos.Y), textStyle);
    }

    /// <summary>
    /// Calculates the insert point of a text, so that the text is written next to the highest, lowest, lefter and righter position of the viewing sphere
    /// </summary>
    /// <param name="directionRad">direction of query, consider rotation</param>
    /// <param name="circleRadius">Radius of viewing sphere</param>
    /// <param name="centerPos">Center of viewing sphere</param>
    /// <param name="textSize">Size of text to draw</param>
    /// <returns>Insert point of text</returns>
    private Vector3D CalculateTextInsertPoint(double directionRad, double circleRadius, Point2D centerPos, SkiaSharp.SKSize textSize)
    {
        // Transform text size to chart scale
        var txtSizeValueScaleWidth = _chart.FromCanvas(textSize.Width);
        var txtSizeValueScaleHeight = _chart.FromCanvas(textSize.Height);

        // Add some space between text and circle 
        double width = (circleRadius + (txtSizeValueScaleWidth * 1));
        double height = (circleRadius + (txtSizeValueScaleHeight * 1));
        double factor = Math.Tan(directionRad);
        var helpVal = Math.Sqrt(Math.Pow(height, 2) + (Math.Pow(width, 2) * Math.Pow(factor, 2)));

        // This is the ellipse point with half-axes width and height along y = x·tan. x is never
        // negative, so direction 0 gives (width, 0).
        var drawCoordX = (width * height) / helpVal;
        var drawCoordY = (width * height * factor) / helpVal;

        // Move text insert point in correct quadrant
        if (directionRad > (Math.PI / 2) && directionRad <= (3 * Math.PI / 2))   // Turn signs around for second and third quadrant, because coord is negative to left / down
        {
            // In (π/2, 3π/2] the point lies left of the centre. Flipping both signs keeps y/x =
            // tan, which requires directionRad to be in [0, 2π).
            drawCoordX = -drawCoordX;
            drawCoordY = -drawCoordY;
        }

        var drawPos = new Vector3D(centerPos.X + drawCoordX, centerPos.Y + drawCoordY, 0);
        return drawPos;
    }
}
