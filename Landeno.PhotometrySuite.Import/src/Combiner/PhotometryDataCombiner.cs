/*
 * Merges two photometry data sets into one. Both intensity tables are resampled onto a common C/G
 * angle grid with log-log interpolation and summed element by element. The sum becomes a new light
 * distribution on a copy of the first data set. Luminous flux and connected load can optionally be
 * summed. The light output ratio and downward fraction are then recomputed from the new
 * distribution.
 */
namespace Landeno.PhotometrySuite.Import.Combiner;

public class PhotometryDataCombiner : IPhotometryDataCombiner
{
    public IPhotometryData Combine(
        IPhotometryData photometryData, IPhotometryData photometryDataToAdd,
        double resultingStepSizeCAngles, double resultingStepSizeGAngles, 
        bool sumLuminousFluxes, bool sumPowers)
    {
        // C angles run from 0 up to one step short of 360, and G angles run from 0 to 180
        // inclusive. For example, steps of 15 and 5 give 24 C angles and 37 G angles.
        var cAnglesCount = Convert.ToInt32(Math.Round(360 / resultingStepSizeCAngles));
        var gAnglesCount = Convert.ToInt32(Math.Round(180 / resultingStepSizeGAngles)) + 1;

        // Create new PhotometryData object
        var retPd = Core.Module.CreatePhotometryData(photometryData);

        // Generate angle arrays for C and G angles
        var cAngles = GenerateAngleArray(cAnglesCount, resultingStepSizeCAngles);
        var gAngles = GenerateAngleArray(gAnglesCount, resultingStepSizeGAngles);

        var isAbsolute = photometryData.IsAbsolutePhotometry;
        var iTable = InterpolateITable(photometryData, cAnglesCount, gAnglesCount,
                resultingStepSizeCAngles, resultingStepSizeGAngles, isAbsolute);

        var iTableAdd = InterpolateITable(photometryDataToAdd, cAnglesCount, gAnglesCount,
                resultingStepSizeCAngles, resultingStepSizeGAngles, isAbsolute);

        // Both tables use the same C-major layout (index cIdx*gCount+y), so adding by position
        // sums the values at matching angles.
        for (var x = 0; x < iTable.Length; x++) 
        {
            iTable[x] += iTableAdd[x];
        }

        // Only the first equipment of each data set contributes flux.
        var luminousFlux = photometryData.Equipments.First().LuminousFlux +
                           photometryDataToAdd.Equipments.First().LuminousFlux;

        if (isAbsolute) 
        {
            // In absolute mode each table was scaled by its own flux/1000, so dividing by the
            // summed flux/1000 gives per-1000-lumen values again. For example, 2000 lm plus 3000
            // lm gives a divisor of 5.
            var iFactor = luminousFlux / 1000;
            iTable = iTable.Select(x => x / iFactor).ToArray();
        }

        ILightDistribution? newLightDistribution;
        // Only with sumLuminousFluxes do the distribution and the result's first equipment carry
        // the summed flux; otherwise the first set's flux is kept.
        if (sumLuminousFluxes) {
            newLightDistribution = Core.Module.CreateLightDistribution(photometryData.MsgHandler,
                cAngles, gAngles, iTable, default, luminousFlux, isAbsolute);

            retPd.ChangeModel.Equipments.First().LuminousFlux = luminousFlux;
        } else 
        {
            newLightDistribution = 
                Core.Module.CreateLightDistribution(photometryData.MsgHandler,
                    cAngles, gAngles, iTable, default, photometryData.Equipments.First().LuminousFlux, isAbsolute);
        }

        if (sumPowers) 
        {
            retPd.ChangeModel.Equipments.First().ConnectedLoad +=
                photometryDataToAdd.Equipments.First().ConnectedLoad;
        }

        ((IChangeableLightDistribution) newLightDistribution).RecalculateLightDistribution();
        // Only the first entry of Leos is replaced. The ratios are read after
        // RecalculateLightDistribution has run on the new distribution.
        retPd.ChangeModel.Leos[0].Photometry.LightDistribution = newLightDistribution;
        retPd.ChangeModel.LightOutputRatio = ((ILightDistributionCalculator) newLightDistribution).GetLightOutputRatio();
        retPd.ChangeModel.DownwardFluxFraction = ((ILightDistributionCalculator) newLightDistribution).IntegratedFluxes.GetDownwardPercentage();

        return retPd;
    }

    internal static double[] InterpolateITable(
        IPhotometryData photometryData,
        int cCount,
        int gCount,
        double cStep,
        double gStep,
        bool isAbsolute) 
    {
        // Relative data keeps its values unchanged, while absolute data is scaled by its own flux
        // divided by 1000.
        var inputLuminousFlux =
            isAbsolute ? photometryData.Equipments.First().LuminousFlux / 1000 : 1.0;

        var iValues = new double[cCount * gCount];
        var calculations = photometryData.Calculations;

        var gAngles = new double[gCount];
        for (var x = 0; x < gCount; x++) {
            gAngles[x] = x * gStep;
        }

        // Each C index writes only its own block of gCount entries, so the parallel iterations
        // never write to the same element.
        Parallel.For(0, cCount, cIdx => 
        {
            var cAngle = cIdx * cStep;
            var offset = cIdx * gCount;

            for (int y = 0; y < gCount; y++) {
                iValues[offset + y] = calculations.GetIntensity(
                    InterpolationType.LogLog, cAngle, gAngles[y], true) * inputLuminousFlux;
            }
        });

        return iValues;
    }

    /// <summary>
    /// Produces angleCount angles starting at 0 and spaced by stepSize, so the last angle is
    /// (angleCount-1)*stepSize.
    /// </summary>
    internal static double[] GenerateAngleArray(int angleCount, double stepSize) 
    {
        var angles = new double[angleCount];

        for (var x = 0;x<angleCount;x++) {
            angles[x] = x * stepSize;
        }

        return angles;
    }
}
