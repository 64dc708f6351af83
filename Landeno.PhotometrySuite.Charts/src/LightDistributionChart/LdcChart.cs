/*
 * Builds a light distribution chart and leaves the curves, intensity labels and angle labels to
 * subclasses. Create runs the base setup, prepares the canvas, fills PlanesToDraw and
 * MaxIntensity, builds the coordinate system from the legend height, and then draws five layers in
 * the order given by the settings. The legend part draws a background, the header, the unit text,
 * the flux or efficiency text and one row per plane. These legend helpers all move one shared
 * MutablePoint2D, so each one starts where the one before it stopped.
 */
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Landeno.PhotometrySuite.Charts.LightDistributionChart;

public abstract class LdcChart : PhotometryChart
{
    private readonly TextStyle _legendLeftHugeStyle;
    private readonly TextStyle _legendNormalStyle;
    private readonly TextStyle _legendRightHugeStyle;
    private readonly LdcSettings _settings;
    protected abstract void DrawCurves();
    protected abstract void DrawIntensities(LdcType ldcType);
    protected abstract void DrawAngles(MutablePoint2D p, LdcType ldcType);
    /// <summary>
    /// Stays 1.0 unless the constructor sets it. For absolute photometry with OtherFlux set, it
    /// becomes OtherFlux divided by the integrated flux; for example 3000 lm over 1500 lm gives
    /// 2.0.
    /// </summary>
    protected double IntensityFactor { get; } = 1.0;
    protected List<PathSettings> PlanesToDraw { get; } = [];

    protected LdcChart(IPhotometryData data, LdcSettings settings) : base(data, settings)
    {
        _settings = settings;
        // A zero OtherFlux means no override. Relative photometry never rescales, even when
        // OtherFlux is set.
        if (!_settings.OtherFlux.Equals(0) && data.IsAbsolutePhotometry)
        {
            IntensityFactor = settings.OtherFlux / data.Calculations.IntegratedFluxes.Sum;
        }

        _legendLeftHugeStyle = new TextStyle
        {
            FontName = _settings.FontName,
            FontSize = _settings.FontSizeHugeInPt,
            Background = StdTransparent,
            FontColor = StdFontColor,
            FontWeight = FontWeight.FwNormal,
            BoxOrigin = BoxOrigin.BoLeftTop,
            TextAlignment = TextAlignment.TaLeft
        };

        // The right style is copied from the left style so that only the anchor and alignment
        // change, which lets right-edge text end at p.X.
        _legendRightHugeStyle = new TextStyle(_legendLeftHugeStyle) { BoxOrigin = BoxOrigin.BoRightTop, TextAlignment = TextAlignment.TaRight };
        _legendNormalStyle = new TextStyle(_legendLeftHugeStyle) { FontSize = _settings.FontSizeNormalInPt };

        // An Undefined setting falls back to the LdcType stored with the integrated fluxes.
        LdcType = settings.LdcType == LdcType.Undefined ? data.Calculations.IntegratedFluxes.LdcType : settings.LdcType;
    }

    protected LdcType LdcType { get; }
    protected double StepSize { get; set; }
    protected double StepCount { get; set; }
    protected double MaxIntensity { get; set; }

    /// <summary>
    /// Subclasses can override this to push the legend background and legend rows further down; the
    /// base class adds no offset.
    /// </summary>
    protected virtual int GetYSpaceForLegend()
    {
        return 0;
    }

    protected override void DrawLegend()
    {
        // Legend background
        Canvas.Childrens.Add(GfxFactory.Rectangle(0, AoI.Extension.Height + GetYSpaceForLegend(), AoI.Extension.Width, CanvasHeight - AoI.Extension.Height + FrameDistance, BackgroundBrush));

        // Intensities 
        if (_settings.ShowIntensities)
        {
            // Intensity labels and the header below are drawn before the ShowLegend check, so they
            // still appear when the legend is hidden.
            DrawIntensities(LdcType);
        }

        // Header content
        if (_settings.UseArticleNumberInHeader || !string.IsNullOrEmpty(_settings.UserDefinedHeader))
        {
            DrawHeaderContent(new MutablePoint2D(FrameDistance, FrameDistance));
        }

        // Early return if only the header should be shown
        if (!_settings.ShowLegend)
        {
            return;
        }

        // The three helpers below change this point in place: DrawUnit shifts it right and down,
        // DrawOutputRatio replaces X and keeps Y, and DrawPlaneLegend resets X and moves Y down
        // row by row.
        var p = new MutablePoint2D(0, AoI.Extension.Height + FrameDistance + GetYSpaceForLegend());

        // Unit -> Default: cd/klm
        if (_settings.ShowValueUnit)
        {
            DrawUnit(p);
        }

        // Luminaire efficiency - Eta LOR
        if (_settings.ShowEfficiency)
        {
            DrawOutputRatio(p);
        }

        // Planes legend
        if (_settings.ShowPlanesLegend)
        {
            DrawPlaneLegend(p);
        }
    }

