using Landeno.PhotometrySuite.Charts.Abstractions.Enums;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the light distribution data table: C angles as columns, gamma angles as rows.
/// Sizes left at 0 (canvas, cells, counts and steps of the angles, header and footer heights) are
/// worked out by the dimensions calculator and written back. The styles are scaled by ScaleFactor.
/// </summary>
public class LightDistributionDataTableSettings : Settings
{
    public LightDistributionDataTableSettings()
    {
        Dimensions = new Landeno.PhotometrySuite.Charts.DataInterface.CanvasSize(0, 0);
    }

    public TextStyle HeaderSubHeaderAndFooter { get; set; } = new() { FontSize = 10, Background = LandenoColors.Transparent };
    public TextStyle ColumnHeader { get; set; } = new() { FontSize = 8, FontWeight = FontWeight.Bold, TextAlignment = TextAlignment.Center, Prefix = "C", Suffix = "°" };
    public TextStyle RowHeader { get; set; } = new() { FontSize = 8, FontWeight = FontWeight.Bold, TextAlignment = TextAlignment.Center, Prefix = "γ ", Suffix = "°" };
    public TextStyle EvenRows { get; set; } = new() { FontSize = 8, TextAlignment = TextAlignment.Right };
    public TextStyle UnevenRows { get; set; } = new() { FontSize = 8, TextAlignment = TextAlignment.Right, Background = new LandenoColor(235, 235, 235) };

    public LightDistributionRepresentation LightDistributionRepresentation { get; set; } = LightDistributionRepresentation.Intensity;
    public double OtherFlux { get; set; }
    public double ScaleFactor { get; set; } = 1;
    public int CCount { get; set; }
    public double CIncrement { get; set; }
    public int GCount { get; set; }
    public double GIncrement { get; set; }
    public int CellWidth { get; set; }
    public int CellHeight { get; set; }
    public int RemainderWidth { get; set; }
    public int RemainderHeight { get; set; }
    public int HeaderHeight { get; set; }
    public int FooterHeight { get; set; }
    public string OriginCellContent { get; set; } = "cd/klm";
    public string TextForHeader { get; set; } = string.Empty;
    public string TextForSubHeader { get; set; } = string.Empty;
    public string TextForFooter { get; set; } = string.Empty;
}
