namespace Landeno.PhotometrySuite.Charts.Abstractions.Enums;

/// <summary>
/// The layers of a light distribution chart, drawn in the order of the settings' Layerorder.
/// </summary>
public enum LayerType
{
    Coordsys = 0,
    Angles = 1,
    Curves = 2,
    Legend = 3,
    Frame = 4,
    // The cone diagram's names: its coordinate system, and the offsets and diameters in the place of the angles.
    CoordinateSystem = Coordsys,
    OffsetAndDiameterValues = Angles,
}

/// <summary>
/// How a plane's curve is stroked.
/// </summary>
public enum LineType
{
    Solid = 0,
    Dashed = 1,
    Dotted = Dashed,
}

/// <summary>
/// Automatic takes the cartesian chart's angle range from the distribution; UserDefined takes the
/// settings' MaximumAngle.
/// </summary>
public enum CartesianStepSize
{
    Automatic = 0,
    UserDefined = 1,
}
