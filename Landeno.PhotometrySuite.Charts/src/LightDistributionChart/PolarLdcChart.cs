/*
 * Draws a polar light distribution chart from photometry data onto a canvas. GetCoordinateSystem
 * sets up the drawing area and scale: it moves the centre for single half-space charts, rounds the
 * peak intensity up to a table value, and stores StepSize, StepCount, MaxIntensity and
 * _radiusForIMaxInPx. DrawCoordinateSystem, DrawCurves, DrawAngles and DrawIntensities read those
 * values, so they rely on GetCoordinateSystem having run first. Angle labels are placed where each
 * ray meets a margin-limited border box, using fields filled by InitializeAngleCalculation. A
 * label is dropped when its box overlaps a neighbouring label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Basics;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts.LightDistributionChart;

public class PolarLdcChart : LdcChart, IPolarLdcChart
{
    private readonly double _halfPI = Math.PI / 2;
    private readonly int _maxIndex = 21;
    /// <summary>
    /// Parallel lookup tables indexed together by GetScaleForCoordsys. _values holds the rounded
    /// mantissas a scale maximum may take, and _steps holds the ring count used for each. Both have
    /// 21 entries, matching _maxIndex.
    /// </summary>
    private readonly int[] _steps = [5, 6, 5, 7, 5, 8, 7, 5, 6, 5, 7, 6, 7, 5, 5, 6, 7, 5, 5, 6, 5];
    private readonly double[] _values = [10, 12, 12.5, 14, 15, 16, 17.5, 20, 24, 25, 28, 30, 35, 40, 50, 60, 70, 75, 80, 90, 100];
    /// <summary>
    /// Fraction of the centre's Y used by GetMaxRadiusAccordingToHalfSphere to move the centre for
    /// Up and Down charts.
    /// </summary>
    private readonly double factor = 0.692;
    private readonly TextStyle _normalTextStyle;
    private readonly PolarLdcSettings _settings;
    /// <summary>
    /// Margin and radius fields below are overwritten by each InitializeAngleCalculation call and
    /// read by GetAngleDrawingPosition and AdjustAnglePosition.
    /// </summary>
    private double _distanceToHorizontalBorder;
    private double _distanceToVerticalBorder;
    private double _longestHorizontalDistance;
    private double _radiusForBothHalfSpaces;
    private double _radiusForDirectHalfSpace;
    private double _radiusForIMaxInPx;
    private double _radiusForIndirectHalfSpace;
    /// <summary>
    /// Set only by GetScaleForCoordsys when curves reach past the left edge; it lengthens the label
    /// loop in DrawIntensities.
    /// </summary>
    private int _additionalSteps;

    public PolarLdcChart(IPhotometryData data, PolarLdcSettings settings) : base(data, settings)
    {
        _settings = settings;
        _normalTextStyle = new TextStyle
        {
            FontName = _settings.FontName,
            FontSize = _settings.FontSizeNormalInPt,
            Background = StdBackground,
            FontColor = _settings.FontColor,
            FontWeight = Core.DataInterface.FontWeight.Normal,
            TextAlignment = Core.DataInterface.TextAlignment.Right,
            BoxOrigin = BoxOrigin.Bottom
        };
    }

    public override bool IsAvailable()
    {
        // Double.Equals, unlike ==, treats NaN as equal to NaN, so a NaN flux sum counts as
        // unavailable here.
        var idOmega = Data.Calculations.IntegratedFluxes.Sum;
        var result = !idOmega.Equals(0) && !idOmega.Equals(double.NaN);
        
        if (!result)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
        }

        // With zero or NaN flux the warning is still sent, but the chart counts as available if
        // the settings allow an empty chart.
        return result || _settings.DoCreateEmptyChartWhenLuminaireFluxIsZero;
        // we can do at least creating an empty chart with at least one (x/y) circle.
    }

    public override void ValidateAndThrow()
    {
        double idOmega = Data.Calculations.IntegratedFluxes.Sum;
        if (!(idOmega.Equals(0) || idOmega.Equals(double.NaN)))
        {
            return;
        }
        var e = new LuminaireFluxIsZeroException(nameof(idOmega), ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
        // The flux exception goes in as the inner exception, so callers catching the rendering
        // exception still see the cause.
        throw new PolarLdcChartRenderingException(string.Empty, ExceptionAndMessageStrings.PolarLdcChartRenderIssueString, e);
    }

    /// <summary>
    /// Each selected plane becomes one closed polygon. The polygon joins the plane with its
    /// opposite half, scaled against _radiusForIMaxInPx.
    /// </summary>
    protected override void DrawCurves()
    {
        foreach (PathSettings path in PlanesToDraw.ToArray())
        {
            StrokeAndFillStyle strokeStyle = GfxFactory.StrokeAndFillStyle(path.Width, path.PathColor, path.FillColor);
            if (path.LineType == Abstractions.Enums.LineType.Dotted)
            {
                strokeStyle.DashArray = GfxFactory.DashArray(path.DashStyle.Solid, path.DashStyle.Gap);
            }

            var chartPath = GetPointsForPlane(path.Angle, _radiusForIMaxInPx);
            Canvas.Childrens.Add(GfxFactory.Polygon(chartPath, strokeStyle));
        }
    }

    /// <summary>
    /// Adds the height of an optional header row (efficiency or unit), one normal-size line per
    /// plane, a half line between the two blocks when both show, and a closing FrameDistance.
    /// Returns 0 when the legend is hidden.
    /// </summary>
    protected override int GetLegendHeight()
    {
        if (!_settings.ShowLegend)
        {
            return 0;
        }

        var height = 0;
        // Matrix and unit
        if (_settings.ShowEfficiency || _settings.ShowValueUnit)
        {
            height += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeHugeInPt) + FrameDistance;
        }

        // planes
        if (_settings.ShowPlanesLegend)
        {
            height += (PlanesToDraw.Count * Canvas.PtToPx(_settings.FontSizeNormalInPt)) + FrameDistance;
        }

        if (_settings.ShowEfficiency || _settings.ShowValueUnit)
        {
            if (_settings.ShowPlanesLegend)
            {
                height += HalfLineSpacing;
            }
        }

        return height + FrameDistance;
    }

    protected override void DrawCoordinateSystem()
    {
        IStrokeStyle coordStyle = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
        IStrokeStyle crossLineStyle = GfxFactory.StrokeStyle(_settings.CrossLineWidth, _settings.CrossLineColor);
        StrokeAndFillStyle strokeStyle = GfxFactory.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.CoordSysColor, DialColors.Transparent);
        // Rings continue until their radius passes the larger AoI extent, so the visible area is
        // always filled.
        int maxExtension = AoI.Extension.Height > AoI.Extension.Width ? AoI.Extension.Height : AoI.Extension.Width;

        // Centre Point points
        var counter = 1;

        //_stepSizeInPx may be 0 in case of very dense polar opening angles so we cannot set circleSizeInPx to 0 resp.
        double step = Math.Abs(StepSize) == 0 ? 5 : Math.Abs(StepSize);
        int circleSizeInPx;
        do
        {
            // The do-while draws at least one ring. With StepSize 0 the fallback step of 5 gives
            // radii 5, 10, 15 and so on.
            circleSizeInPx = Convert.ToInt32(counter++ * step);
            Canvas.Childrens.Add(GfxFactory.Circle(AoI.Centre.X, AoI.Centre.Y, circleSizeInPx, strokeStyle));
        } while (circleSizeInPx < maxExtension);

        // Paint lines
        double angle = 0;
        var maxCanvasExtension = CanvasWidth > CanvasHeight ? CanvasWidth : CanvasHeight;
        do
        {
            // Sine drives X and cosine drives Y, so 0° points along +Y. Each line starts one
            // StepSize from the centre and extends by the larger canvas side, which is enough to
            // leave the canvas.
            double rad = angle.ToRadian();
            double xSin = Math.Sin(rad);
            double xCos = Math.Cos(rad);
            // x, y calculation
            // from start to one round higher than maxRadius (from middle point)
            var x1 = (xSin * StepSize) + AoI.Centre.X;
            var y1 = (xCos * StepSize) + AoI.Centre.Y;
            var x2 = x1 + (xSin * maxCanvasExtension);
            var y2 = y1 + (xCos * maxCanvasExtension);
            Canvas.Childrens.Add(GfxFactory.Line((int)x1, (int)y1, (int)x2, (int)y2, coordStyle));

            angle += _settings.GammaStepSize;
        } while (angle < 360.0);

        if (!_settings.ShowCrossLine)
        {
            return;
        }
        Canvas.Childrens.Add(GfxFactory.Line(AoI.Centre.X, 0, AoI.Centre.X, CanvasHeight, crossLineStyle));
        Canvas.Childrens.Add(GfxFactory.Line(0, AoI.Centre.Y, CanvasWidth, AoI.Centre.Y, crossLineStyle));
    }

    protected override void GetCoordinateSystem(int legendHeight)
    {
        // The legend band is taken off the canvas height before the area of interest is built.
        AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
        // For Up and Down charts this call also moves AoI.Centre.
        var radiusInPx = GetMaxRadiusAccordingToHalfSphere(AoI, LdcType);
        double scaledIMaxValue = 0;
        double iMaxValue = MaxIntensity * IntensityFactor;

        if (!_settings.OtherIMaxForScale.IsZero())
        {
            // A non-zero OtherIMaxForScale replaces the measured peak. GetScaleForCoordsys may
            // shrink radiusInPx through its ref parameter.
            StepCount = GetScaleForCoordsys(Math.Abs(_settings.OtherIMaxForScale), ref scaledIMaxValue, ref radiusInPx) + 1;
        }
        else
        {
            StepCount = GetScaleForCoordsys(iMaxValue, ref scaledIMaxValue, ref radiusInPx) + 1;
        }

        // One step is added to the table's ring count. Example: radius 300 px with 7 table steps
        // gives StepCount 8 and StepSize 37.5. MaxIntensity is replaced by the rounded scale
        // maximum (0 if the peak was 0).
        StepSize = radiusInPx / StepCount;
        MaxIntensity = scaledIMaxValue;
        _radiusForIMaxInPx = radiusInPx;
    }

    protected override void DrawAngles(MutablePoint2D p, LdcType ldcType)
    {
        Dictionary<double, Text> texts = new();
        // The width and height of "360°" serve as the box size for every angle label and for the
        // margins.
        var collidingBB = MeasureText("360°", _settings.FontName, _settings.FontSizeNormalInPt);
        double angle = 0;
        InitializeAngleCalculation(collidingBB);

        do
        {
            double pX = 0;
            double pY = 0;
            if (GetAngleDrawingPosition(ldcType, ref angle, ref pX, ref pY))
            {
                angle += _settings.GammaStepSize;
                continue;
            }

            // Angles above 180° are labelled as 360 minus the angle, so both sides read 0 to 180.
            // For example, 270 is shown as 90°.
            var actAngle = angle > 180.0 ? Math.Abs(360.0 - angle) : angle;
            texts.Add(angle, GfxFactory.Text($"{actAngle:F0}°", pX, pY, collidingBB.Width, _normalTextStyle));
            angle += _settings.GammaStepSize;
        } while (angle < 360);
        // Labels are collected under their raw angle first, so the collision pass can look up
        // neighbours by adding or subtracting GammaStepSize.
        DrawAnglesWithoutCollisions(texts);
    }

    protected override void DrawIntensities(LdcType ldcType)
    {
        // Attention: One step for half hemisphere only...
        StepCount--;

        // Example: MaxIntensity 350 with StepCount 8 reduced to 7 gives 50 per step. Labels 100 to
        // 350 then go at i = 2 to 7, plus _additionalSteps.
        double scaledMaxIntensity = MaxIntensity / StepCount;
        int vzAdd = ldcType == LdcType.Up ? 1 : -1;
        double startAngle = ldcType == LdcType.Up ? 0 : 180.0;
        // Intensity at C 0° and gamma 0° (Up) or 180° (Down and Both). Any ring label within ±0.2
        // of a step from it is skipped.
        double sum = Data.Calculations.GetIntensity(InterpolationType.Slow, 0, startAngle, false) * IntensityFactor;
        TextStyle textStyle = new(_normalTextStyle)
        {
            Background = StdTransparent
        };
        if (_settings.ShowIntensitiesInBold)
        {
            textStyle.FontWeight = Core.DataInterface.FontWeight.Bold;
        }

        for (var i = 2; i < StepCount + 1 + _additionalSteps; i++)
        {
            double iStep = scaledMaxIntensity * i;
            if ((sum <= iStep + (0.2 * scaledMaxIntensity)) && (sum >= iStep - (0.2 * scaledMaxIntensity)))
            {
                continue;
            }

            var yAdd = i * StepSize;
            // Labels sit on the vertical axis through the centre, toward +Y for Up and toward -Y
            // otherwise.
            var p = new MutablePoint2D(AoI.Centre.X, Convert.ToInt32(AoI.Centre.Y + (yAdd * vzAdd)));

            var size = MeasureText($"{iStep:F0}", textStyle.FontName, textStyle.FontSize, textStyle.FontType, textStyle.FontWeight);
            // The overlap check against the 0° and 180° angle labels runs only when
            // ShowIntensities is set. Otherwise every label in the loop is added.
            if (_settings.ShowIntensities && IsBoundingBoxCollidingForIntensity(ldcType, p, size))
            {
                continue;
            }
            var text = GfxFactory.Text($"{iStep:F0}", p.X, p.Y, 120, textStyle);
            Canvas.Childrens.Add(text);
        }
    }

    /// <summary>
    /// Returns true when the angle lies in the half that this chart type omits (Up drops 105 to 255
    /// exclusive, Down drops angles outside 75 to 285). In that case pX and pY are not written.
    /// </summary>
    private bool GetAngleDrawingPosition(LdcType ldcType, ref double angle, ref double pX, ref double pY)
    {
        double vert = 0;
        double radians = angle.ToRadian();
        switch (ldcType)
        {
            case LdcType.Up:
                // Dividing the vertical radius by cos gives the signed distance along the ray to
                // that horizontal limit line. It is negative when the ray points away from it.
                vert = _radiusForDirectHalfSpace / Math.Cos(radians);
                if (angle is > 105.0 and < 255)
                {
                    return true;
                }
                break;

            case LdcType.Down:
                vert = _radiusForIndirectHalfSpace / Math.Cos(radians);
                if (angle is > 285.0 or < 75.0)
                {
                    return true;
                }
                break;

            case LdcType.Both:
                vert = _radiusForBothHalfSpaces / Math.Cos(radians);
                break;
        }

        // cos(r - π/2) equals sin(r), so this is the distance along the ray to the vertical limit
        // line. Example: 200 px at 60° gives about 230.9.
        var horz = _longestHorizontalDistance / Math.Cos(radians - _halfPI);
        GetAngles(angle, radians, horz, vert, ref pX, ref pY);
        return false;
    }

    private double GetMaxRadiusAccordingToHalfSphere(AoI aoi, LdcType ldcType)
    {
        // For Both, the radius is the space below the centre and the centre stays put.
        var radius = aoi.Extension.Height - aoi.Centre.Y;
        if (ldcType is not (LdcType.Up or LdcType.Down))
        {
            return radius;
        }

        // radius simplifies to Centre.Y + distToBottom and is taken before the move. Example:
        // Centre.Y 300 gives a shift of floor(207.6) = 207 and a radius of 507; Up moves the
        // centre to 93, Down to 507.
        var distToBottom = (int)Math.Floor(factor * aoi.Centre.Y);
        radius = aoi.Extension.Height - (aoi.Extension.Height - (aoi.Centre.Y + distToBottom));
        if (ldcType == LdcType.Up)
        {
            aoi.Centre.Y -= distToBottom;
        }
        else
        {
            aoi.Centre.Y += distToBottom;
        }

        return radius;
    }

    /// <summary>
    /// g is used directly as the gamma angle in degrees. Intensities are scaled so the scale
    /// maximum lands one StepSize inside radiusForIMaxInPx.
    /// </summary>
    private MutablePoint2D[] GetPointsForPlane(double cInDegree, double radiusForIMaxInPx)
    {
        var smallestAngle = cInDegree.CheckAngleRangeForC();
        var largestAngle = (cInDegree + Std.C180Degree).CheckAngleRangeForC();
        var physicalGRange = Std.G180Degree / Std.SampleStep;
        var maxRadius = radiusForIMaxInPx - StepSize;

        List<MutablePoint2D> vPoints = [];
        for (var g = 0; g < physicalGRange + 1; g++)
        {
            double fIv = Data.Calculations.GetIntensity(InterpolationType.Slow, smallestAngle, g, false) * IntensityFactor / MaxIntensity * maxRadius;
            double x = Math.Sin(((double)g).ToRadian()) * fIv;
            double y = Math.Cos(((double)g).ToRadian()) * fIv;
            // The sign of y flips depending on whether physicalGRange exceeds 90.
            vPoints.Add(physicalGRange > 90 ? new MutablePoint2D((int)(AoI.Centre.X + x), (int)(AoI.Centre.Y + y)) : new MutablePoint2D((int)(AoI.Centre.X + x), (int)(AoI.Centre.Y - y)));
        }

        List<MutablePoint2D> vPointsOpposite = [];
        // The opposite plane (C + 180°) is mirrored in X and gets one point fewer. It is reversed
        // and placed first, so the outline runs from its far end through gamma 0 and out along the
        // own plane.
        for (var g = 0; g < physicalGRange; g++)
        {
            double fIv = Data.Calculations.GetIntensity(InterpolationType.Slow, largestAngle, g, false) * IntensityFactor / MaxIntensity * maxRadius;
            double x = Math.Sin(((double)g).ToRadian()) * fIv;
            double y = Math.Cos(((double)g).ToRadian()) * fIv;
            vPointsOpposite.Add(physicalGRange > 90 ? new MutablePoint2D((int)(AoI.Centre.X - x), (int)(AoI.Centre.Y + y)) : new MutablePoint2D((int)(AoI.Centre.X - x), (int)(AoI.Centre.Y - y)));
        }
        vPointsOpposite.Reverse();

        return [.. vPointsOpposite.Concat(vPoints)];
    }

    /// <summary>
    /// Places the label at the nearer of the two border distances, using the signs so the point
    /// lies along the ray direction. If both magnitudes are equal, no branch matches and pX and pY
    /// keep their incoming values.
    /// </summary>
    private void GetAngles(double angle, double rad, double horizontal, double vertical, ref double pX, ref double pY)
    {
        var radiusHorizontal = Math.Abs(horizontal);
        var radiusVertical = Math.Abs(vertical);

        if (vertical < 0 && radiusHorizontal > radiusVertical)
        {
            pX = AoI.Centre.X - (vertical * Math.Sin(rad));
            pY = AoI.Centre.Y - (vertical * Math.Cos(rad));
        }
        else if ((vertical > 0 || horizontal < 0) && radiusHorizontal > radiusVertical)
        {
            pX = AoI.Centre.X + (vertical * Math.Sin(rad));
            pY = AoI.Centre.Y + (vertical * Math.Cos(rad));
        }
        else if (horizontal > 0 && radiusHorizontal < radiusVertical)
        {
            pX = (horizontal * Math.Sin(rad)) + AoI.Centre.X;
            pY = (horizontal * Math.Cos(rad)) + AoI.Centre.Y;
        }
        else if (horizontal < 0 && radiusHorizontal < radiusVertical)
        {
            pX = AoI.Centre.X - (horizontal * Math.Sin(rad));
            pY = AoI.Centre.Y - (horizontal * Math.Cos(rad));
        }

        AdjustAnglePosition(rad, horizontal, vertical, ref pX, ref pY);
    }

    /// <summary>
    /// A label whose X or Y falls inside the border margin gets that coordinate recomputed from the
    /// other limit distance.
    /// </summary>
    private void AdjustAnglePosition(double rad, double horizontal, double vertical, ref double pX, ref double pY)
    {
        if (pX < _distanceToHorizontalBorder)
        {
            pX = AoI.Centre.X - (horizontal * Math.Sin(rad));
        }
        else if (pX > AoI.RightBorderCorner.X - _distanceToHorizontalBorder)
        {
            pX = AoI.Centre.X + (horizontal * Math.Sin(rad));
        }

        if (pY < _distanceToVerticalBorder)
        {
            pY = AoI.Centre.Y - (vertical * Math.Cos(rad));
        }
        else if (pY > AoI.RightBorderCorner.Y - _distanceToVerticalBorder)
        {
            pY = AoI.Centre.Y + (vertical * Math.Cos(rad));
        }
    }

    /// <summary>
    /// Returns 5 for a zero peak and leaves both ref values unchanged.
    /// </summary>
    private int GetScaleForCoordsys(double maxIntensity, ref double scaledMaxIntensity, ref double radiusInPx)
    {
        if (maxIntensity.IsZero())
        {
            return 5;
        }

        var i = 0;
        // exp = floor(log10 - 1) puts maxVal in [10, 100), so the search stops by index 20.
        // Example: 347 gives exp 1, maxVal 34.7, index 12, scale 350 and 7 steps.
        var exp = Convert.ToInt32(Math.Floor(Math.Log10(maxIntensity) - 1));
        var maxVal = maxIntensity / Math.Pow(10, exp);
        while ((i < _maxIndex) && (_values[i] < maxVal))
        {
            i++;
        }

        scaledMaxIntensity = _values[i] * Math.Pow(10, exp);
        var steps = _steps[i];
        var stepLengthInPx = radiusInPx / steps;

        // Correct the non symmetry
        double[] pRadAngle = new double[PlanesToDraw.Count * 2];
        // Each plane and its opposite (angle + 180°) are checked for horizontal reach.
        for (var counter = 0; counter < PlanesToDraw.Count; counter++)
        {
            pRadAngle[counter] = PlanesToDraw[counter].Angle;
            pRadAngle[(counter + PlanesToDraw.Count)] = PlanesToDraw[counter].Angle + Std.C180Degree;
        }

        double maxDistToBorderInPx = 0;
        foreach (var y in pRadAngle)
        {
            foreach (var x in Data.GAngles)
            {
                var iIntens = Data.Calculations.GetIntensity(InterpolationType.Slow, y, x, false) * IntensityFactor;
                var lenInPx = stepLengthInPx * steps * iIntens / scaledMaxIntensity;
                var gangle = Std.G90Degree - x;
                // cos(90° - g) equals sin(g), so this is the sideways extent of the curve at that
                // gamma.
                var vertLengthInPx = lenInPx * Math.Cos(gangle.ToRadian());
                if (vertLengthInPx > maxDistToBorderInPx)
                {
                    maxDistToBorderInPx = vertLengthInPx;
                }
            }
        }

        // Example: step 40 px, reach 450 px, Centre.X 400. The overshoot of 50 gives ceil(1.25) =
        // 2 extra steps, and the radius is scaled by 400/450.
        if (maxDistToBorderInPx > AoI.Centre.X && AoI.Centre.X > 0)
        {
            var dist = maxDistToBorderInPx - AoI.Centre.X;
            _additionalSteps = (int)Math.Ceiling(dist / stepLengthInPx);
            radiusInPx *= AoI.Centre.X / maxDistToBorderInPx;
        }
        return steps;
    }

    private void DrawAnglesWithoutCollisions(Dictionary<double, Text> texts)
    {
        foreach (var item in texts)
        {
            var textSize = MeasureText($"{item.Key:F0}°", _settings.FontName, _settings.FontSizeNormalInPt);
            // do not check angle 0 and angle >= 360° or angle equals -stepSize
            if (item.Key < _settings.GammaStepSize || item.Key >= 360.0 - _settings.GammaStepSize)
            {
                Canvas.Childrens.Add(item.Value);
                continue;
            }

            // check whether text over this is visible (in first q1) or below (in q2)
            if ((item.Key >= _settings.GammaStepSize && item.Key < 90.0) ||
                (item.Key >= 180.0 && item.Key < 270.0))
            {
                var offset = item.Value;
                // A missing neighbour (skipped for this chart type) means nothing to collide with.
                if (!texts.TryGetValue(item.Key - _settings.GammaStepSize, out var value))
                {
                    Canvas.Childrens.Add(offset);
                    continue;
                }
                var toCompareWith = value;
                var offsetTextSize = MeasureText($"{(item.Key - _settings.GammaStepSize):F0}°", _settings.FontName, _settings.FontSizeNormalInPt);

                if (IsColliding(offset, textSize, toCompareWith, offsetTextSize))
                {
                    continue;
                }
                Canvas.Childrens.Add(offset);
            }
            else if ((item.Key >= 90.0 && item.Key < 180.0) || (item.Key >= 270.0 && item.Key < 360.0 - _settings.GammaStepSize))
            {
                var offset = item.Value;
                if (!texts.TryGetValue(item.Key + _settings.GammaStepSize, out var value))
                {
                    Canvas.Childrens.Add(offset);
                    continue;
                }
                var toCompareWith = value;
                var offsetTextSize = MeasureText($"{(item.Key + _settings.GammaStepSize):F0}°", _settings.FontName, _settings.FontSizeNormalInPt);

                if (IsColliding(offset, textSize, toCompareWith, offsetTextSize))
                {
                    continue;
                }
                Canvas.Childrens.Add(offset);
            }
        }
    }

    private bool IsColliding(Text currentItem, Size2D textSize, Text otherItem, Size2D otherTextSize)
    {
        var whiteSpace = MeasureText(" ", _settings.FontName, _settings.FontSizeNormalInPt);
        // Both boxes are narrowed by two space widths, so labels whose padding merely touches are
        // not counted as colliding.
        var currentItemBB = new BoundingBox2D(currentItem.X, currentItem.Y, textSize.Width - (2 * whiteSpace.Width), textSize.Height);
        var otherItemBB = new BoundingBox2D(otherItem.X, otherItem.Y, otherTextSize.Width - (2 * whiteSpace.Width), otherTextSize.Height);
        return currentItemBB.IsCollidingWith(otherItemBB);
    }

    private bool IsBoundingBoxCollidingForIntensity(LdcType ldcType, MutablePoint2D position, Size2D size)
    {
        var collidingBB = MeasureText("360°", _settings.FontName, _settings.FontSizeNormalInPt);
        var pos0Angle = GetAnglePosition(ldcType, 0, collidingBB);
        var pos180Angle = GetAnglePosition(ldcType, 180.0, collidingBB);

        // The intensity label box is centred on its anchor point and tested against the 0° and
        // 180° label boxes.
        var currentBB = new BoundingBox2D(position.X - (size.Width / 2f), position.Y - (size.Height / 2f), size.Width, size.Height);
        var bb0 = new BoundingBox2D(pos0Angle[0] - (collidingBB.Width / 2f), pos0Angle[1] - (collidingBB.Height / 2f), collidingBB.Width, collidingBB.Height);
        var bb180 = new BoundingBox2D(pos180Angle[0] - (collidingBB.Width / 2f), pos180Angle[1] - (collidingBB.Height / 2f), collidingBB.Width, collidingBB.Height);
        return currentBB.IsCollidingWith(bb0) || currentBB.IsCollidingWith(bb180);
    }

    private double[] GetAnglePosition(LdcType ldcType, double angle, Size2D collidingSize)
    {
        // Re-running InitializeAngleCalculation resets the shared margin fields. For an angle that
        // GetAngleDrawingPosition skips, pos stays (0, 0).
        InitializeAngleCalculation(collidingSize);
        var pos = new double[2];
        GetAngleDrawingPosition(ldcType, ref angle, ref pos[0], ref pos[1]);
        return pos;
    }

    private void InitializeAngleCalculation(Size2D size)
    {
        // The vertical margin is one label height and the horizontal margin is two thirds of the
        // label width. Each radius is the space from the centre to the border less that margin.
        // Example: Height 600, Centre.Y 93 and a 20 px label give a direct radius of 487.
        _distanceToVerticalBorder = size.Height;
        _distanceToHorizontalBorder = size.Width * 2.0 / 3.0;
        _radiusForIndirectHalfSpace = AoI.Centre.Y - _distanceToVerticalBorder;
        _radiusForBothHalfSpaces = AoI.Centre.Y - _distanceToVerticalBorder;
        _radiusForDirectHalfSpace = AoI.Extension.Height - AoI.Centre.Y - _distanceToVerticalBorder;
        _longestHorizontalDistance = AoI.Centre.X - _distanceToHorizontalBorder;
    }
}
