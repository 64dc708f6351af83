using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the glare rating charts. Lengths (Radius, distances) are in view box units;
/// a glare rating r is drawn (r - ZeroPointOffset) × Scale long. The chart is drawn TargetSize
/// pixels along the view box's longer side. Rotations are in radians.
/// </summary>
public abstract class GlareRatingChartSettings : Settings
{
    public double TargetSize { get; set; } = 600;
    public int Radius { get; set; } = 100;
    public int Scale { get; set; } = 2;
    public double ZeroPointOffset { get; set; } = 10;
    public double RefCoordSysZRotation { get; set; }
    public double BuildingRotation { get; set; }
    public double LineWidth { get; set; } = 1;
    public double LineWidthMax { get; set; } = 3;
    public LandenoColor LineColor { get; set; } = LandenoColors.Black;
    public double CriticalLineWidth { get; set; } = 1;
    public double CriticalLineLength { get; set; } = 20;
    public LandenoColor CriticalColor { get; set; } = LandenoColors.Red;
    public double CircleLineWidth { get; set; } = 1;
    public LandenoColor MaxValueColor { get; set; } = LandenoColors.Orange;
    public LandenoColor MinValueColor { get; set; } = LandenoColors.Blue;
    public LandenoColor LimitCircleColor { get; set; } = LandenoColors.LightGray;
    public bool ShowMax { get; set; } = true;
    public bool ShowMin { get; set; }
    public bool HighlightAngle { get; set; }
    public LandenoColor HighlightAngleColor { get; set; } = LandenoColors.Yellow;
    public bool HighlightGlobalMax { get; set; } = true;

    /// <summary>
    /// The region of the view box that the chart shows.
    /// </summary>
    public abstract RectangleI GetViewport();
}

/// <summary>
/// One observer at Center; the view box holds its circle and the angle labels around it.
/// </summary>
public class GlareRatingPointChartSettings : GlareRatingChartSettings
{
    public GlareRatingObserverData Observer { get; set; } = new();
    public MutablePoint2D Center { get; set; } = new(150, 150);

    public override RectangleI GetViewport()
    {
        var margin = Radius * 3 / 2;
        return new RectangleI(Center.X - margin, Center.Y - margin, Center.X + margin, Center.Y + margin);
    }
}

/// <summary>
/// Observers on a grid of Width × Height, framed by a rectangle turned by Rotation about the
/// grid's centre; AdjustOnX/Y keep the frame a radius and a point distance inside the edges.
/// </summary>
public class GlareRatingGridChartSettings : GlareRatingChartSettings
{
    public List<GlareRatingObserverData> Observers { get; set; } = [];
    public int Width { get; set; } = 500;
    public int Height { get; set; } = 500;
    public double Rotation { get; set; }
    public bool AdjustOnX { get; set; }
    public bool AdjustOnY { get; set; }
    public int PointDistanceX { get; set; }
    public int PointDistanceY { get; set; }

    public override RectangleI GetViewport()
    {
        return new RectangleI(0, 0, Width, Height);
    }
}
