/*
 * Bit flags choosing which parsed parts to validate; combine them with |.
 */
namespace Landeno.PhotometrySuite.Import.Enums;

[Flags]
public enum Validate
{
    Nothing = 0,
    GAngles = 1,
    CAngles = 2,
    Intensities = 4,
    AbsoluteIndicator = 8
}
