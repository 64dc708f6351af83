/*
 * Derives the 2025 escape-route distances from rectangle searches on a grid 50 m long and exactly
 * one route wide. The searches run once with the luminaire as given and once with its distribution
 * turned by -90 degrees about Z. For each orientation SharedMethods.GetDistances returns a wall
 * distance and a luminaire spacing, and the symmetry of the data decides how these four values
 * form the result.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using Module = Landeno.PhotometrySuite.Core.Module;

namespace Landeno.PhotometrySuite.Analytics.LG12;

internal static class EscapeRouteDistancesDinEn1838_2025 {
    /// <inheritdoc cref="IEmergencySpacingTableMethodV2.CalculateEmergencyDistancesDinEn1838_2025" />
    internal static EmergencyDistances[] Calculate(IPhotometryData photometryData, double[] lightPointHeights, double eMin, double maxDiversity, double escapeRouteWidth) {
        var result = new EmergencyDistances[lightPointHeights.Length];
        for (var i = 0; i < lightPointHeights.Length; i++) {
            result[i] = Calculate(photometryData, lightPointHeights[i], eMin, maxDiversity, escapeRouteWidth);
        }
        return result;
    }

    internal static EmergencyDistances Calculate(IPhotometryData photometryData, double lightPointHeight, double eMin, double maxDiversity, double escapeRouteWidth) {
        // Parameters
        const double length = 50;
        var width = escapeRouteWidth;
        const int resolution = 501;
        // Gives rows across the route at ten per metre with both ends included, so a 2 m route
        // gives 21 rows.
        var resolutionGivenHeight = (int)Math.Round(escapeRouteWidth * 10) + 1;

        // Grid
        var leoPositionCenter = new Vector3D { X = length / 2, Y = width / 2, Z = lightPointHeight };
        var c0Direction = new Vector3D(-90, 1, 0);
        var g0Direction = new Vector3D(0, 0, -1);
        
        var distances = SharedMethods.GetDistances(photometryData, leoPositionCenter, c0Direction, g0Direction, length, width, resolution, resolutionGivenHeight, eMin, maxDiversity, escapeRouteWidth);

        var rotatedPhotometryData = Module.CreatePhotometryData(photometryData);
        // The second evaluation uses data obtained from Module.CreatePhotometryData and then
        // turned by -90 degrees, so the luminaire lies across the route.
        rotatedPhotometryData.ChangeLightDistribution.RotateZAxisBy(-90);
        var distancesRotated = SharedMethods.GetDistances(rotatedPhotometryData, leoPositionCenter, c0Direction, g0Direction, length, width, resolution, resolutionGivenHeight, eMin, maxDiversity, escapeRouteWidth);

        // For C0-C180 mirror-symmetric data the smaller value of the two orientations is used, so
        // A equals D and B equals C. Otherwise the unrotated pair fills the first two distances
        // after the height and the rotated pair the last two.
        if (photometryData.Symmetry == LdtSymmetry.SymmetricMirrorPlaneC0C180) {
            var distLumminX = Math.Min(distances.Item1, distancesRotated.Item1);
            var distLumminY = Math.Min(distances.Item2, distancesRotated.Item2);

            return new EmergencyDistances(lightPointHeight, distLumminY, distLumminX, distLumminX, distLumminY);
        }
        else {
            return new EmergencyDistances(lightPointHeight, distances.Item2, distances.Item1, distancesRotated.Item1, distancesRotated.Item2);
        }
    }
}
