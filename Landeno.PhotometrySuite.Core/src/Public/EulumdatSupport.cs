namespace Landeno.PhotometrySuite.Core.Public;

/// <summary>
/// Markers of the EULUMDAT family.
/// </summary>
public static class EulumdatSupport
{
    /// <summary>The first line of an EULUMDAT/2 (ELX) file starts with this.</summary>
    public const string Eulumdat2 = "EULUMDAT/2";
}
