namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// Changes of a distribution after it has been read.
/// </summary>
public interface IChangeableLightDistribution
{
    /// <summary>Applies the symmetry, sorts the planes and rebuilds the table and its fluxes.</summary>
    void RecalculateLightDistribution(bool useFastInterpolation = false);

    void SetNewTotalFlux(double totalFlux);

    void MultiplyITableWithFactor(double factor);

    /// <summary>Turns the distribution about the vertical axis: the intensity of plane C moves to
    /// plane C + <paramref name="angleInDegree"/>.</summary>
    void RotateZAxisBy(double angleInDegree);

    /// <summary>True if the integrated intensities differ from the flux the table refers to by
    /// more than <paramref name="tolerance"/> (0.005 = 0.5 %).</summary>
    bool DoesIdOmegaDifferFromLampFlux(double tolerance);

    /// <summary>For absolute photometry, scales the table so that it integrates to its flux;
    /// returns the light output ratio afterwards.</summary>
    double CorrectITableInCaseOfAbsPhotometry(double tolerance);
}
