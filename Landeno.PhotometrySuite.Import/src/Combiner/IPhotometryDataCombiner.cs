/*
 * Contract for merging a second photometry data set into a first, using target C and G angle step
 * sizes and optional summing of fluxes and powers.
 */
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Import.Combiner
{
	public interface IPhotometryDataCombiner
	{
		IPhotometryData Combine(IPhotometryData photometryData, IPhotometryData photometryDataToAdd, double resultingStepSizeCAngles, double resultingStepSizeGAngles, bool sumLuminousFluxes, bool sumPowers);
	}
}
