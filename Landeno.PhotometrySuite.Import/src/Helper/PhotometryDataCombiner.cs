/*
 * Merges two photometries by resampling both intensity tables onto a common regular C/G grid,
 * adding them point by point and storing the sum in a new photometry built from the first one. The
 * flux and power flags decide whether the first equipment's luminous flux and connected load take
 * the summed values. The new distribution is recalculated, and then the light output ratio and
 * downward fraction are read from it.
 */
using Landeno.PhotometrySuite.Core.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Abstractions;

namespace Landeno.PhotometrySuite.Import.Helper;

public class PhotometryDataCombiner : IPhotometryDataCombiner
{
    public IPhotometryData Combine(
        IPhotometryData photometryData, 
        IPhotometryData photometryDataToAdd, 
        double resultingStepSizeCAngles, 
        double resultingStepSizeGAngles, 
        bool sumLuminousFluxes,
        bool sumPowers)
    {
        // Example: a 15° step gives round(24) = 24 C angles (0 to 345, no duplicate 360). A 5°
        // step gives 36 + 1 = 37 G angles including both 0 and 180. A step of 0 makes the quotient
        // infinite, and Convert.ToInt32 then throws OverflowException.
        var cCount = Convert.ToInt32(Math.Round(360 / resultingStepSizeCAngles));
        var gCount = Convert.ToInt32(Math.Round(180 / resultingStepSizeGAngles)) + 1;
        var newPhotometryData = new PhotometryData(photometryData);

        var resultCAngles = GenerateAngleArray(cCount, resultingStepSizeCAngles);
        var resultGAngles = GenerateAngleArray(gCount, resultingStepSizeGAngles);

        var resultIntensities = InterpolateITable(photometryData, cCount, gCount, resultingStepSizeCAngles, resultingStepSizeGAngles, photometryData.IsAbsolutePhotometry);
        // Both tables use the first data's IsAbsolutePhotometry flag, so the second is scaled by
        // its own flux only when the first is absolute.
        var intensitiesToAdd = InterpolateITable(photometryDataToAdd, cCount, gCount, resultingStepSizeCAngles, resultingStepSizeGAngles, photometryData.IsAbsolutePhotometry);

        for (var i = 0; i < resultIntensities.Length; i++)
        {
            resultIntensities[i] += intensitiesToAdd[i];
        }

        // Only the first equipment of each photometry contributes flux.
        var luminousFlux = photometryData.Equipments.First().LuminousFlux + photometryDataToAdd.Equipments.First().LuminousFlux;

        if (photometryData.IsAbsolutePhotometry)
        {
            // The summed table is normalised by the combined flux; for example, 1000 lm + 3000 lm
            // gives a divisor of 4.
            var iFactor = luminousFlux / 1000;
            resultIntensities = resultIntensities.Select(x => x / iFactor).ToArray();
        }

        ILightDistribution resultLightDistribution;

        if (sumLuminousFluxes)
        {
            resultLightDistribution = new LightDistribution(photometryData.MsgHandler, resultCAngles, resultGAngles, resultIntensities,
                                                            LdtSymmetry.IsAbsent, luminousFlux, photometryData.IsAbsolutePhotometry,
                                                            Std.PercentageTreshold);
            newPhotometryData.ChangeModel.Equipments.First().LuminousFlux = luminousFlux;
        }
        else
        {
            // Here the distribution keeps the first data's flux, although the table was normalised
            // by the summed flux above.
            resultLightDistribution = new LightDistribution(photometryData.MsgHandler, resultCAngles, resultGAngles, resultIntensities,
                                                            LdtSymmetry.IsAbsent, photometryData.Equipments.First().LuminousFlux,
                                                            photometryData.IsAbsolutePhotometry, Std.PercentageTreshold);
        }

        if (sumPowers)
        {
            newPhotometryData.ChangeModel.Equipments.First().ConnectedLoad += photometryDataToAdd.Equipments.First().ConnectedLoad;
        }

        ((IChangeableLightDistribution)resultLightDistribution).RecalculateLightDistribution(false);
        // Only the first Leos entry receives the combined distribution; the recalculation above
        // runs before the light output ratio and downward fraction are read.
        newPhotometryData.ChangeModel.Leos[0].Photometry.LightDistribution = resultLightDistribution;
        newPhotometryData.ChangeModel.LightOutputRatio = ((ILightDistributionCalculator)resultLightDistribution).GetLightOutputRatio();
        newPhotometryData.ChangeModel.DownwardFluxFraction = ((ILightDistributionCalculator)resultLightDistribution).IntegratedFluxes.GetDownwardPercentage();

        return newPhotometryData;
    }

    /// <summary>
    /// Returns a flat table with one row of gCount values per C angle, so a value sits at cIdx *
    /// gCount + gIdx. If isAbsolute is set, each interpolated value is multiplied by the first
    /// equipment's flux / 1000; for example, 2000 lm gives a factor of 2.
    /// </summary>
    internal static double[] InterpolateITable(IPhotometryData photometryData, int cCount, int gCount, double cStep, double gStep, bool isAbsolute)
    {
        var iFactor = isAbsolute ? photometryData.Equipments.First().LuminousFlux / 1000 : 1;
        var iValues = new double[cCount * gCount];
        var calculations = photometryData.Calculations;

        var gAngles = new double[gCount];
        for (var g = 0; g < gCount; g++)
        {
            gAngles[g] = g * gStep;
        }

        // Each iteration writes only its own row range, so the parallel writes never overlap.
        Parallel.For(0, cCount, cIdx =>
        {
            var cAngle = cIdx * cStep;
            var rowOffset = cIdx * gCount;

            for (var gIdx = 0; gIdx < gCount; gIdx++)
            {
                iValues[rowOffset + gIdx] = calculations.GetIntensity(InterpolationType.Linear, cAngle, gAngles[gIdx], true) * iFactor;
            }
        });

        return iValues;
    }

    /// <summary>
    /// Produces 0, step, 2·step, …; the count decides the end, so no final 360 or wraparound is
    /// added.
    /// </summary>
    internal static double[] GenerateAngleArray(int angleCount, double stepSize)
    {
        var angleArray = new double[angleCount];

        for (var i = 0; i < angleCount; i++)
        {
            angleArray[i] = i * stepSize;
        }

        return angleArray;
    }
}
