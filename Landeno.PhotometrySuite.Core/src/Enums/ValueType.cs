namespace Landeno.PhotometrySuite.Core.Enums;

/// <summary>
/// IES LM-63 photometric type (the number in the file): 1 type C, 2 type B, 3 type A.
/// </summary>
public enum ValueType
{
    TypeC = 1,
    TypeB = 2,
    TypeA = 3,
}
