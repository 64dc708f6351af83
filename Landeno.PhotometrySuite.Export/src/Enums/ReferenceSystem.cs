namespace Landeno.PhotometrySuite.Export.Enums;

/// <summary>
/// The angle system an IES file is written in, valued as the IES LM-63 photometric type: type C,
/// the C planes turning about the vertical axis of the luminaire (the system EULUMDAT and the
/// readers use). Callers spell it in several ways; the aliases stand for the same system.
/// </summary>
public enum ReferenceSystem
{
    TypeC = 1,
    Cgs = TypeC,
    RotationAboutYAxis = TypeC,
}
