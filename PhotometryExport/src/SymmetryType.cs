/*
 * Symmetry kinds, with explicit int values 0 to 4.
 */
namespace PhotometryExport
{
    public enum SymmetryType : int
    {
        NoSymmetry=0,
        RotationSymmetry=1,
        SymmetryC0C180=2,
        SymmetryC90C270=3,
        SymmetryC0C180C90C270=4
    };
}
