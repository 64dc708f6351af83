using System.Diagnostics.CodeAnalysis;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// The size of the Ugr table.
/// </summary>
[ExcludeFromCodeCoverage]
public struct UgrTableSize
{
    /// <summary>
    /// The amount of entries in the UGR table.
    /// </summary>
    public int CountOfUgrEntries => 95;

    /// <summary>
    /// The amount of dimensions in the UGR table.
    /// </summary>
    public int CountOfDimensions => 19;

    /// <summary>
    /// The amount of reflections in the ugr table.
    /// </summary>
    public int CountOfReflections => 5;
}
