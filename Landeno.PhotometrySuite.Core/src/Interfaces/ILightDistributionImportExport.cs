using System.Collections.Generic;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// What a reader uses to fill a distribution: gamma angles, half planes and the symmetry.
/// </summary>
public interface ILightDistributionImportExport : ILightDistribution
{
    List<Halfplane> Halfplanes { get; }

    IMessageHandler MsgHandler { get; }

    void SetGAngles(double[] gAngles);

    /// <summary>Adds the missing gamma angles from 0° up to the first measured one (in the
    /// measured step) and returns their number in <paramref name="count"/>.</summary>
    void AddGAnglesForLowerHemisphere(ref int count);

    /// <summary>Puts <paramref name="count"/> zero intensities in front of every half plane.</summary>
    void SetIntensitiesToZeroForLowerHemisphere(ref int count);

    void SetSymmetry(LdtSymmetry symmetry);

    void SortHalfplanes();
}
