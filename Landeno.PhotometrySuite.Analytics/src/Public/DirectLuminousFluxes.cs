using System.Diagnostics.CodeAnalysis;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// Factors of direct luminous flux on fixed planes.
/// </summary>
/// <param name="workplane">Factors of direct luminous flux on workplane.</param>
/// <param name="ceiling">Factors of direct luminous flux on ceiling.</param>
[ExcludeFromCodeCoverage]
public struct DirectLuminousFluxes(double[] workplane, double[] ceiling)
{
    /// <summary>
    /// Factors of direct luminous flux on workplane.
    /// </summary>
    public double[] ValuesForWorkplane { get; } = workplane;

    /// <summary>
    /// Factors of direct luminous flux on ceiling.
    /// </summary>
    public double[] ValuesForCeiling { get; } = ceiling;
}