    public override bool Create()
    {
        // SetupPlanesToDraw runs before GetCoordinateSystem so that MaxIntensity is already set
        // when the coordinate system is built.
        base.Create();
        InitializeCanvas();
        SetupPlanesToDraw();
        GetCoordinateSystem(GetLegendHeight());
        RenderLayerOrder();

        return true;
    }

    private void RenderLayerOrder()
    {
        // Only the count is checked, not uniqueness, so a repeated entry draws its layer again and
        // the layer it replaced is not drawn.
        if (_settings.Layerorder is null || _settings.Layerorder.Count != 5)
        {
            throw new ArgumentException("Layerorder must contain 5 layers!");
        }

        // Layers are added to the canvas in list order, so later entries come after earlier ones
        // in Canvas.Childrens.
        foreach (var layerType in _settings.Layerorder)
        {
            switch (layerType)
            {
                case LayerType.Coordsys:
                    DrawCoordinateSystem();
                    break;
                case LayerType.Angles:
                    if (_settings.ShowAngles)
                    {
                        // Each call gets a fresh point, so the angle labels do not inherit any
                        // offset from the legend.
                        DrawAngles(new MutablePoint2D(), LdcType);
                    }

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
            }
        }
    }

    private void DrawUnit(MutablePoint2D p)
    {
        p.X += FrameDistance;
        p.Y += HalfLineSpacing;

        // The text takes half the inner width. For example, a width of 400 with FrameDistance 10
        // gives 190.
        var width = (AoI.Extension.Width - 2 * FrameDistance) / 2;

        // Only the first Leo's flag decides the unit: absolute data uses "cd" and relative data
        // uses "cd/klm".
        if (Data.ReadModel.Leos[0].Photometry.IsAbsolutePhotometry)
        {
            Canvas.Childrens.Add(GfxFactory.Text("cd", p.X, p.Y, width, _legendLeftHugeStyle));
        }
        else
        {
            Canvas.Childrens.Add(GfxFactory.Text("cd/klm", p.X, p.Y, width, _legendLeftHugeStyle));
        }
    }

    private void DrawHeaderContent(MutablePoint2D p)
    {
        // The header is drawn at the coordinate system origin plus the frame width
        var textStyle = new TextStyle(_legendNormalStyle) { FontSize = _settings.FontSizeProductDescriptionInPt };
        // BoLeftBottom is combined by bitwise OR with the BoLeftTop origin copied from the left
        // style.
        textStyle.BoxOrigin |= BoxOrigin.BoLeftBottom;

        double width = AoI.Extension.Width - 2 * _settings.FrameWidth;
        // The row height is one product-description line in pixels plus half a line spacing above
        // and below. For example, 16 px with HalfLineSpacing 4 gives 24.
        var backgroundHeight = Canvas.PtToPx(_settings.FontSizeProductDescriptionInPt) + 2 * HalfLineSpacing;

        var pStyle = GfxFactory.StrokeAndFillStyle(0, strokeColor: LandenoColors.Transparent, fillColor: LandenoColors.White.WithAlpha(192));
        var background = GfxFactory.Rectangle(x: _settings.FrameWidth, y: _settings.FrameWidth, width: width, height: backgroundHeight, fillStyle: pStyle);

        // When a user header exists it takes the first row, and the article number, if wanted,
        // moves to a second row.
        var shouldDrawBoth = !string.IsNullOrEmpty(_settings.UserDefinedHeader);
        if (shouldDrawBoth)
        {
            // User defined header
            Canvas.Childrens.Add(background);
            Canvas.Childrens.Add(GfxFactory.Text(_settings.UserDefinedHeader, FrameDistance, 0, width, textStyle));
        }


        // Without a user header, the article number alone takes the first row.
        if (!shouldDrawBoth && _settings.UseArticleNumberInHeader)
        {
            // Article number
            Canvas.Childrens.Add(background);
            Canvas.Childrens.Add(GfxFactory.Text(Data.ArticleNumber, FrameDistance, 0, width, textStyle));
        }

        // The second row starts backgroundHeight - 1 lower, so the two backgrounds overlap by one
        // pixel. With a height of 24 it starts at FrameWidth + 23.
        if (shouldDrawBoth && _settings.UseArticleNumberInHeader)
        {
            // Add some color to article number background
            var r = GfxFactory.Rectangle(x: _settings.FrameWidth, y: _settings.FrameWidth + backgroundHeight - 1, width: width, height: backgroundHeight, fillStyle: pStyle);
            Canvas.Childrens.Add(r);
            Canvas.Childrens.Add(GfxFactory.Text(Data.ArticleNumber, FrameDistance, backgroundHeight - 1, width, textStyle));
        }
    }

