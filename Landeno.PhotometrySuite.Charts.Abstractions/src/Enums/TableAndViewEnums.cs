namespace Landeno.PhotometrySuite.Charts.Abstractions.Enums;

/// <summary>
/// Where the cone diagram writes its column titles: under each cone, or in the legend lines.
/// </summary>
public enum ConeColumnDescriptionAlignment
{
    DefaultAlign = 0,
    CenterOfCone = 1,
}

/// <summary>
/// Where the cone diagram writes the illuminances: inside the cones, or in a value column at the
/// right (28 % of the width).
/// </summary>
public enum ConeIlluminanceAlignment
{
    InValueColumn = 0,
    InCenter = 1,
}

/// <summary>
/// The file formats a data table is exported in.
/// </summary>
public enum DataTableFormat
{
    Excel = 0,
}

/// <summary>
/// The corners of a marching-squares cell that lie at or above the level.
/// </summary>
[Flags]
public enum Vertex
{
    TopLeft = 1,
    TopRight = 2,
    BottomLeft = 4,
    BottomRight = 8,
}

/// <summary>
/// The outline of the luminaire body drawn on the isolux chart; None takes it from the data.
/// </summary>
public enum BodyShape
{
    None = 0,
    Circle = 1,
    Rectangular = 2,
}

/// <summary>
/// Where the luminaire stands on the isolux grid; None puts it in the centre.
/// </summary>
public enum LumPosition
{
    None = 0,
    Center = 1,
    Top = 2,
    Bottom = 3,
    Left = 4,
    Right = 5,
}

/// <summary>
/// The view of a room chart.
/// </summary>
public enum ViewType
{
    Top = 0,
    Side = 1,
    Front = 2,
}

/// <summary>
/// The values of the light distribution data table: cd for the luminaire's flux, or cd/klm.
/// </summary>
public enum LightDistributionRepresentation
{
    Intensity = 0,
    O_CandelaPerKiloLumen = 1,
}

/// <summary>
/// Where a room view sits horizontally: at the left frame, or centred.
/// </summary>
public enum HorizontalAlignment
{
    Left = 0,
    Center = 1,
}

/// <summary>
/// Where a room view sits vertically: at the top, or centred.
/// </summary>
public enum VerticalAlignment
{
    Top = 0,
    Center = 1,
}
