namespace Landeno.PhotometrySuite.Core.Enums;

/// <summary>
/// Symmetry of a distribution, valued as the EULUMDAT symmetry indicator Isym (line 3): 0 none,
/// 1 about the vertical axis, 2 about the C0-C180 plane, 3 about the C90-C270 plane, 4 about
/// both planes. The readers parse the number into this enum, so the values must stay.
/// </summary>
public enum LdtSymmetry
{
    Symmetry0 = 0,
    None = Symmetry0,
    NONE = Symmetry0,
    NoSymmetry = Symmetry0,
    IsAbsent = Symmetry0,

    Symmetry1 = 1,
    Rotationally = Symmetry1,
    Axial = Symmetry1,
    C_Axial = Symmetry1,
    SYMM_VERTICAL_AXIS = Symmetry1,
    HalfSymmetric = Symmetry1,
    Symmetrical_CPlanes = Symmetry1,
    IsotropicSymmetry = Symmetry1,
    OnePlaneWithSymmetry = Symmetry1,
    C_Plane0Degree = Symmetry1,

    Symmetry2 = 2,
    C0C180 = Symmetry2,
    C0_C180 = Symmetry2,
    RelativeToC0C180 = Symmetry2,
    Bilateral_Symmetry = Symmetry2,
    C0_Symmetry = Symmetry2,
    PlaneC0_C180 = Symmetry2,
    SymmetricMirrorPlaneC0C180 = Symmetry2,
    Symmetrical2 = Symmetry2,
    C_Axial_Symm_To_180 = Symmetry2,
    TwoPlanesReverseSymmetry = Symmetry2,
    C_Plane090Degree = Symmetry2,
    DoubleSymmetryReflectionAt180 = Symmetry2,

    Symmetry3 = 3,
    C90C270 = Symmetry3,
    C90_C270 = Symmetry3,
    RelativeToC90C270 = Symmetry3,
    AboutCPlane = Symmetry3,
    TwoPlanesSymmetry = Symmetry3,
    C_Plane0And180Degree = Symmetry3,
    DoubleSymmetryReflectionAt90And270 = Symmetry3,

    Symmetry4 = 4,
    C0C90 = Symmetry4,
    RelativeToC0C90 = Symmetry4,
    Quadrant_Symmetry = Symmetry4,
    QuadrantSymmetry = Symmetry4,
    C_Plane090And180Degree = Symmetry4,
    DoubleSymmetryReflectionAt0And180 = Symmetry4,
}
