namespace Landeno.PhotometrySuite.Core.Enums;

/// <summary>
/// Luminaire type, valued as the EULUMDAT type indicator Ityp (line 2, read as a number into this
/// enum): 0 point source, 1 symmetric about the vertical axis (round), 2 linear luminaire,
/// 3 point source with any other symmetry.
/// </summary>
public enum LdtGeometry
{
    Point = 0,
    Point_sources_without_reflector = Point,

    CircularLuminairePointSource = 1,
    CIE_Flux_codes_for_luminaires_with_central_luminous_opening = CircularLuminairePointSource,
    CylinderOrSpheroid = CircularLuminairePointSource,
    CircularSurface = CircularLuminairePointSource,
    A = CircularLuminairePointSource,

    CuboidC0C90 = 2,
    BWithActualDimensions = CuboidC0C90,
    RectangularSurface = CuboidC0C90,

    CuboidC90 = 3,
    BWithSpecificDimensions = CuboidC90,
}
