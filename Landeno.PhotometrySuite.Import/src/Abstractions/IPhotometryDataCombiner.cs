/*
 * Declares combining two photometry datasets into one at given C- and G-angle step sizes,
 * optionally summing fluxes and powers.
 */
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Import.Abstractions;

public interface IPhotometryDataCombiner
{
    IPhotometryData Combine(IPhotometryData photometryData, IPhotometryData photometryDataToAdd, double resultingStepSizeCAngles, double resultingStepSizeGAngles, bool sumLuminousFluxes, bool sumPowers);
}
