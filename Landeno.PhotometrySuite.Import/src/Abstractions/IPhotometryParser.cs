using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Import.Enums;

namespace Landeno.PhotometrySuite.Import.Abstractions;

/// <summary>
/// Parses by file name or by stream, each with or without a Validate mask. Also sets zero-flux
/// handling and merges two datasets.
/// </summary>
public interface IPhotometryParser
{
    IPhotometryData Data { get; }

    /// <summary>
    /// Reads a specific file and stores the content in the IPhotometryData
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="useFastInterpolation">Use fast or precise interpolation <see cref="IPhotometryData.GetIntensity(int, int)"/> (default: false)</param>
    /// <param name="ldcTypeThreshold">Threshold for the LDC type detection (default: 0.05)</param>
    /// <returns>PhotometryData </returns>
    IPhotometryData Parse(string filename, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);

    /// <summary>
    /// Reads a specific file and stores the content in the PhotometryData
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="validation"></param>
    /// <param name="useFastInterpolation">Use fast or precise interpolation <see cref="IPhotometryData.GetIntensity(int, int)"/> (default: false)</param>
    /// <param name="ldcTypeThreshold">Threshold for the LDC type detection (default: 0.05)</param>
    /// <returns>PhotometryData </returns>
    IPhotometryData Parse(string filename, Validate validation, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);

    /// <summary>
    /// Reads a specific content stream and stores the content in the PhotometryData
    /// </summary>
    /// <param name="content"></param>
    /// <param name="useFastInterpolation">Use fast or precise interpolation <see cref="IPhotometryData.GetIntensity(int, int)"/> (default: false)</param>
    /// <param name="ldcTypeThreshold">Threshold for the LDC type detection (default: 0.05)</param>
    /// <returns>PhotometryData </returns>
    IPhotometryData Parse(MemoryStream content, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);

    /// <summary>
    /// Reads a specific content stream and stores the content in the PhotometryData
    /// </summary>
    /// <param name="content"></param>
    /// <param name="validation"></param>
    /// <param name="useFastInterpolation">Use fast or precise interpolation <see cref="IPhotometryData.GetIntensity(int, int)"/> (default: false)</param>
    /// <param name="ldcTypeThreshold">Threshold for the LDC type detection (default: 0.05)</param>
    /// <returns>PhotometryData </returns>
    IPhotometryData Parse(MemoryStream content, Validate validation, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);

    /// <summary>
    /// Sets whether a luminous flux of zero is allowed.
    /// </summary>
    /// <param name="isLuminousFluxZeroAllowed">If set to <c>true</c> a luminous flux of zero is allowed.</param>
    void AllowLuminousFluxZero(bool isLuminousFluxZeroAllowed = false);

    /// <summary>
    /// Combines two photometry datasets.The photometric systems of both datasets must match (Photometry Type A/B/C).
    /// </summary>
    /// <param name="photometryData">The data objects that should be combined.</param>
    /// <param name="photometryDataToAdd">The data objects that should be added.</param>      
    /// <param name="resultingStepSizeCAngles">The destination step size for the C-Angles in degrees. The resulting interpolation will also accept negative values or value smaller than 1deg.</param>
    /// <param name="resultingStepSizeGAngles">The destination step size for the G-Angles in degrees. The resulting interpolation will also accept negative values or value smaller than 1deg.</param>
    /// <param name="sumLuminousFluxes">If set to <c>true</c> the sum of luminous fluxes will be calculated. Otherwise the luminous flux values from the two source objects will be ignored and only luminous exitance values will be calculated.</param>
    /// <param name="sumPowers">If set to <c>true</c> the sum of powers will be calculated. Otherwise the luminous flux values from the two source objects will be ignored (even if they exist) and no power values will be calculated.</param>
    IPhotometryData Combine(IPhotometryData photometryData, IPhotometryData photometryDataToAdd, double resultingStepSizeCAngles = 1, double resultingStepSizeGAngles = 1, bool sumLuminousFluxes = false, bool sumPowers = false);
}
