using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the isolux chart: a grid of XLength × YLength m with XCount × YCount points
/// under a luminaire at LightCenterHeight m, and one plane configuration per illuminance level
/// (the PathSettings' Angle holds the level in lx). Values left at 0 or None are worked out from
/// the data, and the chart writes them back.
/// </summary>
public class IsoluxChartSettings : Settings
{
    public double XLength { get; set; }
    public double YLength { get; set; }
    public int XCount { get; set; }
    public int YCount { get; set; }
    public double LightCenterHeight { get; set; }
    public BodyShape BodyShape { get; set; }
    public LumPosition LumPosition { get; set; }
    public double XLengthBody { get; set; }
    public double YLengthBody { get; set; }
    public List<double> IlluminanceThresholdValues { get; set; } = [];
    public List<PathSettings> PlaneConfiguration { get; set; } = [];
    public int LeftScaleWidth { get; set; } = 40;
    public int TopScaleHeight { get; set; } = 20;
    public bool ShouldBeRotated { get; set; }
    public bool IsPhotometryFileIes { get; set; }
    public bool DefaultValuesAleradyCalculated { get; set; }
}
