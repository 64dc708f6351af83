/*
 * Derives a three-character class string: TryGetDINClass turns the downward share and the direct
 * flux shares reaching workplane and ceiling, taken from LiTGMethod, into rounded-up percentages,
 * and GetDINString maps each of them to a letter or digit.
 */
using System;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.LiTG;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.DIN;

/// <summary>
///     Provides methods to determine the DIN classification.
/// </summary>
public class DinMethod : IDinMethod
{
    /// <summary>
    ///     Tries to determines the DIN class of the luminaire.
    /// </summary>
    /// <param name="data">The photometric data.</param>
    /// <param name="classification">Retuns the class if available.</param>
    /// <returns>True if a classification is possible otherwise false.</returns>
    public bool TryGetDINClass(IPhotometryData? data, out string classification)
    {
        // Left as "-" whenever false is returned: null data, zero total flux or missing LiTG
        // results.
        classification = "-";
        if (data is null)
        {
            return false;
        }

        if (data.Calculations.IntegratedFluxes.Sum.IsZero())
        {
            return false;
        }

        var ld = data.ReadModel.Leos.First().Photometry.LightDistribution;
        var calculator = (ILightDistributionCalculator) ld;

        var lumFluxes = new LiTGMethod().GetDirectLuminousFluxes(data);
        if (lumFluxes.ValuesForWorkplane is null || lumFluxes.ValuesForCeiling is null)
        {
            return false;
        }

        double rcsoRatio = 0;
        double rcsuRatio = 0;
        double ulor = calculator.IntegratedFluxes.GetDownwardPercentage();
        // With a zero downward share both ratios stay 0, which avoids dividing by zero.
        if (!ulor.IsZero())
        {
            var flux = ld.IsAbsolutePhotometry
                ? calculator.IntegratedFluxes.Sum
                : calculator.IntegratedFluxes.NormalizedSum;
            // Uses index 3 of the LiTG arrays, with absolute or normalized flux to match the
            // photometry; dividing by ulor makes the workplane value a share of the downward flux.
            rcsuRatio = lumFluxes.ValuesForWorkplane[3] / flux / ulor;
            // The ceiling share is computed only when the upward flux exceeds 10; otherwise
            // rcsoRatio stays 0 and the third character becomes '0'.
            if (calculator.IntegratedFluxes.Above > 10)
            {
                rcsoRatio = lumFluxes.ValuesForCeiling[3] / flux / (1.0 - ulor);
            }
        }

        classification = GetDINString(Math.Ceiling(ulor * 100), Math.Ceiling(rcsoRatio * 100),
            Math.Ceiling(rcsuRatio * 100));
        return true;
    }

    private string GetDINString(double phiU, double phiSo, double phiSu)
    {
        // Each position starts at this default and is overwritten by cascading thresholds, so the
        // smallest matching limit wins: phiU 35 passes 100, 90, 60 and 40 to give 'D', and phiSu
        // 45 stops at 50 to give '3'.
        var builder = new StringBuilder("A  ");
        if (phiU <= 100)
        {
            builder[0] = 'A';
        }

        if (phiU <= 90)
        {
            builder[0] = 'B';
        }

        if (phiU <= 60)
        {
            builder[0] = 'C';
        }

        if (phiU <= 40)
        {
            builder[0] = 'D';
        }

        if (phiU <= 10)
        {
            builder[0] = 'E';
        }

        if (phiSu <= 100)
        {
            builder[1] = '6';
        }

        if (phiSu <= 70)
        {
            builder[1] = '5';
        }

        if (phiSu <= 60)
        {
            builder[1] = '4';
        }

        if (phiSu <= 50)
        {
            builder[1] = '3';
        }

        if (phiSu <= 40)
        {
            builder[1] = '2';
        }

        if (phiSu <= 30)
        {
            builder[1] = '1';
        }

        if (phiSo <= 100)
        {
            builder[2] = '4';
        }

        if (phiSo <= 90)
        {
            builder[2] = '3';
        }

        if (phiSo <= 70)
        {
            builder[2] = '2';
        }

        if (phiSo <= 50)
        {
            builder[2] = '1';
        }

        // A value above 100 keeps the default, which is 'A' for the first position and a space for
        // the others; exactly zero replaces the ≤50 result with '0'.
        if (phiSo.IsZero())
        {
            builder[2] = '0';
        }

        return builder.ToString();
    }
}