    private void DrawOutputRatio(MutablePoint2D p)
    {
        // Calculate the width of the remaining area (it is formed by this area + vertical scale)
        var width = (AoI.Extension.Width - 2 * FrameDistance) / 2;

        // The output will be placed the frame distance inside of the right side
        p.X = AoI.Extension.Width - FrameDistance;

        // A nonzero OtherFlux replaces the integrated flux. Absolute data shows that value in
        // whole lumens; relative data instead shows the light output ratio as a percentage, so
        // 0.853 formats as about 85 % in a culture-specific form.
        var efficiency = Data.Calculations.IntegratedFluxes.Sum;
        if (!_settings.OtherFlux.Equals(0))
        {
            efficiency = _settings.OtherFlux;
        }

        Canvas.Childrens.Add(Data.ReadModel.Leos[0].Photometry.IsAbsolutePhotometry ?
            GfxFactory.Text($"{efficiency:F0} lm", p.X, p.Y, width, _legendRightHugeStyle) :
            GfxFactory.Text($"η = {Data.ReadModel.LightOutputRatio:P0}", p.X, p.Y, width, _legendRightHugeStyle));
    }

    private void DrawPlaneLegend(MutablePoint2D p)
    {
        // Text is colored like the corresponding plane

        // The text will be placed the frame distance inside of the bottom left
        p.X = FrameDistance;
        // This skips the row used by the unit and efficiency texts: two frame distances plus one
        // normal text line.
        if (_settings.ShowEfficiency || _settings.ShowValueUnit)
        {
            p.Y += FrameDistance + FrameDistance + Canvas.PtToPx(_settings.FontSizeNormalInPt);
        }

        // Frame distance between the plane legends and their designation
        int distance = FrameDistance;
        var niceHeight = (int)(AoI.Extension.Width * 0.05);
        var widthForHorizontalText = Canvas.PtToPx(_settings.FontSizeNormalInPt) * 8;

        var planes = PlanesToDraw.ToArray();
        for (var i = 0; i < planes.Length; i++)
        {
            IStrokeStyle styleLp;
            if (planes[i].LineType == LineType.Dashed)
            {
                // PlanesToDraw[i] and planes[i] hold the same entry here, because planes is a copy
                // of the list taken before the loop.
                var dashArray = GfxFactory.DashArray(PlanesToDraw[i].DashStyle.Solid, PlanesToDraw[i].DashStyle.Gap);
                styleLp = GfxFactory.StrokeStyle(strokeWidth: planes[i].Width, strokeColor: planes[i].PathColor, dashArray: dashArray);
            }
            else
            {
                styleLp = GfxFactory.StrokeStyle(strokeWidth: planes[i].Width, strokeColor: planes[i].PathColor);
            }

            Canvas.Childrens.Add(GfxFactory.Line(p.X, p.Y, p.X + niceHeight, p.Y, styleLp));
            // The label next to the sample line pairs the plane angle with its opposite half at
            // angle + 180. Each angle is passed through Std.CheckAngleRangeForC and shown without
            // decimals.
            p.X += niceHeight + distance;

            // Add plane text
            Canvas.Childrens.Add(GfxFactory.Text($"C{Std.CheckAngleRangeForC(planes[i].Angle):F0}/C{Std.CheckAngleRangeForC(planes[i].Angle + 180):F0}", p.X, p.Y, widthForHorizontalText, _legendNormalStyle));

            // Prepare next row -> left bottom
            p.X = FrameDistance;
            // Each plane gets its own row, one normal line plus half a line spacing below the
            // previous one.
            p.Y += HalfLineSpacing + Canvas.PtToPx(_settings.FontSizeNormalInPt);
        }
    }

