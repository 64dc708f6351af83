/*
 * Public contract for loading photometry data from a file path or a MemoryStream, with optional
 * Validate flags, fast interpolation and an LDC type threshold defaulting to 0.05. It also exposes
 * the last parsed Data, combining two data sets, and permitting zero total flux.
 */
using System.IO;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Import.Public
{
	public interface IPhotometryParser
	{
		IPhotometryData Data { get; }

		IPhotometryData Parse(string filename, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);
		IPhotometryData Parse(string filename, Validate validation, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);
		IPhotometryData Parse(MemoryStream content, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);
		IPhotometryData Parse(MemoryStream content, Validate validation, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);
		IPhotometryData Combine(IPhotometryData photometryData, IPhotometryData photometryDataToAdd, double resultingStepSizeCAngles = 1, double resultingStepSizeGAngles = 1, bool sumLuminousFluxes = false, bool sumPowers = false);
		void AllowLuminousFluxZero(bool isLuminousFluxZeroAllowed = false);
	}
}
