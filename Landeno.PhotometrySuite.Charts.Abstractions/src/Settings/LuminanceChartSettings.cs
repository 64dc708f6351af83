using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the luminance chart: one curve per gamma angle (the PathSettings' Angle), drawn
/// around all C planes. A CustomLuminance other than 0 sets the scale in cd/m².
/// </summary>
public class LuminanceChartSettings : Settings
{
    public List<PathSettings> PlaneConfiguration { get; set; } =
    [
        new PathSettings(65, 2, LandenoColors.Red, LandenoColors.Transparent, new DashStyle(1, 0), LineType.Solid),
        new PathSettings(75, 2, LandenoColors.Blue, LandenoColors.Transparent, new DashStyle(8, 4), LineType.Dashed),
        new PathSettings(85, 2, new LandenoColor(0, 160, 0), LandenoColors.Transparent, new DashStyle(1, 0), LineType.Solid)
    ];

    public double CustomLuminance { get; set; }
    public bool ShowAngles { get; set; } = true;
    public bool ShowLuminance { get; set; } = true;
    public bool ShowValueUnit { get; set; } = true;
    public bool ShowPlanesLegend { get; set; } = true;
    public string HintTextForIndirectOnly { get; set; } = "Indirect light only";
}
