using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometrySuite.Core.Public;

/// <summary>
/// The EULUMDAT header values of a photometry data set.
/// </summary>
public interface IEulumdat
{
    LdtSymmetry Symmetry { get; }

    double[] GAngles { get; }

    /// <summary>Downward flux fraction (0..1).</summary>
    double DownwardFluxFraction { get; }

    /// <summary>Light output ratio (0..1).</summary>
    double LightOutputRatio { get; }

    /// <summary>The light output ratio in percent, as the EULUMDAT file holds it.</summary>
    double Eta { get; }
}
