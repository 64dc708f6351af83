using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// The measured table of a light distribution: C planes (0° to 360°, all planes after the
/// symmetry is applied), gamma angles (0° nadir to 180° zenith) and the intensities in cd/klm,
/// laid out per C plane (index c * GAngles.Length + g).
/// </summary>
public interface ILightDistribution
{
    double[] CAngles { get; }

    double[] GAngles { get; }

    double[] IValues { get; }

    /// <summary>The C step if the planes are equidistant, else 0.</summary>
    double CIncrement { get; }

    /// <summary>The gamma step if the angles are equidistant, else 0.</summary>
    double GIncrement { get; }

    /// <summary>The flux (lm) the cd/klm values refer to: the lamp flux, or the luminaire flux of
    /// absolute photometry.</summary>
    double TotalFlux { get; }

    LdtSymmetry LdtSymmetry { get; }

    bool IsAbsolutePhotometry { get; }
}
