/*
 * Draws a polar luminance chart for the first luminous-intensity entry of the data, with one
 * closed curve per configured plane around a centre point, concentric scale rings, radial grid
 * lines, angle and ring-value labels and a legend band below the plot; it can also export the same
 * per-plane samples as a data table. Create runs a fixed sequence in which GetCoordinateSystem
 * fills the scale fields (_maxLuminance, _stepCount, _systemFactor) and DrawCoordinateSystem sets
 * _stepSize. DrawCurves and DrawLuminance read those fields, so the drawing steps must run after
 * them. The legend height is worked out first, so the plot area leaves room for it at the bottom.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Landeno.PhotometrySuite.Charts;

public class LuminanceChart : PhotometryChart, ILuminanceChart
{
    /// <summary>
    /// Degrees between radial grid lines, so DrawCoordinateSystem draws 24 lines at 0, 15, …, 345.
    /// </summary>
    private const double Step = 15;

    /// <summary>
    /// All four styles are copied from _normalCenterStyle, so its font name and colour settings
    /// reach every one of them. The legend variants switch to a transparent background, the
    /// standard font colour and left origin and alignment, and the huge variants use
    /// FontSizeHugeInPt.
    /// </summary>
    private readonly TextStyle _hugeStyle;
    private readonly TextStyle _legendHugeStyle;
    private readonly TextStyle _legendLeftStyle;
    private readonly TextStyle _normalCenterStyle;
    private readonly LuminanceChartSettings _settings;

    /// <summary>
    /// _maxLuminance is the rounded luminance at the outer scale ring. _stepCount is the number of
    /// rings up to it, _stepSize is the pixel gap between rings, and _systemFactor is the pixel
    /// radius that _maxLuminance maps to.
    /// </summary>
    private double _maxLuminance;
    private int _stepCount;
    private double _stepSize;
    private double _systemFactor;
    /// <summary>
    /// Luminance per ring before the extra step is added; it is read only inside
    /// GetCoordinateSystem.
    /// </summary>
    private double _valueStep;

    public LuminanceChart(IPhotometryData data, LuminanceChartSettings settings) : base(data, settings)
    {
        _settings = settings;

        _normalCenterStyle = new TextStyle
        {
            FontName = _settings.FontName,
            FontSize = _settings.FontSizeNormalInPt,
            Background = StdBackground,
            FontColor = _settings.FontColor,
            FontWeight = FontWeight.Normal,
            BoxOrigin = BoxOrigin.Center,
            TextAlignment = TextAlignment.Center
        };

        _legendLeftStyle = new TextStyle(_normalCenterStyle)
        {
            Background = StdTransparent,
            FontColor = StdFontColor,
            BoxOrigin = BoxOrigin.Left,
            TextAlignment = TextAlignment.Left
        };

        _hugeStyle = new TextStyle(_normalCenterStyle)
        {
            FontSize = _settings.FontSizeHugeInPt
        };

        _legendHugeStyle = new TextStyle(_hugeStyle)
        {
            Background = StdTransparent,
            FontColor = StdFontColor,
            BoxOrigin = BoxOrigin.Left,
            TextAlignment = TextAlignment.Left
        };
    }

    /// <summary>
    /// Replaced on every call to Create(DataTableFormat).
    /// </summary>
    public DataTableFactory? DataTableFactory { get; set; }

    public override bool IsAvailable()
    {
        // Double.Equals treats NaN as equal to NaN, unlike ==, so this test does catch a NaN flux
        // sum.
        var luminaireFlux = Data.Calculations.IntegratedFluxes.Sum;
        var luFluxIsZero = luminaireFlux.Equals(0) || luminaireFlux.Equals(double.NaN);
        var isIndirect = Data.Calculations.IntegratedFluxes.LdcType == LdcType.IndirectOnly;

        // Both checks run independently, so a zero-flux, indirect-only case sends both messages
        // before returning false.
        if (luFluxIsZero)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Warning, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
        }

        if (isIndirect)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Information, ExceptionAndMessageStrings.LightDistributionIsIndirectOnlyString));
        }

        return !luFluxIsZero && !isIndirect;
    }

    /// <summary>
    /// Only the flux is checked here; an indirect-only distribution passes and is handled in
    /// DrawCurves with a hint text.
    /// </summary>
    public override void ValidateAndThrow()
    {
        var luminaireFlux = Data.Calculations.IntegratedFluxes.Sum;
        var luFluxIsZeroOrNaN = luminaireFlux.Equals(0) || luminaireFlux.Equals(double.NaN);
        if (!luFluxIsZeroOrNaN)
        {
            return;
        }

        var ex = new LuminaireFluxIsZeroException("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
        throw new LuminanceChartRenderingException(string.Empty, ExceptionAndMessageStrings.LuminanceChartRenderIssueString, ex);
    }

    /// <summary>
    /// Builds a nested table keyed "G" plus plane angle, then "C" plus sample index, holding the
    /// luminance. Two planes with the same angle share one outer key, so the later plane's values
    /// replace the earlier ones.
    /// </summary>
    public object? Create(DataTableFormat dataTableFormat)
    {
        DataTableFactory = new DataTableFactory(dataTableFormat);
        var data = new Dictionary<string, Dictionary<string, double>>();

        // With a SampleStep of 5 this gives 72 samples; the loop passes the sample index itself as
        // the C argument.
        var numOfSamples = 360 / Std.SampleStep;
        var leo = Data.ReadModel.Leos.First();

        foreach (var plane in _settings.PlaneConfiguration)
        {
            data["G" + plane.Angle.ToString()] = new Dictionary<string, double>();
            for (var sampleIdx = 0; sampleIdx < numOfSamples; sampleIdx++)
            {
                data["G" + plane.Angle.ToString()]["C" + sampleIdx.ToString()] = Data.Calculations.GetLuminance(
                    leo,
                    InterpolationType.Hyperbolical,
                    sampleIdx, plane.Angle,
                    Data.ReadModel.Leos[0].Photometry.TotalFlux);
            }
        }

        return DataTableFactory.CreateDataTable(data);
    }

    /// <summary>
    /// The order matters: planes are checked before anything reads their count, the legend height
    /// shrinks the plot area, and the scale must exist before grid, curves and ring labels are
    /// drawn.
    /// </summary>
    public override bool Create()
    {
        base.Create();

        InitializeCanvas();
        ConfigurePlanes();
        GetCoordinateSystem(GetLegendHeight());
        DrawCoordinateSystem();
        DrawCurves();
        DrawLegend();
        DrawFrame();

        return true;
    }

    /// <summary>
    /// Angle and ring-value labels sit on the plot itself, so they are drawn even when the legend
    /// is turned off.
    /// </summary>
    protected override void DrawLegend()
    {
        if (_settings.ShowAngles)
        {
            DrawAngles();
        }

        // The direct cast throws InvalidCastException if Data does not implement IEulumdat. Ring
        // values are skipped when the downward flux fraction is zero.
        if (_settings.ShowLuminance && !((IEulumdat)Data).DownwardFluxFraction.IsZero())
        {
            DrawLuminance();
        }

        if (!Settings.ShowLegend)
        {
            return;
        }

        // A white rectangle covers the band from the bottom of the plot area to the canvas bottom,
        // the space reserved by GetLegendHeight.
        var strokeFillStyle = GfxFactory.StrokeAndFillStyle(0, LandenoColors.Transparent, LandenoColors.White);
        Canvas.Childrens.Add(GfxFactory.Rectangle(0,
            AoI.Extension.Height,
            AoI.Extension.Width,
            CanvasHeight - AoI.Extension.Height,
            strokeFillStyle));

        // Initial point for the charts legend.
        var p = new MutablePoint2D(FrameDistance, AoI.Extension.Height + FrameDistance);

        // p is shared and moved by DrawUnit, then by DrawPlaneLegend, so the plane entries start
        // below the unit text.
        if (_settings.ShowValueUnit)
        {
            DrawUnit(p);
        }

        if (_settings.ShowPlanesLegend)
        {
            DrawPlaneLegend(p);
        }
    }

    protected override void DrawCoordinateSystem()
    {
        var circStyle = GfxFactory.StrokeAndFillStyle(_settings.CoordSysWidth, _settings.CoordSysColor, LandenoColors.Transparent);
        var lineStyle = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);

        // Rings split the radius from the centre down to the plot bottom evenly, for example a 280
        // px radius and 7 steps give 40 px per ring.
        _stepSize = (AoI.Extension.Height - AoI.Centre.Y) / _stepCount;

        // Draws _stepCount + 3 circles: one of radius 0, the scale rings, and two more beyond the
        // outer scale ring.
        for (var i = 0; i < _stepCount + 3; i++)
        {
            var size = Convert.ToInt32(i * _stepSize);
            Canvas.Childrens.Add(GfxFactory.Circle(AoI.Centre.X, AoI.Centre.Y, size, circStyle));
        }

        var angle = 0.0;

        do
        {
            var rad = angle.ToRadian();
            var sinAngle = Math.Sin(rad);
            var cosAngle = Math.Cos(rad);

            // Each line starts one ring out from the centre and runs outward by the plot width and
            // height along the same direction. Sine goes to x and cosine to y, so 0° points along
            // +y, matching the curves and labels.
            var x1 = sinAngle * _stepSize + AoI.Centre.X;
            var y1 = cosAngle * _stepSize + AoI.Centre.Y;
            var x2 = x1 + (sinAngle * AoI.Extension.Width);
            var y2 = y1 + (cosAngle * AoI.Extension.Height);

            Canvas.Childrens.Add(GfxFactory.Line((int)x1, (int)y1, (int)x2, (int)y2, lineStyle));
            angle += Step;
        } while (angle < 360);
    }

    /// <summary>
    /// The plot area is the canvas minus the legend band. _systemFactor is its centre-to-bottom
    /// distance in pixels.
    /// </summary>
    protected override void GetCoordinateSystem(int legendHeight)
    {
        AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight),
            _settings.FrameWidth, _settings.DrawFrame);
        _systemFactor = AoI.Extension.Height - AoI.Centre.Y;

        _maxLuminance = GetMaximumLuminance();

        // ReSharper disable once CompareOfFloatsByEqualityOperator
        if (_settings.CustomLuminance != 0)
        {
            _maxLuminance = Math.Abs(_settings.CustomLuminance);
        }

        // For example, a maximum of 3400 becomes 3500 with 7 steps.
        _stepCount = ScaleSystem(_maxLuminance, ref _maxLuminance);

        if (!_settings.ShowAngles)
        {
            return;
        }

        // With angle labels on, one more step of headroom is added and the scale is rounded again:
        // 3500/7 = 500, so ScaleSystem(4000) gives 4000 with 5 steps.
        _valueStep = _maxLuminance / _stepCount;
        _stepCount = ScaleSystem(_maxLuminance + _valueStep, ref _maxLuminance);
    }

    /// <summary>
    /// The sum must match how far DrawUnit and DrawPlaneLegend move down. For example,
    /// FrameDistance 10, HalfLineSpacing 5, a 24 px huge font, a 16 px normal font and two planes
    /// give 39 + 42 + 15 = 96 px.
    /// </summary>
    protected override int GetLegendHeight()
    {
        if (!_settings.ShowLegend)
        {
            return 0;
        }

        var legendHeight = 0;

        if (_settings.ShowValueUnit)
        {
            legendHeight += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeHugeInPt) + FrameDistance;
        }

        if (_settings.ShowPlanesLegend)
        {
            legendHeight += (_settings.PlaneConfiguration.Count * Canvas.PtToPx(_settings.FontSizeNormalInPt)) + FrameDistance;
        }

        return legendHeight + FrameDistance + HalfLineSpacing;
    }

    private void DrawCurves()
    {
        // For an indirect-only distribution, a hint text is drawn at the centre instead of any
        // curve.
        if (Data.Calculations.IntegratedFluxes.LdcType == LdcType.IndirectOnly)
        {
            Canvas.Childrens.Add(GfxFactory.Text(_settings.HintTextForIndirectOnly,
                AoI.Centre.X,
                AoI.Centre.Y,
                300,
                _hugeStyle));
            return;
        }

        foreach (var lineSettings in _settings.PlaneConfiguration)
        {
            var lineStyle = GfxFactory.StrokeAndFillStyle(lineSettings.Width,
                lineSettings.PathColor,
                lineSettings.FillColor);

            if (lineSettings.LineType == LineType.Dashed)
            {
                lineStyle.DashArray = GfxFactory.DashArray(lineSettings.DashStyle.Solid, lineSettings.DashStyle.Gap);
            }

            // Each plane becomes one closed polygon that uses the plane's stroke, fill and
            // optional dash pattern.
            var curvePoints = GetPointsForPlane(lineSettings);
            Canvas.Childrens.Add(GfxFactory.Polygon(curvePoints, lineStyle));
        }
    }

    private void DrawAngles()
    {
        var angle = 0.0;
        // Labels sit 12 px inside the vertical half-height of the plot.
        var distanceOfShiftedAnglesFromCentre = AoI.Centre.Y - (2 * 6);

        do
        {
            var text = $"C{angle:F0}";
            var textSize = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
            var addtionalSpaceRequirement = (textSize.Width / 2) + FrameDistance;

            var radangle = angle.ToRadian();
            // The cosine cancels in the y formulas below. Labels at 0, 45 and 315 share y =
            // 2·Centre.Y − 12, labels at 135, 180 and 225 share y = 12, and each row is nudged by
            // HalfLineSpacing.
            var shiftedDist = distanceOfShiftedAnglesFromCentre / Math.Cos(radangle);
            double y;

            // The horizontal position is the centre for 0 and 180. Labels on the right side (45,
            // 90, 135) are pulled in from the right corner, and labels on the left side (225, 270,
            // 315) are pushed in from the left corner, each by half the text width plus
            // FrameDistance.
            if (angle.Equals(0) || angle.Equals(45) || angle.Equals(315))
            {
                y = AoI.Centre.Y + (shiftedDist * Math.Cos(radangle));
                if (angle.Equals(0))
                {
                    Canvas.Childrens.Add(GfxFactory.Text(text,
                        AoI.Centre.X,
                        y - HalfLineSpacing,
                        textSize.Width,
                        _normalCenterStyle));
                }
                else if (angle.Equals(45))
                {
                    Canvas.Childrens.Add(GfxFactory.Text(text,
                        AoI.RightCorner.X - addtionalSpaceRequirement,
                        y - HalfLineSpacing,
                        textSize.Width,
                        _normalCenterStyle));
                }
                else
                {
                    Canvas.Childrens.Add(GfxFactory.Text(text,
                        AoI.LeftCorner.X + addtionalSpaceRequirement,
                        y - HalfLineSpacing,
                        textSize.Width,
                        _normalCenterStyle));
                }
            }
            else if (angle.Equals(180) || angle.Equals(135) || angle.Equals(225))
            {
                y = AoI.Centre.Y - (shiftedDist * Math.Cos(radangle));
                if (angle.Equals(180))
                {
                    Canvas.Childrens.Add(GfxFactory.Text(text,
                        AoI.Centre.X,
                        y + HalfLineSpacing,
                        textSize.Width,
                        _normalCenterStyle));
                }
                else if (angle.Equals(135))
                {
                    Canvas.Childrens.Add(GfxFactory.Text(text,
                        AoI.RightCorner.X - addtionalSpaceRequirement,
                        y + HalfLineSpacing,
                        textSize.Width,
                        _normalCenterStyle));
                }
                else
                {
                    Canvas.Childrens.Add(GfxFactory.Text(text,
                        AoI.LeftCorner.X + addtionalSpaceRequirement,
                        y + HalfLineSpacing,
                        textSize.Width,
                        _normalCenterStyle));
                }
            }
            else if (angle.Equals(90) || angle.Equals(270))
            {
                // C90 and C270 sit at centre height; shiftedDist is not used for them.
                if (angle.Equals(270))
                {
                    Canvas.Childrens.Add(GfxFactory.Text(text,
                        AoI.LeftCorner.X + addtionalSpaceRequirement,
                        AoI.Centre.Y,
                        textSize.Width,
                        _normalCenterStyle));
                }
                else
                {
                    Canvas.Childrens.Add(GfxFactory.Text(text,
                        AoI.RightCorner.X - addtionalSpaceRequirement,
                        AoI.Centre.Y,
                        textSize.Width,
                        _normalCenterStyle));
                }
            }

            // Labels are drawn every 45°, eight in all.
            angle += 45;
        }
        while (angle < 360);
    }

    /// <summary>
    /// Writes the luminance value of each scale ring along the C0 direction, leaving out rings
    /// whose value would clash with a curve value.
    /// </summary>
    private void DrawLuminance()
    {
        var leo = Data.ReadModel.Leos.First();

        var curveValues = new double[_settings.PlaneConfiguration.Count];
        for (var curveIdx = 0; curveIdx < _settings.PlaneConfiguration.Count; curveIdx++)
        {
            // Each curve's value is taken with its plane index as the C argument, so plane 0 uses
            // C index 0, plane 1 uses 1, and so on.
            curveValues[curveIdx] = Data.Calculations.GetLuminance(
                leo,
                InterpolationType.Hyperbolical,
                curveIdx, _settings.PlaneConfiguration[curveIdx].Angle,
                Data.ReadModel.Leos[0].Photometry.TotalFlux);
        }

        var luminanceStep = _maxLuminance / _stepCount;
        // Labelling starts at the second ring and stops before the outer scale ring.
        for (var i = 2; i < _stepCount; i++)
        {
            var inlist = true;
            var checkValue = i * luminanceStep;
            foreach (var curveValue in curveValues)
            {
                // A ring is skipped if any curve value lies within ±20 % of a step of the ring
                // value. For example, with a step of 500, the 1000 ring is skipped when a curve
                // value falls between 900 and 1100.
                inlist = curveValue > checkValue + 0.2 * luminanceStep ||
                         curveValue < checkValue - 0.2 * luminanceStep;
                if (!inlist)
                {
                    break;
                }
            }

            if (!inlist)
            {
                continue;
            }

            // Ring i lies i·_stepSize from the centre along +y, the same direction as C0 in the
            // grid.
            var distanceOfLabelFromCentre = i * _stepSize;
            var p = new MutablePoint2D(AoI.Centre.X, Convert.ToInt32(AoI.Centre.Y + distanceOfLabelFromCentre));
            var text = $"{i * luminanceStep:F0}";
            var textSize = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
            Canvas.Childrens.Add(GfxFactory.Text(text, p.X, p.Y, textSize.Width, _normalCenterStyle));
        }
    }

    /// <summary>
    /// Writes the unit in the huge legend style, across half the inner legend width.
    /// </summary>
    private void DrawUnit(MutablePoint2D p)
    {
        p.Y += HalfLineSpacing;
        var width = (AoI.Extension.Width - (2 * FrameDistance)) / 2;
        Canvas.Childrens.Add(GfxFactory.Text(@"cd/m²", p.X, p.Y, width, _legendHugeStyle));
    }

    /// <summary>
    /// For each plane, draws a short sample line in its colour and dash pattern, then its angle
    /// label, and moves down one text line.
    /// </summary>
    private void DrawPlaneLegend(MutablePoint2D p)
    {
        p.X = FrameDistance;
        p.Y += 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeNormalInPt);

        // The sample line is 5 % of the plot width, and the label box is five normal-font heights
        // wide.
        var lineLength = (int)(AoI.Extension.Width * 0.05);
        var textWidth = Canvas.PtToPx(_settings.FontSizeNormalInPt) * 5;

        for (var i = 0; i < _settings.PlaneConfiguration.Count; i++)
        {
            IStrokeStyle lineStyle;
            if (_settings.PlaneConfiguration[i].LineType == LineType.Dashed)
            {
                var dashStyle = GfxFactory.DashArray(_settings.PlaneConfiguration[i].DashStyle.Solid,
                    _settings.PlaneConfiguration[i].DashStyle.Gap);

                lineStyle = GfxFactory.StrokeStyle(1, _settings.PlaneConfiguration[i].PathColor, dashStyle);
            }
            else
            {
                lineStyle = GfxFactory.StrokeStyle(1, _settings.PlaneConfiguration[i].PathColor);
            }

            Canvas.Childrens.Add(GfxFactory.Line(p.X,
                p.Y,
                p.X + lineLength,
                p.Y,
                lineStyle));

            p.X += lineLength + FrameDistance;

            Canvas.Childrens.Add(GfxFactory.Text(
                string.Format(CultureInfo.InvariantCulture,
                    @"g = {0:F1}°",
                    _settings.PlaneConfiguration[i].Angle),
                p.X,
                p.Y,
                textWidth,
                _legendLeftStyle));

            p.X = FrameDistance;
            p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
        }
    }

    /// <summary>
    /// Throws if the plane list is null or empty. It must run before GetLegendHeight and
    /// GetMaximumLuminance read the plane count.
    /// </summary>
    private void ConfigurePlanes()
    {
        if (_settings.PlaneConfiguration == null ||
            !_settings.PlaneConfiguration.Any())
        {
            throw new ArgumentException("No planes are configured. Configuration is not valid!");
        }
    }

    /// <summary>
    /// Takes the highest luminance over every plane and every C angle of the first entry, here
    /// passing the C angle values rather than sample indices. Starting from 0 means it returns 0 if
    /// all values are zero or negative.
    /// </summary>
    private double GetMaximumLuminance()
    {
        var maxLuminance = 0.0;

        var leo = Data.ReadModel.Leos[0];
        var totalFlux = leo.Photometry.TotalFlux;

        foreach (var lineSettings in _settings.PlaneConfiguration)
        {
            foreach (var cAngle in leo.Photometry.CAngles)
            {
                var luminance = Data.Calculations.GetLuminance(
                    leo,
                    InterpolationType.Hyperbolical,
                    cAngle,
                    lineSettings.Angle,
                    totalFlux);
                if (luminance > maxLuminance)
                {
                    maxLuminance = luminance;
                }
            }
        }

        return maxLuminance;
    }

    /// <summary>
    /// Samples luminance around the full circle for one plane and turns each sample into a canvas
    /// point.
    /// </summary>
    private MutablePoint2D[] GetPointsForPlane(PathSettings lineSettings)
    {
        var numOfSamples = 360 / Std.SampleStep;
        var leo = Data.ReadModel.Leos.First();
        var curvePoints = new List<MutablePoint2D>();

        for (var i = 0; i < numOfSamples; i++)
        {
            // The luminance is scaled so _maxLuminance lands on the _systemFactor radius. For
            // example, 1750 out of 3500 with a 280 px radius gives 140 px.
            var radialValue = Data.Calculations.GetLuminance(
                                  leo,
                                  InterpolationType.Hyperbolical,
                                  i,
                                  lineSettings.Angle,
                                  Data.ReadModel.Leos[0].Photometry.TotalFlux) /
                              _maxLuminance * _systemFactor;
            // The sample index i serves directly as the angle in degrees for the point's
            // direction.
            var x = AoI.Centre.X + (Math.Sin(((double)i).ToRadian()) * radialValue);
            var y = AoI.Centre.Y + (Math.Cos(((double)i).ToRadian()) * radialValue);

            curvePoints.Add(new MutablePoint2D((int)x, (int)y));
        }

        // Repeats the first point so the polygon closes.
        curvePoints.Add(curvePoints.First());

        return curvePoints.ToArray();
    }
}
