using Landeno.PhotometrySuite.Charts.Abstractions.Enums;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of the room views (top, side or front): what is drawn (dimensions, workplane,
/// mounting points, luminaire indices, axis texts), the pens and brushes, and the units of the
/// dimension labels. A sensor image (PNG) is drawn in place of the luminaires.
/// </summary>
public class ViewSettings : Settings
{
    public ViewType View { get; set; } = ViewType.Top;
    public SystemOfUnits SystemOfUnits { get; set; } = SystemOfUnits.Metric;
    public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Center;
    public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;
    public bool IgnoreFrameDistance { get; set; }
    public byte[] SensorImage { get; set; }

    public bool DrawRoomDimensions { get; set; } = true;
    public bool DrawSpacingDimensions { get; set; } = true;
    public bool DrawWorkplane { get; set; } = true;
    public bool DrawMountingPoints { get; set; } = true;
    public bool DrawLuminaireIndices { get; set; }
    public bool DrawAxisDescription { get; set; }
    public bool DrawBorderForArrangement { get; set; }
    public bool DrawBorderForLabels { get; set; }
    public bool DrawBoundariesForDimensions { get; set; } = true;
    public string HorizontalAxisText { get; set; } = "x";
    public string VerticalAxisText { get; set; } = "y";

    /// <summary>
    /// The distance in px between two ranks of dimension lines.
    /// </summary>
    public int ScaleFactorPerRank { get; set; } = 12;

    /// <summary>
    /// The width in px of a dimension label's box; 0 takes the text's width.
    /// </summary>
    public int DefaultDimensionLabelWidth { get; set; }

    public TextStyle LabelTextStyle { get; set; } = new() { FontSize = 8, TextAlignment = TextAlignment.Center };

    public double RoomPenWidth { get; set; } = 2;
    public LandenoColor RoomPenColor { get; set; } = LandenoColors.Black;
    public LandenoColor RoomBrushColor { get; set; } = LandenoColors.White;
    public double ArrangementBorderPenWidth { get; set; } = 1;
    public LandenoColor ArrangementBorderPenColor { get; set; } = LandenoColors.Gray;
    public LandenoColor ArrangementBrushColor { get; set; } = LandenoColors.Transparent;
    public double LuminairePenWidth { get; set; } = 1;
    public LandenoColor LuminairePenColor { get; set; } = LandenoColors.Blue;
    public double WorkplanePenWidth { get; set; } = 1;
    public LandenoColor WorkplanePenColor { get; set; } = LandenoColors.Green;
    public LandenoColor MountingPointColor { get; set; } = LandenoColors.Red;
    public double DimensionPenWidth { get; set; } = 1;
    public LandenoColor DimensionPenColor { get; set; } = LandenoColors.Black;
    public double BoundaryPenWidth { get; set; } = 1;
}
