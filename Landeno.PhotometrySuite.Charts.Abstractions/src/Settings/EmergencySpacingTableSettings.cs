using Landeno.PhotometrySuite.Analytics.Abstractions;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the emergency spacing tables: escape route or anti-panic area, the mounting
/// heights in m (one table row each), the required illuminances, the maintenance factor and the
/// styles (scaled by ScaleFactor). Empty texts are filled from the Defaults.
/// </summary>
public class EmergencySpacingTableSettings : Settings
{
    public bool IsEscapeRoute { get; set; } = true;
    public List<double> LuminaireMountingHeights { get; set; } = [2, 2.5, 3, 4, 5, 6];

    public SpacingTableInputParams SpacingTableInputParams { get; set; } = new()
    {
        EMinCenterLine = 1,
        EMinHalfWidth = 0.5,
        MaxDiversity = 40,
        EscapeRouteWidth = 2
    };

    public double MaintenanceFactor { get; set; } = 1;
    public double ScaleFactor { get; set; } = 1;
    public bool DrawTable { get; set; } = true;
    public bool IgnoreFrameDistance { get; set; }
    public double TableWidth { get; set; } = 1;
    public LandenoColor TableColor { get; set; } = LandenoColors.Black;
    public double HeaderHeight { get; set; }
    public string TextForHeader { get; set; } = string.Empty;
    public string TextForEscapeRoutesCenter { get; set; } = string.Empty;
    public string TextForMaintenanceFactor { get; set; } = string.Empty;
    public string HeaderMountingHeight { get; set; } = string.Empty;
    public TextStyle HeaderSubHeader { get; set; } = new() { FontSize = 12 };
    public TextStyle TextStyleTabelle { get; set; } = new() { FontSize = 10 };
    public TextStyle CollumHeaderTable { get; set; } = new() { FontSize = 10, FontWeight = FontWeight.Bold };
}
