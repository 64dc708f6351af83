/*
 * Renders a photometric cone chart. Each configured C plane is drawn as a cone from a common apex,
 * and the chart is cut into height steps labelled with distance, cone diameter and illuminance.
 * Before drawing, ConfigurePlanes pairs each entry in PlaneConfiguration with a beam angle in
 * _beamAngles and prunes the settings list so both stay index-aligned. Create then sizes the
 * canvas and legend, computes the area of interest and step height, and runs the draw methods in
 * the order given by Layerorder. For indirect distributions (_isIndirect), the drawing is flipped
 * vertically: the apex sits at the bottom and the steps are counted upward.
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
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts;

/// <summary>
/// Represents a cone chart.
/// </summary>
public class ConeChart : PhotometryChart, IConeChart
{
    /// <summary>
    /// Pixel height of one step, set in GetCoordinateSystem; DrawCoordinateSystem, DrawCurves and
    /// DrawIlluminances rely on it being set first.
    /// </summary>
    private int _coneStepInPx;
    /// <summary>
    /// Pixel width of the right-hand value column; stays 0 when illuminances are centred or no
    /// legend is shown, so cones then use the full width.
    /// </summary>
    private int _legendWidth;
    /// <summary>
    /// Pixel height of one line of normal text, set in Create before any layer is drawn and used to
    /// stack labels.
    /// </summary>
    private int _textHeightInPx;
    /// <summary>
    /// Multiplier applied to every intensity read from the data before illuminance is computed.
    /// </summary>
    internal double IntensityFactor { get; } = 1;
    private readonly TextStyle _centerStyle;
    private readonly bool _isIndirect;
    private readonly TextStyle _leftStyle;
    private readonly TextStyle _legendCenterStyle;
    private readonly TextStyle _legendLeftStyle;
    private readonly TextStyle _legendRightStyle;
    private readonly TextStyle _rightStyle;
    /// <summary>
    /// Kept alongside the base Settings property because ConfigurePlanes edits its
    /// PlaneConfiguration list, so the settings object passed in is changed by this chart.
    /// </summary>
    internal readonly ConeChartSettings _settings;
    /// <summary>
    /// Total height in the chart's unit system (metres, or feet rounded to whole steps); each step
    /// covers _height / StepCount.
    /// </summary>
    private readonly double _height;
    /// <summary>
    /// The cuurent beam angles for each cplane to draw.
    /// </summary>
    private List<double> _beamAngles = [];

    /// <summary>
    /// Initializes a new instance of the <see cref="ConeChart"/> class.
    /// </summary>
    /// <param name="data">The photometry data.</param>
    /// <param name="settings">The settings for the cone chart.</param>
    public ConeChart(IPhotometryData data, ConeChartSettings settings)
        : base(data, settings)
    {
        // With absolute photometry and a non-zero OtherFlux, intensities are rescaled to that
        // flux, e.g. OtherFlux 2000 and an integrated sum of 1000 give a factor of 2.
        _settings = settings;
        if (!_settings.OtherFlux.Equals(0) && Data.IsAbsolutePhotometry)
            IntensityFactor = settings.OtherFlux / data.Calculations.IntegratedFluxes.Sum;
        else
            IntensityFactor = data.Calculations.GetIntensityFactor();

        // Metric height is taken unchanged; only the imperial branch below replaces it.
        _height = _settings.Height;
        if (_settings.UnitSystem == SystemOfUnits.Imperial)
        {
            // StepCount is the divisor in the rounding below, so it must be non-zero here.
            double heightInFeet = MathToolBox.MeterToFeet(_settings.Height);
            // Rounds the converted height up to a multiple of StepCount, so each step is a whole
            // number of feet. For example, 3 m is 9.84 ft, and with 5 steps 9.84 + 5 - 4.84 gives
            // 10 ft, or 2 ft per step. The result is kept in this chart, not in the settings object.
            _height = heightInFeet + _settings.StepCount - (heightInFeet % _settings.StepCount);
        }
        // Base style for chart text; every other style below is copied from it and overrides only
        // alignment, origin or colour.
        _leftStyle = new()
        {
            FontSize = _settings.FontSizeNormalInPt,
            FontName = _settings.FontName,
            Background = StdTransparent,
            FontColor = _settings.FontColor,
            FontWeight = FontWeight.Regular,
            TextAlignment = TextAlignment.Left,
            BoxOrigin = BoxOrigin.Left,
        };
        // Right-aligned copy used for illuminance values at the right edge of the value column.
        _rightStyle = new(_leftStyle)
        {
            BoxOrigin = BoxOrigin.Right,
            TextAlignment = TextAlignment.Right,
        };
        // Centred copy used for cone diameters and centred illuminances.
        _centerStyle = new(_leftStyle)
        {
            BoxOrigin = BoxOrigin.Center,
            TextAlignment = TextAlignment.Center,
        };
        // Legend styles use the standard font colour instead of the configurable chart font
        // colour.
        _legendLeftStyle = new(_leftStyle)
        {
            FontColor = StdFontColor,
            Background = StdTransparent,
        };
        // Right-aligned legend text, used for the illuminance column heading.
        _legendRightStyle = new(_legendLeftStyle)
        {
            BoxOrigin = BoxOrigin.Right,
            TextAlignment = TextAlignment.Right,
        };
        // Centred legend text, used for the middle column heading.
        _legendCenterStyle = new(_legendLeftStyle)
        {
            BoxOrigin = BoxOrigin.Center,
            TextAlignment = TextAlignment.Center,
        };
        // Decides the chart orientation for every later drawing step.
        _isIndirect = Data.Calculations.IntegratedFluxes.LdcType == LdcType.IndirectProfile;
    }

    #region override methodes

    /// <summary>
    /// Checks if the cone chart is available.
    /// If not an event message will be sent to the delegate.
    /// Conditions to check are:
    /// - distribution photometry
    /// - luminaire flux is != 0
    /// - C0 and C90 planes found
    /// </summary>
    /// <returns>True if the lumichart is available.</returns>
    public override bool IsAvailable()
    {
        // The flux sum must be usable, because illuminances are derived from intensities scaled
        // against it.
        double flux = Data.Calculations.IntegratedFluxes.Sum;
        // double.Equals treats NaN as equal to NaN, unlike ==, so a NaN sum is caught here.
        bool fluxIsZero = flux.Equals(0) || flux.Equals(double.NaN);
        // ConfigurePlanes is only reached when a symmetry exists; it fills _beamAngles and can
        // remove planes from the settings as a side effect.
        bool symmetryIsMissing = Data.Symmetry == LdtSymmetry.NONE || !ConfigurePlanes();
        // Only the C0 and C90 planes are tested here, whatever planes are configured.
        bool beamAnglesOutOfRange = AreBeamAngles180OrGreater(Data.Calculations);
        // All three conditions are evaluated first, so each failing check sends its own error
        // message before the result is returned.
        if (fluxIsZero)
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.LuminaireFluxIsZeroString));
        if (symmetryIsMissing)
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.SymmetryIsMissingString));
        if (beamAnglesOutOfRange)
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, ExceptionAndMessageStrings.AtLeastOneBeamAngle180OrAbove));

        // The chart is available only when none of the three checks failed.
        return !fluxIsZero && !symmetryIsMissing && !beamAnglesOutOfRange;
    }

    /// <summary>
    /// Checks if the cone chart is available.
    /// When some conditions are not fullfilled an exception will be thrown.
    /// Conditions to check are:
    /// - distribution photometry
    /// - luminaire flux is != 0
    /// - C0 and C90 planes found
    /// </summary>
    public override void ValidateAndThrow()
    {
        // Runs the same checks as IsAvailable in the same order, but stops at the first failure
        // instead of collecting messages.
        double flux = Data.Calculations.IntegratedFluxes.Sum;
        if (flux.Equals(0) || flux.Equals(double.NaN))
        {
            // The specific cause is wrapped as the inner exception of a general cone chart
            // rendering exception.
            LuminaireFluxIsZeroException exception = new("idOmega", ExceptionAndMessageStrings.LuminaireFluxIsZeroString);
            // The outer exception always carries the same render-issue text, so callers must
            // inspect the inner exception to learn which check failed.
            throw new ConeChartRenderingException(string.Empty, ExceptionAndMessageStrings.ConeChartRenderIssueString, exception);
        }
        // The same short-circuit as in IsAvailable: ConfigurePlanes is skipped when the symmetry
        // is NONE.
        if (Data.Symmetry == LdtSymmetry.NONE || !ConfigurePlanes())
        {
            // The inner exception names the property that failed the check.
            SymmetryIsMissingException exception = new("Symmetry", ExceptionAndMessageStrings.SymmetryIsMissingString);
            throw new ConeChartRenderingException(string.Empty, ExceptionAndMessageStrings.ConeChartRenderIssueString, exception);
        }
        // A beam angle of 180° or more in C0 or C90 makes a cone unusable, so rendering is
        // refused.
        if (AreBeamAngles180OrGreater(Data.Calculations))
        {
            // The inner exception names the checking method as its source.
            AtLeastOneBeamAngle180OrAboveException exception = new("AreBeamAngles180OrGreater", ExceptionAndMessageStrings.AtLeastOneBeamAngle180OrAbove);
            // Wrapped the same way as the other two failures, so callers can handle all three
            // alike.
            throw new ConeChartRenderingException(string.Empty, ExceptionAndMessageStrings.ConeChartRenderIssueString, exception);
        }
    }

    /// <summary>
    /// Draws the cone chart.
    /// </summary>
    /// <returns>True if the chart was created. False otherwise.</returns>
    public override bool Create()
    {
        // The base class runs its own setup first; its result is not used here.
        base.Create();

        // The canvas must exist before any point-to-pixel conversion below.
        InitializeCanvas();
        // Runs again here so _beamAngles and PlaneConfiguration are aligned and pruned before the
        // legend height is computed from the plane count; the return value is ignored.
        ConfigurePlanes();
        // The legend height is subtracted from the canvas to get the area of interest and the step
        // height.
        GetCoordinateSystem(GetLegendHeight());
        // Set before rendering, because the label placement in every draw method depends on it.
        _textHeightInPx = Canvas.PtToPx(Settings.FontSizeNormalInPt);

        // Children are appended in the configured layer sequence, so this order decides which
        // layer overlaps which.
        RenderLayerOrder();

        // Always reports success; failures surface as exceptions from RenderLayerOrder or the draw
        // methods.
        return true;
    }

    /// <summary>
    /// Draws the legend below the cones.
    /// </summary>
    protected override void DrawLegend()
    {
        // Without a legend nothing is drawn here, which matches GetLegendHeight returning 0.
        if (!Settings.ShowLegend)
            return;
        // A white band with no stroke that covers the whole area below the chart.
        StrokeAndFillStyle background = GfxFactory.StrokeAndFillStyle(0, LandenoColors.Transparent, LandenoColors.White);
        // The band starts at the bottom of the area of interest and fills the remaining canvas
        // height.
        Canvas.Childrens.Add(GfxFactory.Rectangle(0, AoI.Extension.Height, AoI.Extension.Width, CanvasHeight - AoI.Extension.Height, background, null));
        // Legend content starts one frame distance in from the left and below the chart area.
        MutablePoint2D position = new(FrameDistance, AoI.Extension.Height + FrameDistance);
        // For alignments other than DefaultAlign, the column headings move inside the chart area
        // instead of the legend.
        MutablePoint2D columnPosition = GetPositionForColumnDescription(position);
        // Column headings are drawn before the plane rows, which are positioned relative to the
        // legend start.
        DrawColumnDescription(columnPosition);
        if (_settings.ShowPlaneLegend)
        {
            // With CenterOfCone the heading row is not in the legend, so the plane rows are moved
            // up by one text line plus FrameDistance to close the gap.
            if (_settings.ColumnDescriptionAlignment == ConeColumnDescriptionAlignment.CenterOfCone)
                position.Y -= Canvas.PtToPx(_settings.FontSizeNormalInPt) + FrameDistance;
            DrawPlaneLegend(position);
        }
        // Illuminance values are drawn as part of the legend layer, so they follow the legend's
        // place in Layerorder.
        DrawIlluminances();
        // A header is drawn when either a user header or the article number is requested.
        if (_settings.UseArticleNumberInHeader || !string.IsNullOrEmpty(_settings.UserDefinedHeader))
            DrawHeaderContent(new MutablePoint2D(FrameDistance, FrameDistance));
    }

    /// <summary>
    /// Gets the height of the legend in pixel.
    /// </summary>
    /// <returns>The legend height or 0 if no legend is shown.</returns>
    protected override int GetLegendHeight()
    {
        // Returning 0 gives the whole canvas to the cone area.
        if (!_settings.ShowLegend)
            return 0;
        // Example, with 12 px text, FrameDistance 10, HalfLineSpacing 3 and two planes: 10+12+3 =
        // 25, then +20 and +24 gives 69, minus 12 for CenterOfCone gives 57, plus 10 gives 67 px.
        int fontHeightInPx = Canvas.PtToPx(_settings.FontSizeNormalInPt);
        // The first part reserves space for the column heading row.
        int height = FrameDistance + fontHeightInPx + HalfLineSpacing;
        // Without plane rows, only a bottom margin is added.
        if (!_settings.ShowPlaneLegend)
            return height + FrameDistance;
        // Each plane row costs one text line plus one FrameDistance, using the already-pruned
        // PlaneConfiguration count.
        height += _settings.PlaneConfiguration.Count * FrameDistance;
        height += _settings.PlaneConfiguration.Count * fontHeightInPx;
        // With CenterOfCone the heading row sits inside the chart, so its line height is given
        // back.
        if (_settings.ColumnDescriptionAlignment == ConeColumnDescriptionAlignment.CenterOfCone)
            height -= fontHeightInPx;
        return height + FrameDistance;
    }

    /// <summary>
    /// Draws the height steps and the separator of the value column.
    /// </summary>
    protected override void DrawCoordinateSystem()
    {
        // All step lines and the column separator share the configured coordinate-system stroke.
        IStrokeStyle strokeStyle = GfxFactory.StrokeStyle(_settings.CoordSysWidth, _settings.CoordSysColor);
        int width = AoI.Extension.Width;
        int height = AoI.Extension.Height;
        // Draws StepCount - 1 interior lines; the top and bottom edges are left to the frame.
        for (int i = 1; i < _settings.StepCount; i++)
        {
            // Lines fall at whole multiples of the integer step height, e.g. 80, 160, 240 and 320
            // px for 5 steps of 80 px.
            int y = i * _coneStepInPx;
            Canvas.Childrens.Add(GfxFactory.Line(0, y, width, y, strokeStyle, null));
        }
        // The vertical separator marks the left edge of the value column; with _legendWidth 0 it
        // lies on the right edge.
        Canvas.Childrens.Add(GfxFactory.Line(width - _legendWidth, 0, width - _legendWidth, height, strokeStyle, null));
    }

    /// <summary>
    /// Calculates the area of interest, the width of the value column and the height of a cone step.
    /// </summary>
    /// <param name="legendHeight">The height of the legend in pixel.</param>
    protected override void GetCoordinateSystem(int legendHeight)
    {
        // The area of interest spans the full canvas width and the height left over after the
        // legend.
        AoI = new AoI(new MutableSize2D(CanvasWidth, CanvasHeight - legendHeight), _settings.FrameWidth, _settings.DrawFrame);
        // A side value column is reserved only when illuminances are not centred and a legend is
        // shown.
        if (_settings.IlluminanceAlignment != ConeIlluminanceAlignment.InCenter && _settings.ShowLegend)
            _legendWidth = (int)(AoI.Extension.Width / 100d * 28);
        // Integer division: a height of 403 px with 5 steps gives 80 px per step and leaves 3 px
        // unused at the bottom.
        _coneStepInPx = AoI.Extension.Height / _settings.StepCount;
    }
    #endregion

    #region methodes
    /// <summary>
    /// Render all children in the defined layer order.
    /// </summary>
    /// <exception cref="System.ArgumentException"></exception>
    private void RenderLayerOrder()
    {
        // Exactly five entries are required; the entries themselves are not checked for repeats.
        if (_settings.Layerorder == null || _settings.Layerorder.Count != 5)
            throw new System.ArgumentException("Layerorder must contain 5 layer!");
        // Each layer type is drawn once per appearance in the list.
        foreach (LayerType layer in _settings.Layerorder)
        {
            switch (layer)
            {
                case LayerType.CoordinateSystem:
                    DrawCoordinateSystem();
                    break;
                case LayerType.OffsetAndDiameterValues:
                    DrawOffsetsAndDiameter();
                    break;
                case LayerType.Curves:
                    DrawCurves();
                    break;
                case LayerType.Legend:
                    DrawLegend();
                    break;
                case LayerType.Frame:
                    DrawFrame();
                    break;
                // Unknown layer types are skipped silently.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Draw the different cone's.
    /// </summary>
    private void DrawCurves()
    {
        // The apex is placed horizontally centred over the cone area, to the left of the value
        // column.
        int apexY = GetApexY();
        int apexX = (int)((AoI.Extension.Width - _legendWidth) / 2f);
        // The half-angle at which a cone edge from the apex reaches the side of the cone area
        // exactly at full height, e.g. an apexX of 200 and a height of 400 give atan(0.5), about
        // 26.6°.
        double angleOfMaximumTopWidth = Math.Atan((Convert.ToDouble(apexX) / AoI.Extension.Height));
        // Direct cones open downward to the bottom edge, and indirect cones open upward to the top
        // edge.
        int coneBottomY = _isIndirect ? 0 : AoI.Extension.Height;
        MutablePoint2D apex = new(apexX, apexY);
        // Relies on PlaneConfiguration[i] and _beamAngles[i] describing the same plane, which
        // ConfigurePlanes keeps true.
        for (int i = 0; i < _beamAngles.Count; i++)
        {
            PathSettings path = _settings.PlaneConfiguration[i];
            StrokeAndFillStyle strokeAndFill = GfxFactory.StrokeAndFillStyle(path.Width, path.PathColor, path.FillColor);
            if (path.LineType == LineType.Dashed)
            {
                // The dash pattern is added to the same style used for both the fill polygon and
                // the edge lines.
                strokeAndFill.DashArray = GfxFactory.DashArray(path.DashStyle.Solid, path.DashStyle.Gap);
            }
            // The half beam angle, mirrored for wide indirect beams, is converted to radians for
            // the trigonometry.
            double alpha = GetGAngleForHalfBeam(_beamAngles[i]).ToRadian();
            // Cones wider than the cone area would leave the canvas, so their edges are clipped at
            // the sides with a six-point outline.
            if (alpha >= angleOfMaximumTopWidth)
                DrawConeWith6Points(strokeAndFill, apex, coneBottomY, alpha);
            else
                DrawConeWith4Points(strokeAndFill, apex, coneBottomY, alpha);
        }
    }

    /// <summary>
    /// Returns the apex row: FrameWidth for direct charts and the bottom of the area for indirect
    /// charts, unless CenterOfCone shifts it.
    /// </summary>
    private int GetApexY()
    {
        int y = _isIndirect ? AoI.Extension.Height : (int)_settings.FrameWidth;
        // With CenterOfCone the apex moves half a step into the chart, e.g. 40 px for 80 px steps.
        int halfConeStepInPx = (int)(_coneStepInPx * 0.5);
        // Any alignment other than CenterOfCone keeps the edge position.
        if (_settings.ColumnDescriptionAlignment != ConeColumnDescriptionAlignment.CenterOfCone)
            return y;
        // Indirect charts move the apex up from the bottom; direct charts place it at half a step,
        // replacing FrameWidth.
        if (_isIndirect)
            y -= halfConeStepInPx;
        else
            y = halfConeStepInPx;
        return y;
    }

    /// <summary>
    /// Converts a full beam angle into the gamma angle of its edge, measured from the distribution
    /// axis.
    /// </summary>
    private double GetGAngleForHalfBeam(double beamAngle)
    {
        double alpha = beamAngle / 2;
        // Direct beams use the plain half angle.
        if (!_isIndirect)
            return alpha;
        // For indirect beams wider than 90°, the edge angle is taken from Std.G180Degree, so its
        // tangent becomes negative and callers use Math.Abs to recover the width.
        if (beamAngle > 90)
            return Std.G180Degree - alpha;
        else
            return alpha;
    }

    /// <summary>
    /// Draws a triangle whose base lies on coneBottomY, used when the cone fits inside the cone
    /// area.
    /// </summary>
    private void DrawConeWith4Points(StrokeAndFillStyle strokeAndFill, MutablePoint2D apex, int coneBottomY, double beamAngleInRad)
    {
        // The half width at full height is height × tan(angle), e.g. 400 px at 20° gives about 145
        // px; Abs covers the mirrored indirect angles.
        int halfWidth = (int)Math.Abs(AoI.Extension.Height * Math.Tan(beamAngleInRad));
        MutablePoint2D[] points =
        [
            apex,
            new(apex.X - halfWidth, coneBottomY),
            new(apex.X + halfWidth, coneBottomY),
            apex
        ];
        // The filled polygon closes back to the apex; the two edges are then drawn separately as
        // lines on top of it.
        Canvas.Childrens.Add(GfxFactory.Polygon(points, strokeAndFill, null));
        Canvas.Childrens.Add(GfxFactory.Line(apex, new(apex.X - halfWidth, coneBottomY), strokeAndFill, null));
        Canvas.Childrens.Add(GfxFactory.Line(apex, new(apex.X + halfWidth, coneBottomY), strokeAndFill, null));
    }

    /// <summary>
    /// Draws a cone whose edges hit the left and right sides of the cone area before reaching the
    /// bottom, so the outline runs down the sides to the bottom corners.
    /// </summary>
    private void DrawConeWith6Points(StrokeAndFillStyle strokeAndFill, MutablePoint2D apex, int coneBottomY, double beamAngleInRad)
    {
        // The vertical distance from the apex at which an edge reaches x = 0, i.e. apexX /
        // tan(angle); e.g. 200 px at 45° gives 200.
        double intersectionY = Math.Abs(apex.X / Math.Tan(beamAngleInRad));
        // For indirect charts the intersection is measured up from the bottom edge.
        if (_isIndirect)
            intersectionY = AoI.Extension.Height - intersectionY;

        // The right side of the outline stops at the value column, not at the canvas edge.
        MutablePoint2D[] points =
        [
            apex,
            new (0, (int)intersectionY),
            new (0, coneBottomY),
            new (AoI.Extension.Width - _legendWidth, coneBottomY),
            new (AoI.Extension.Width - _legendWidth, (int)intersectionY),
            apex
        ];
        // The fill is drawn first and the two visible edges on top, as in DrawConeWith4Points.
        Canvas.Childrens.Add(GfxFactory.Polygon(points, strokeAndFill, null));
        Canvas.Childrens.Add(GfxFactory.Line(apex, new(0, (int)intersectionY), strokeAndFill, null));
        Canvas.Childrens.Add(GfxFactory.Line(apex, new(AoI.Extension.Width - _legendWidth, (int)intersectionY), strokeAndFill, null));
    }

    /// <summary>
    /// Computes and writes the illuminance at each step: one value per plane at the cone edge, and
    /// one on the axis.
    /// </summary>
    private void DrawIlluminances()
    {
        List<PathSettings> _paths = _settings.PlaneConfiguration;
        // There is one slot per plane, plus a final slot for the axis intensity.
        double[] intensities = new double[_beamAngles.Count + 1];
        // The axis points straight down (0) for direct light and straight up (180) for indirect
        // light.
        double gammaPlaneAngle = _isIndirect ? 180 : 0;
        intensities[_beamAngles.Count] = (Data.Calculations.GetIntensity(0, 0, gammaPlaneAngle) * IntensityFactor);
        for (int i = 0; i < _beamAngles.Count; i++)
        {
            // Each plane's intensity is read at its edge gamma angle and scaled by
            // IntensityFactor.
            intensities[i] = Data.Calculations.GetIntensity(0, _paths[i].Angle, GetGAngleForHalfBeam(_beamAngles[i])) * IntensityFactor;
        }
        // The distance covered by each step in chart units, e.g. a height of 10 with 5 steps gives
        // 2 per step.
        double coneStepDistance = _height / _settings.StepCount;
        for (int i = 1; i <= _settings.StepCount; i++)
        {
            // Rows are placed at the lower boundary of step i; indirect charts count steps from
            // the bottom up.
            int yPosition = (_isIndirect ? _settings.StepCount - (i - 1) : i) * _coneStepInPx;
            double illuminance;

            if (_settings.IlluminanceAlignment != ConeIlluminanceAlignment.InCenter)
            {
                for (int c = 0; c < _beamAngles.Count; c++)
                {
                    double gAngle = GetGAngleForHalfBeam(_beamAngles[c]);
                    // For indirect beams the edge angle is turned back into an angle from the axis
                    // before its cosine is taken.
                    double gAngleEdited = _isIndirect ? 180 - gAngle : gAngle;
                    // Inverse square along the slant distance d/cos g, times cos g; e.g. I = 1000,
                    // d = 2 and g = 30° give 1000 / 5.33 × 0.866, about 162.
                    illuminance = intensities[c] / Math.Pow(((i * coneStepDistance) / Math.Cos(gAngleEdited.ToRadian())), 2) * Math.Cos(gAngleEdited.ToRadian());
                    DrawIlluminanceValueLeftOrRight(yPosition, _paths[c].Angle, gAngle, illuminance, true);
                    // Each plane row moves up one text line, so the axis value below ends up above
                    // all plane rows.
                    yPosition -= Canvas.PtToPx(Settings.FontSizeNormalInPt) + HalfLineSpacing;
                }
            }
            // The axis value is I/d², e.g. 1000 / 2² = 250.
            illuminance = intensities[_beamAngles.Count] / Math.Pow(i * coneStepDistance, 2);
            if (_settings.IlluminanceAlignment == ConeIlluminanceAlignment.InCenter)
                DrawIlluminanceValueCentered(yPosition, illuminance);
            else
                DrawIlluminanceValueLeftOrRight(yPosition, gammaPlaneAngle, 0, illuminance, false);
        }
    }

    /// <summary>
    /// Writes one illuminance value centred horizontally in the chart area; the parameter holds the
    /// illuminance, not an intensity.
    /// </summary>
    private void DrawIlluminanceValueCentered(int yPosition, double intensity)
    {
        TextStyle style = _centerStyle;
        if (_settings.ShowIlluminanceValuesInBold)
            style.FontWeight = FontWeight.Bold;
        int valueHeight = Canvas.PtToPx(Settings.FontSizeNormalInPt);
        // Only the Y of this point is used; indirect values sit near the top of their step, direct
        // values one text line above the step boundary.
        MutablePoint2D position = _isIndirect ?
            new(AoI.Extension.Width + FrameDistance, yPosition - _coneStepInPx + valueHeight) :
            new(AoI.Extension.Width + FrameDistance, yPosition - valueHeight);
        // Formatted as a whole number with invariant culture, so the output does not depend on the
        // machine's locale.
        string value = string.Format(CultureInfo.InvariantCulture, "{0:F0}", intensity);
        // Measured with the same weight it will be drawn in, so the box width fits the text.
        Size2D dimension = _settings.ShowIlluminanceValuesInBold ? MeasureText(value, _settings.FontName, _settings.FontSizeNormalInPt, FontType.Primary, FontWeight.Bold) :
            MeasureText(value, _settings.FontName, _settings.FontSizeNormalInPt);
        Canvas.Childrens.Add(GfxFactory.Text(value, AoI.Extension.Width / 2, position.Y, dimension.Width, style, false, null));
    }

    /// <summary>
    /// Writes one row in the side value column: a label on the left, an optional angle in the
    /// middle and the value right-aligned.
    /// </summary>
    private void DrawIlluminanceValueLeftOrRight(int yPosition, double planeAngle, double beamAngle, double intensity, bool showC)
    {
        // Indirect rows are pushed down by as many text lines as there are rows per step, so a
        // step's block stays inside it.
        int valuePositionOffset = _beamAngles.Count + 1;
        MutablePoint2D position = _isIndirect ?
            new(AoI.Extension.Width - _legendWidth + FrameDistance, yPosition - _coneStepInPx + valuePositionOffset * _textHeightInPx) :
            new(AoI.Extension.Width - _legendWidth + FrameDistance, yPosition - _textHeightInPx);
        // Plane rows are labelled with their C plane and edge angle; the axis row shows its gamma
        // angle only.
        if (showC)
        {
            string text = $"E(C{planeAngle:F0})";
            Size2D dimension = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
            Canvas.Childrens.Add(GfxFactory.Text(text, position.X, position.Y, dimension.Width, _leftStyle, false, null));
            // The edge gamma angle is shown with one decimal, centred in the value column.
            text = string.Format(CultureInfo.InvariantCulture, "{0:F1}°", beamAngle);
            dimension = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
            Canvas.Childrens.Add(GfxFactory.Text(text, AoI.Extension.Width - (_legendWidth / 2), position.Y, dimension.Width, _centerStyle, false, null));
        }
        else
        {
            string text = $"E({planeAngle:F0}°)";
            Size2D dimension = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
            Canvas.Childrens.Add(GfxFactory.Text(text, position.X, position.Y, dimension.Width, _leftStyle, false, null));
        }
        // A copy is made so that bold text does not change _rightStyle for other rows.
        TextStyle style = new(_rightStyle);
        if (_settings.ShowIlluminanceValuesInBold)
            style.FontWeight = FontWeight.Bold;
        string valueText = string.Format(CultureInfo.InvariantCulture, "{0:F0}", intensity);
        Size2D valueDimension = MeasureText(valueText, _settings.FontName, _settings.FontSizeNormalInPt);
        // The value is anchored at the right edge minus FrameDistance by the right-origin style.
        Canvas.Childrens.Add(GfxFactory.Text(valueText, AoI.Extension.Width - FrameDistance, position.Y, valueDimension.Width, style, false, null));
    }

    /// <summary>
    /// Writes the height label at each step and, when enabled, the cone diameter of each plane at
    /// that height.
    /// </summary>
    private void DrawOffsetsAndDiameter()
    {
        // Used to stack the indirect diameter labels downward from the top of each step.
        int valuePositionOffset = _beamAngles.Count + 1;
        TextStyle centerStyle = new(_centerStyle);
        if (_settings.ShowDiameterValuesInBold)
            centerStyle.FontWeight = FontWeight.Bold;

        // Recomputed with the same integer division as _coneStepInPx.
        int coneStepInPx = AoI.Extension.Height / _settings.StepCount;
        double coneStepDistance = _height / _settings.StepCount;
        int coneCenterX = (int)((AoI.Extension.Width - _legendWidth) / 2f);
        for (int i = 1; i <= _settings.StepCount; i++)
        {
            // The distance from the apex to the step boundary, e.g. 3 × 2 = 6 at the third step.
            double heightValue = i * coneStepDistance;
            // One text line above the step boundary; indirect charts count from the bottom.
            int yPosition = (_isIndirect ? _settings.StepCount - (i - 1) : i) * coneStepInPx - _textHeightInPx;
            if (_settings.ShowHeightValues)
            {
                // Heights are shown with one decimal in invariant culture.
                string text = string.Format(CultureInfo.InvariantCulture, "{0:F1}", heightValue);
                Size2D dimension = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
                // Indirect labels move to the top part of their step, because the cone opens
                // upward.
                Canvas.Childrens.Add(_isIndirect ?
                    GfxFactory.Text(text, FrameDistance, yPosition - coneStepInPx + (2 * _textHeightInPx), dimension.Width, _leftStyle, false, null) :
                    GfxFactory.Text(text, FrameDistance, yPosition, dimension.Width, _leftStyle, false, null));
            }

            // Diameters are only drawn when illuminances use the side column and diameters are
            // enabled.
            if (_settings.IlluminanceAlignment == ConeIlluminanceAlignment.InCenter || !_settings.ShowDiameterValues)
                continue;
            for (int c = 0; c < _beamAngles.Count; c++)
            {
                double gAngle = GetGAngleForHalfBeam(_beamAngles[c]);
                // Diameter = 2·d·tan(g), e.g. d = 2 at 30° gives about 2.31; Abs below handles the
                // mirrored indirect angles.
                double coneDiameter = 2 * i * coneStepDistance * Math.Tan(gAngle.ToRadian());
                string text = string.Format(CultureInfo.InvariantCulture, "{0:F2}", Math.Abs(coneDiameter));
                Size2D dimension = MeasureText(text, _settings.FontName, _settings.FontSizeNormalInPt);
                Text drawable;
                // Indirect labels run downward from the top of the step; direct labels stack
                // upward from its bottom, one line per plane.
                if (_isIndirect)
                    drawable = GfxFactory.Text(text, coneCenterX, yPosition - coneStepInPx + ((valuePositionOffset - c + 1) * _textHeightInPx), dimension.Width, centerStyle, false, null);
                else
                    drawable = GfxFactory.Text(text, coneCenterX, yPosition - (c * _textHeightInPx) - HalfLineSpacing, dimension.Width, centerStyle, false, null);

                Canvas.Childrens.Add(drawable);
            }
        }
    }

    /// <summary>
    /// Writes the column headings for height, diameter and illuminance across three equal-width
    /// columns.
    /// </summary>
    private void DrawColumnDescription(MutablePoint2D p)
    {
        // Each column gets a third of the width inside the frame distances.
        int columnWidth = (AoI.Extension.Width - (2 * FrameDistance)) / 3;
        // Direct charts with centred illuminances get a double half-line gap above the headings.
        if (!_isIndirect && _settings.IlluminanceAlignment == ConeIlluminanceAlignment.InCenter)
            p.Y += 2 * HalfLineSpacing;
        else
            p.Y += HalfLineSpacing;
        // Missing heading texts are drawn as empty strings.
        Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForHeightDistance ?? "", p.X, p.Y, columnWidth, _legendLeftStyle, false, null));
        p.X += columnWidth;
        // With centred illuminances only two headings are drawn: height and illuminance.
        if (_settings.IlluminanceAlignment == ConeIlluminanceAlignment.InCenter)
        {
            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForIlluminance ?? "", AoI.Extension.Width / 2, p.Y, columnWidth, _legendCenterStyle, false, null));
        }
        else
        {
            // The diameter heading is centred over the cone area, matching the diameter labels' X.
            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForConeDiameter ?? "", (AoI.Extension.Width - _legendWidth) / 2, p.Y, columnWidth, _legendCenterStyle, false, null));
            // The illuminance heading is right-aligned to the same edge as the values.
            Canvas.Childrens.Add(GfxFactory.Text(_settings.TextForIlluminance ?? "", (AoI.Extension.Width - FrameDistance), p.Y, columnWidth, _legendRightStyle, false, null));
        }
    }

    /// <summary>
    /// Draws one legend row per plane: a sample line in the plane's colour and dash, then its
    /// C-plane pair and beam angle.
    /// </summary>
    private void DrawPlaneLegend(MutablePoint2D p)
    {
        p.X = FrameDistance;
        // Starts below the heading row, which takes one text line and two frame distances.
        p.Y += 2 * FrameDistance + Canvas.PtToPx(_settings.FontSizeNormalInPt);
        // The sample line is 5% of the chart width.
        int planeLength = (int)(AoI.Extension.Width * 0.05);
        for (int i = 0; i < _beamAngles.Count; i++)
        {
            IStrokeStyle strokeStyle;
            if (_settings.PlaneConfiguration[i].LineType == LineType.Dashed)
            {
                // The same dash pattern as the cone edge, drawn with a fixed 1.0 stroke width.
                DashArray dash = GfxFactory.DashArray(_settings.PlaneConfiguration[i].DashStyle.Solid, (double)_settings.PlaneConfiguration[i].DashStyle.Gap);
                strokeStyle = GfxFactory.StrokeStyle(1.0, _settings.PlaneConfiguration[i].PathColor, dash);
            }
            else
            {
                strokeStyle = GfxFactory.StrokeStyle(1.0, _settings.PlaneConfiguration[i].PathColor);
            }
            Canvas.Childrens.Add(GfxFactory.Line(p.X, p.Y, p.X + planeLength, p.Y, strokeStyle, null));
            // The label starts one FrameDistance after the sample line.
            p.X += FrameDistance + planeLength;
            if (string.IsNullOrEmpty(_settings.TextForBeamAngle))
            {
                // Example: plane 0 with a beam of 35.2° gives "C0/C180 35.2°".
                Canvas.Childrens.Add(GfxFactory.Text(string.Format(CultureInfo.InvariantCulture, "C{0:F0}/C{1:F0} {2:F1}°", _settings.PlaneConfiguration[i].Angle, _settings.PlaneConfiguration[i].Angle + 180, _beamAngles[i]), p.X, p.Y, this.AoI.Extension.Width, _legendLeftStyle, false, null));
            }
            else
            {
                // With a beam-angle caption the angle is wrapped in parentheses after that text.
                Canvas.Childrens.Add(GfxFactory.Text(string.Format(CultureInfo.InvariantCulture, "C{0:F0}/C{1:F0} ({2}: {3:F1}°)", _settings.PlaneConfiguration[i].Angle, _settings.PlaneConfiguration[i].Angle + 180, _settings.TextForBeamAngle, _beamAngles[i]), p.X, p.Y, this.AoI.Extension.Width, _legendLeftStyle, false, null));
            }
            // Each row resets X and moves down one text line plus a half line.
            p.X = FrameDistance;
            p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
        }
    }

    /// <summary>
    /// Draws the custom header content for the chart.
    /// </summary>
    /// <param name="p">The position to draw the content.</param>
    private void DrawHeaderContent(MutablePoint2D p)
    {
        // A copy of the legend style, with the product-description size and a top-anchored box, so
        // the shared style is not changed.
        TextStyle legendStyle = new(_legendLeftStyle);
        legendStyle.FontSize = _settings.FontSizeProductDescriptionInPt;
        legendStyle.BoxOrigin |= BoxOrigin.Top;
        // The header band spans the chart width minus a frame width on each side.
        double width = AoI.Extension.Width - (2 * _settings.FrameWidth);

        // The band height is one header text line plus a half-line gap above and below.
        int topY = Canvas.PtToPx(_settings.FontSizeProductDescriptionInPt) + 2 * HalfLineSpacing;
        // The band is white with alpha 192, so the chart beneath still shows through.
        StrokeAndFillStyle strokeAndFill = GfxFactory.StrokeAndFillStyle(_settings.FrameWidth, LandenoColors.Transparent, LandenoColors.White.WithAlpha(192));
        RectangleShape headerRectangle = GfxFactory.Rectangle(_settings.FrameWidth, _settings.FrameWidth, width, topY, strokeAndFill);
        // A user header takes the first band; the article number then moves to a second band.
        bool userHeader = !string.IsNullOrEmpty(_settings.UserDefinedHeader);
        if (userHeader)
        {
            Canvas.Childrens.Add(headerRectangle);
            Canvas.Childrens.Add(GfxFactory.Text(_settings.UserDefinedHeader!, FrameDistance, 0, width, legendStyle));
        }

        // Without a user header, the article number uses the first band.
        if (!userHeader && _settings.UseArticleNumberInHeader)
        {
            Canvas.Childrens.Add(headerRectangle);
            Canvas.Childrens.Add(GfxFactory.Text(Data.ArticleNumber, FrameDistance, 0, width, legendStyle));
        }
        if (userHeader && _settings.UseArticleNumberInHeader)
        {
            // The second band starts directly below the first, overlapping it by one pixel.
            RectangleShape articeNoRectangle = GfxFactory.Rectangle(_settings.FrameWidth, _settings.FrameWidth + topY - 1, width, topY, strokeAndFill);
            Canvas.Childrens.Add(articeNoRectangle);
            Canvas.Childrens.Add(GfxFactory.Text(Data.ArticleNumber, FrameDistance, topY - 1, width, legendStyle));
        }
    }

    /// <summary>
    /// Configure the plane list with C planes and the beam angles for all planes.
    /// </summary>
    /// <returns>True if the configration is correct. False, if not.</returns>
    private bool ConfigurePlanes()
    {
        // Rebuilds the beam angle list on every call, so repeated calls from IsAvailable,
        // ValidateAndThrow and Create stay consistent.
        _beamAngles.Clear();
        List<int> notFound = [];
        for (int i = 0; i < _settings.PlaneConfiguration.Count; i++)
        {
            double plane = _settings.PlaneConfiguration[i].Angle;
            // Planes without a beam angle are collected by index and reported with an information
            // message.
            if (Data.Calculations.TryGetBeamAngleForCPlane(plane, out double beamAngle))
            {
                _beamAngles.Add(beamAngle);
            }
            else
            {
                notFound.Add(i);
                MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Information, $"C{plane} and C{plane + 180} not symmetrical!"));
            }
        }

        // Removing from the highest index down keeps the remaining collected indices valid.
        for (int i = notFound.Count - 1; i >= 0; i--)
        {
            // This edits the caller's settings list, so removed planes stay removed for later
            // calls.
            _settings.PlaneConfiguration.RemoveAt(notFound[i]);
        }
        // Returns false before duplicate pruning when a beam angle equals Std.C180Degree.
        if (AreSomeBeamAngles90(_beamAngles))
        {
            MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Information, "Beam angles are 90°!"));
            return false;
        }
        if (_beamAngles.Count > 1)
        {
            // Later planes whose beam angle value already appeared earlier are dropped with their
            // plane, e.g. [30, 40, 30] becomes [30, 40], so identical cones are drawn only once.
            for (int i = _beamAngles.Count - 1; i > 0; i--)
            {
                if (_beamAngles.IndexOf(_beamAngles[i]) < i)
                {
                    _beamAngles.RemoveAt(i);
                    _settings.PlaneConfiguration.RemoveAt(i);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// DefaultAlign keeps the heading in the legend at the given point; other alignments put it
    /// inside the chart area.
    /// </summary>
    private MutablePoint2D GetPositionForColumnDescription(MutablePoint2D position)
    {
        int fontHeightInPx = Canvas.PtToPx(Settings.FontSizeNormalInPt);
        if (_settings.ColumnDescriptionAlignment == ConeColumnDescriptionAlignment.DefaultAlign)
            return position;
        // Direct charts put the heading at the top-left of the chart.
        if (!_isIndirect)
            return new MutablePoint2D(FrameDistance, FrameDistance);
        // Indirect charts put the heading one text line plus a half line above the bottom of the
        // chart, next to the apex.
        return new MutablePoint2D(FrameDistance, AoI.Extension.Height - fontHeightInPx - HalfLineSpacing);
    }

    /// <summary>
    /// Returns true when any beam angle exactly equals Std.C180Degree; an empty list gives false.
    /// </summary>
    private bool AreSomeBeamAngles90(IList<double> beamAngles)
    {
        bool someBeamAngles90 = false;
        for (int i = 0; i < beamAngles.Count; i++)
        {
            // Equals makes an exact comparison, so only an exact match counts.
            someBeamAngles90 |= beamAngles[i].Equals(Std.C180Degree);
        }
        return someBeamAngles90;
    }

    /// <summary>
    /// Checks only the C0 and C90 planes from the calculator, independent of PlaneConfiguration.
    /// </summary>
    private bool AreBeamAngles180OrGreater(ILightDistributionCalculator calculator)
    {
        bool _beamAngles180OrGreater = false;
        List<double> planes =
        [
            0,
            90
        ];
        foreach (double plane in planes)
        {
            // Only the out value is compared; the success flag of the lookup is not used.
            calculator.TryGetBeamAngleForCPlane(plane, out double beamAngle);
            if (beamAngle >= 180)
            {
                // The first angle of 180° or more decides the result, so the remaining planes are
                // skipped.
                _beamAngles180OrGreater = true;
                break;
            }
        }
        return _beamAngles180OrGreater;
    }
    #endregion
}
