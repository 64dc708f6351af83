using Landeno.PhotometrySuite.Analytics.Abstractions;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the UGR tables. The texts are the table's captions; the footer lines are
/// format strings with the flux as {0} (the second table's lines after the first take the
/// spacing-to-height ratio). The second table draws its cells in the styles below, scaled by ScaleFactor.
/// Reflections, when given, are the 15 reflectance combinations (ceiling, walls, floor × 5).
/// </summary>
public class UgrTableSettings : Settings
{
    public double OtherFlux { get; set; }
    public double[,] Reflections { get; set; }
    public UgrShr SpaceToHeightRatio { get; set; } = UgrShr.Lower;
    public double ScaleFactor { get; set; } = 1;

    public string TextForHeader { get; set; } = "UGR table (CIE 117)";
    public string TextForSubHeader { get; set; } = string.Empty;
    public string TextForCeiling { get; set; } = "Ceiling";
    public string TextForWalls { get; set; } = "Walls";
    public string TextForFloor { get; set; } = "Floor";
    public string TextForRoomSizeColumn { get; set; } = "Room size";
    public string TextForCrosswiseColumn { get; set; } = "Viewed crosswise";
    public string TextForEndwiseColumn { get; set; } = "Viewed endwise";
    public string TextForVariationOfPosition { get; set; } = "Variation of the observer position for the luminaire distances S";
    public string TextForStandardTable { get; set; } = "Standard table";
    public string TextForCorrectionSummand { get; set; } = "Correction summand";
    public string TextForFooter { get; set; } = "Corrected for a luminous flux of {0}";

    public TextStyle TableHeader { get; set; } = Cell(12, FontWeight.Bold, TextAlignment.Left);
    public TextStyle ReflectionRowHeader { get; set; } = Cell(9, FontWeight.Normal, TextAlignment.Left);
    public TextStyle ReflectionValues { get; set; } = Cell(9, FontWeight.Normal, TextAlignment.Center);
    public TextStyle UgrValuesColumnHeader { get; set; } = Cell(9, FontWeight.Normal, TextAlignment.Center);
    public TextStyle UgrValuesRowHeader { get; set; } = Cell(9, FontWeight.Normal, TextAlignment.Right);
    public TextStyle Default { get; set; } = Cell(9, FontWeight.Normal, TextAlignment.Center);
    public TextStyle VariationOfObserverPosition { get; set; } = Cell(9, FontWeight.Normal, TextAlignment.Left);
    public TextStyle StandardTableAndCorrectionSummand { get; set; } = Cell(9, FontWeight.Normal, TextAlignment.Left);
    public TextStyle TableFooter { get; set; } = Cell(8, FontWeight.Normal, TextAlignment.Left);

    /// <summary>
    /// A table cell: transparent, so that empty frame cells drawn over a text leave it visible,
    /// with a black 1 px frame on the sides the table asks for.
    /// </summary>
    private static TextStyle Cell(double fontSize, FontWeight fontWeight, TextAlignment alignment)
    {
        return new TextStyle
        {
            FontSize = fontSize,
            FontWeight = fontWeight,
            TextAlignment = alignment,
            Background = LandenoColors.Transparent,
            FrameColor = LandenoColors.Black,
            FrameThickness = 1
        };
    }
}
