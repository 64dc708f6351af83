namespace Landeno.PhotometrySuite.Charts.Abstractions.Enums;

/// <summary>
/// How the colour vector chart shows the TM-30 hue bins: the normalized gamuts with a vector from
/// each reference to its test point, the absolute gamuts, or the bin coordinates as points.
/// </summary>
public enum ColourVectorStyle
{
    NormalizedGamut = 0,
    AbsoluteGamut = 1,
    Coordinates = 2,
}
