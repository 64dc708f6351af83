/*
 * Recognised photometry formats; UnknownPhotometryType is the zero default.
 */
namespace Landeno.PhotometrySuite.Import.Enums;

public enum PhotometryFileType
{
    UnknownPhotometryType,
    Eulumdat,
    Eulumdat2,
    Ies,
    CibseTm14,
    Ltli
}