    private void SetupPlanesToDraw()
    {
        var localSettings = _settings;
        // A null or empty plane configuration is rejected before anything is added.
        if (localSettings.PlaneConfiguration is null || !localSettings.PlaneConfiguration.Any())
        {
            throw new ArgumentException("No planes are configured. Configuration is not valid!");
        }

        // The list is cleared first, so calling Create again does not duplicate the planes.
        PlanesToDraw.Clear();

        // Add configured planes
        foreach (var p in localSettings.PlaneConfiguration)
        {
            PlanesToDraw.Add(p);
        }

        // Show IMax
        if (localSettings.ShowPlaneIMax)
        {
            // When requested, the IMax plane is already in the array scanned below, so its
            // intensity counts toward iMax.
            AddPlaneForIMax(localSettings);
        }

        // Regardless of the display or not of the plane IMax
        // We need to determine the max intensity to generate the coordinate system
        if (!GetIMaxForConfiguredPlanes(PlanesToDraw.ToArray(), out var iMax))
        {
            // If we should not display the IMax, we need to do so now to get a valid coordinate system
            if (!localSettings.ShowPlaneIMax)
            {
                // This fallback adds the IMax plane only when the configured planes give no
                // intensity and the plane was not added above, so at most one IMax plane is added.
                AddPlaneForIMax(localSettings);
            }
        }

        // Empty luminaire fluxes can be checked with these criteria
        if (_settings.DoCreateEmptyChartWhenLuminaireFluxIsZero && iMax.IsZero())
        {
            MaxIntensity = Std.DefaultMaxIntensity;
        }
        else
        {
            MaxIntensity = iMax;
        }
    }

    private void AddPlaneForIMax(LdcSettings s)
    {
        // The plane is placed at the C angle of the overall maximum intensity. It is drawn in
        // orange with a faint yellow fill, at the coordinate-system line width and with a 16/16
        // dash pattern.
        var cOfIMax = Data.Calculations.GetCgOfMaxIntensity().C;

        // Determine plane color, use default yellow with a little transparency
        var color = LandenoColors.Yellow.WithAlpha(32);
        var configuration = new PathSettings(cOfIMax, s.CoordSysWidth, LandenoColors.Orange, color, new DashStyle(16, 16));

        PlanesToDraw.Add(configuration);
    }

    /// <summary>
    /// Takes the largest intensity over each plane and its opposite half at angle + C180Degree. The
    /// Try results are ignored and the returned value is used as is. For example, C0 with 300 and
    /// 250 and C90 with 410 gives 410 and returns true.
    /// </summary>
    private bool GetIMaxForConfiguredPlanes(PathSettings[] planes, out double iMax)
    {
        iMax = 0;

        // Get maximum intensity of configured planes 
        for (var i = 0; i < planes.Length; i++)
        {
            Data.Calculations.TryGetMaxIntensityForSpecificCAngle(planes[i].Angle, out var localMaxIntensity);
            if (localMaxIntensity > iMax)
            {
                iMax = localMaxIntensity;
            }

            // Get opposite plane
            Data.Calculations.TryGetMaxIntensityForSpecificCAngle(planes[i].Angle + Std.C180Degree, out localMaxIntensity);
            if (localMaxIntensity > iMax)
            {
                iMax = localMaxIntensity;
            }
        }

        // When every plane gives zero, iMax falls back to the overall maximum but the method still
        // returns false, which tells the caller to add the IMax plane.
        if (iMax.Equals(0))
        {
            iMax = Data.Calculations.GetMaxIntensity();
            return false;
        }

        return true;
    }
}
