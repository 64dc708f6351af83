using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// Values computed from a distribution. Intensities are in cd/klm for relative photometry and in
/// cd for absolute photometry; fluxes accordingly in lm/klm or lm. "Normalized" values are per
/// klm of <see cref="ILightDistribution.TotalFlux"/> in both cases.
/// </summary>
public interface ILightDistributionCalculator
{
    IntegratedFluxes IntegratedFluxes { get; }

    /// <param name="considerLoss">True: the value per klm of the flux the table refers to
    /// (cd/klm) also for absolute photometry.</param>
    double GetIntensity(InterpolationType interpolationType, double cInDegree, double gInDegree, bool considerLoss = false);

    /// <summary>Luminance (cd/m²) of the light emitting object seen from (C, gamma) when it
    /// emits <paramref name="flux"/> lm.</summary>
    double GetLuminance(ILightEmittingObject leo, InterpolationType interpolationType, double cInDegree, double gInDegree, double flux);

    double GetFluxZone(double gStartInDegree, double gEndInDegree, bool normalized);

    double GetFluxZone(double gStartInDegree, double gEndInDegree, double cStartInDegree, double cEndInDegree, bool normalized);

    /// <summary>Normalized flux inside the cone.</summary>
    double GetFluxZone(Cone3D cone);

    /// <summary>Luminaire flux / lamp flux (1 for absolute photometry).</summary>
    double GetLightOutputRatio();

    /// <summary>Factor from the values of <see cref="GetIntensity"/> to cd.</summary>
    double GetIntensityFactor();

    double GetMaxIntensity();

    CgDirection GetCgOfMaxIntensity();

    bool TryGetMaxIntensityForSpecificCAngle(double cInDegree, out double maxIntensity);

    bool TryGetCgOfMaxIntensityForSpecificCAngle(double cInDegree, out CgDirection cgDirection, LdcType ldcType = LdcType.Standard);

    /// <summary>Full angle in the plane C / C+180 between the directions where the intensity
    /// falls to 50 % of the maximum; false if it does not fall that far.</summary>
    bool TryGetBeamAngleForCPlane(double cInDegree, out double beamAngle, LdcType ldcType = LdcType.Standard);

    /// <summary>As <see cref="TryGetBeamAngleForCPlane"/> at 10 % of the maximum.</summary>
    bool TryGetFieldAngleForCPlane(double cInDegree, out double fieldAngle, LdcType ldcType = LdcType.Standard);
}
