/*
 * Derives escape-route spacing distances for one luminaire at each mounting height by sampling its
 * illuminance on a 50 m by 50 m floor grid and marching outward from the point beneath it.
 * Calculate builds the grid once per height, finds the index below the luminaire and runs four
 * independent marches over the same values. Two marches step one column at a time along X, and two
 * step a whole row (resolution indices) along Y. Each march moves a positive and a negative index
 * apart symmetrically and continues while the centre-line threshold, the half-width threshold and
 * the centre-line diversity check all pass. Wall marches need each side to meet a threshold on its
 * own, while luminaire marches accept the sum of both sides.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using Module = Landeno.PhotometrySuite.Core.Module;

namespace Landeno.PhotometrySuite.Analytics.LG12;


internal static class EscapeRouteDistancesDinEn1838_2019 {
    /* Explanation of the values:
     *  - A: "l(L-S)"
     *  - B: "l(W-R)L"
     *  - C: "l(W-L)"
     *  - D: "l(R-R)"
     *
     *  R = Light Point Row
     *  R* = Light Point Row on Graphic
     *  L = Light Point
     *  L* = Light Point on Graphic
     *  S = Center Line
     *  W = Wall
     *  W* = Wall on Graphic
     *
     *  So our coordinate system is rotated by 90 degrees and we get the following axes as rep.:
     *  A: "l(R*-R*)"
     *  B: "l(R*-W*)"
     *  C: "l(L*-W*)"
     *  D: "l(L*-L*)"
     */

    /// <inheritdoc cref="IEmergencySpacingTableMethodV2.CalculateEmergencyDistancesDinEn1838_2019" />
    public static EmergencyDistances[] Calculate(IPhotometryData photometryData, double[] lightPointHeights, double eminCenterLine, double eminHalfWidth, double maxDiversity, double escapeRouteWidth) {
        // Each height gets its own independent result, and an empty height array gives an empty
        // result.
        var result = new EmergencyDistances[lightPointHeights.Length];
        for (var i = 0; i < lightPointHeights.Length; i++) {
            result[i] = Calculate(photometryData, lightPointHeights[i], eminCenterLine, eminHalfWidth, maxDiversity, escapeRouteWidth);
        }
        return result;
    }

    internal static EmergencyDistances Calculate(IPhotometryData photometryData, double lightPointHeight, double eminCenterLine, double eminHalfWidth, double maxDiversity, double escapeRouteWidth) {
        // Parameters
        const double length = 50;
        const double width = 50;
        // The threshold checks turn metres into index offsets with a factor of 10, so length,
        // width and resolution must keep a step of 0.1 m (50 m over 500 intervals).
        const int resolution = 501;
        
        // Create Calculation Grid
        var leoPositionCenter = new Vector3D { X = length / 2, Y = width / 2, Z = lightPointHeight };
        var c0Direction = new Vector3D(-90, 1, 0);
        var g0Direction = new Vector3D(0, 0, -1);

        var lightDistribution = photometryData.Calculations;
        var intensityFactor = lightDistribution.GetIntensityFactor();
        var leoCoordSys = new CoordSys3D(leoPositionCenter, c0Direction, c0Direction % g0Direction, g0Direction);

        var grid = Module.CreateCalculationGrid(length, width, resolution, resolution);
        SharedMethods.CreateIlluminanceGrid(grid, leoCoordSys, lightDistribution, intensityFactor);

        // Finds the floor point straight below the luminaire by exact equality, so the luminaire's
        // X and Y must fall exactly on a grid point, as 25 m does at 0.1 m spacing.
        var centralIndex = Array.IndexOf(grid.Points, new Vector3D(leoPositionCenter.X, leoPositionCenter.Y, 0));
        // The four marches only read the grid, so their order does not matter.
        var distWall1838X = CalculateAxialWall(centralIndex, grid, resolution, escapeRouteWidth, maxDiversity, eminCenterLine, eminHalfWidth);
        var distWall1838Y = CalculateTransverseWall(centralIndex, grid, resolution, escapeRouteWidth, maxDiversity, eminCenterLine, eminHalfWidth);
        var distLum1838X = CalculateAxialAxial(centralIndex, grid, resolution, escapeRouteWidth, maxDiversity, eminCenterLine, eminHalfWidth);
        var distLum1838Y = CalculateTransverseTransverse(centralIndex, grid, resolution, escapeRouteWidth, maxDiversity, eminCenterLine, eminHalfWidth);

        // After the height, the results are passed as axial luminaire spacing, axial wall
        // distance, transverse wall distance and transverse luminaire spacing.
        return new EmergencyDistances(lightPointHeight, distLum1838X, distWall1838X, distWall1838Y, distLum1838Y);
    }

    /// <summary>
    /// Steps one column along X per iteration and adds one DistanceInX for each passing step, so
    /// the result is the distance to the last offset where each side alone still meets both
    /// thresholds and the diversity check holds.
    /// </summary>
    internal static double CalculateAxialWall(int centralIndex, ICalculationGrid calculationGrid, int resolution, double escapeRouteWidth, double maxDiversity, double eminCenterLine, double eminHalfWidth) {
        var axialWall = 0.0;

        var positiveIndex = centralIndex;
        var negativeIndex = centralIndex;
        var eminHalfWidthDistanceFromCenter = escapeRouteWidth / 2;

        while (CheckThresholdToWall(calculationGrid, positiveIndex, negativeIndex, resolution, 0.0, maxDiversity, eminCenterLine)
               && CheckThresholdToWall(calculationGrid, positiveIndex, negativeIndex, resolution, eminHalfWidthDistanceFromCenter, maxDiversity, eminHalfWidth)
               && CheckMaxDiversityOnCenterLine(calculationGrid, maxDiversity, negativeIndex, positiveIndex, 1)) {
            positiveIndex += 1;
            negativeIndex -= 1;
            axialWall += calculationGrid.DistanceInX;
        }

        // The result is rounded to 0.1 m, and a march whose first check fails returns 0.
        return Math.Round(axialWall, 1);
    }

    /// <summary>
    /// Same march as CalculateAxialWall, but each passing step adds 2 * DistanceInX, so offset k on
    /// both sides yields a spacing of 2k; with 0.1 m steps, 40 passing steps give 8.0 m.
    /// </summary>
    internal static double CalculateAxialAxial(int centralIndex, ICalculationGrid calculationGrid, int resolution, double escapeRouteWidth, double maxDiversity, double eminCenterLine, double eminHalfWidth) {
        var axialAxial = 0.0;

        var positiveIndex = centralIndex;
        var negativeIndex = centralIndex;
        var eminHalfWidthDistanceFromCenter = escapeRouteWidth / 2;

        while (CheckThresholdBetweenLuminaires(calculationGrid, positiveIndex, negativeIndex, resolution, 0.0, maxDiversity, eminCenterLine)
               && CheckThresholdBetweenLuminaires(calculationGrid, positiveIndex, negativeIndex, resolution, eminHalfWidthDistanceFromCenter, maxDiversity, eminHalfWidth)
               && CheckMaxDiversityOnCenterLine(calculationGrid, maxDiversity, negativeIndex, positiveIndex, 1)) {
            positiveIndex += 1;
            negativeIndex -= 1;
            axialAxial += 2 * calculationGrid.DistanceInX;
        }

        return Math.Round(axialAxial, 1);
    }

    /// <summary>
    /// Here the indices move by resolution, one grid row along Y, while the threshold checks get a
    /// stride of 1, so the half-width points lie beside the march along X.
    /// </summary>
    internal static double CalculateTransverseTransverse(int originIndex, ICalculationGrid calculationGrid, int resolution, double escapeRouteWidth, double maxDiversity, double eminCenterLine, double eminHalfWidth) {
        var transverseTransverse = 0.0;

        var positiveIndex = originIndex;
        var negativeIndex = originIndex;
        var eminHalfWidthDistanceFromCenter = escapeRouteWidth / 2;

        // Stride 1 makes the route-edge offset move across columns rather than rows.
        while (CheckThresholdBetweenLuminaires(calculationGrid, positiveIndex, negativeIndex, 1, 0.0, maxDiversity, eminCenterLine)
               && CheckThresholdBetweenLuminaires(calculationGrid, positiveIndex, negativeIndex, 1, eminHalfWidthDistanceFromCenter, maxDiversity, eminHalfWidth)
               && CheckMaxDiversityOnCenterLine(calculationGrid, maxDiversity, negativeIndex, positiveIndex, resolution)) {
            positiveIndex += resolution;
            negativeIndex -= resolution;
            transverseTransverse += 2 * calculationGrid.DistanceInY;
        }

        return Math.Round(transverseTransverse, 1);
    }

    /// <summary>
    /// Transverse counterpart of CalculateAxialWall, adding one DistanceInY per passing row.
    /// </summary>
    internal static double CalculateTransverseWall(int originIndex, ICalculationGrid calculationGrid, int resolution, double escapeRouteWidth, double maxDiversity, double eminCenterLine, double eminHalfWidth) {
        var transverseWall = 0.0;

        var positiveIndex = originIndex;
        var negativeIndex = originIndex;
        var eminHalfWidthDistanceFromCenter = escapeRouteWidth / 2;

        while (CheckThresholdToWall(calculationGrid, positiveIndex, negativeIndex, 1, 0.0, maxDiversity, eminCenterLine)
               && CheckThresholdToWall(calculationGrid, positiveIndex, negativeIndex, 1, eminHalfWidthDistanceFromCenter, maxDiversity, eminHalfWidth)
               && CheckMaxDiversityOnCenterLine(calculationGrid, maxDiversity, negativeIndex, positiveIndex, resolution)) {
            positiveIndex += resolution;
            negativeIndex -= resolution;
            transverseWall += calculationGrid.DistanceInY;
        }

        return Math.Round(transverseWall, 1);
    }

    internal static bool CheckThresholdBetweenLuminaires(ICalculationGrid calculationGrid, int indexPositiveAxis, int indexNegativeAxis, double resolution, double distanceFromCenter, double maxDiversity, double threshold) {
        // Converts the half-width in metres into an index offset of distanceFromCenter*10 steps
        // times the stride; a 2 m route gives 1 m, so 10 steps become 10 indices with stride 1 or
        // 5010 (ten rows) with stride 501. A distanceFromCenter of 0 checks the centre line
        // itself.
        var indexFromCenter = (int)(resolution * (distanceFromCenter * 10));

        // If either of the sides is below the threshold its immediately disqualified
        if (calculationGrid.Values[indexPositiveAxis + indexFromCenter] + calculationGrid.Values[indexNegativeAxis + indexFromCenter] < threshold)
            return false;

        // Both route edges must pass, checking the positive plus the negative sample first at
        // +offset and then at -offset.
        return calculationGrid.Values[indexPositiveAxis - indexFromCenter] + calculationGrid.Values[indexNegativeAxis - indexFromCenter] >= threshold;
    }

    internal static bool CheckThresholdToWall(ICalculationGrid calculationGrid, int indexPositiveAxis, int indexNegativeAxis, double resolution, double distanceFromCenter, double maxDiversity, double threshold) {
        var indexFromCenter = (int)(resolution * (distanceFromCenter * 10));

        // In the wall case each side must meet the threshold on its own, at both edges.
        if (!(calculationGrid.Values[indexPositiveAxis + indexFromCenter] >= threshold && calculationGrid.Values[indexNegativeAxis + indexFromCenter] >= threshold)) {
            // If either of the sides is below the threshold, its immediately disqualified
            return false;
        }

        return calculationGrid.Values[indexPositiveAxis - indexFromCenter] >= threshold && calculationGrid.Values[indexNegativeAxis - indexFromCenter] >= threshold;
    }

    /// <summary>
    /// Callers pass the negative index first, so the loop runs upward over the centre-line samples
    /// between the two indices in steps of step (1 along X, resolution along Y).
    /// </summary>
    internal static bool CheckMaxDiversityOnCenterLine(ICalculationGrid calculationGrid, double maxDiversity, double positiveIndex, double negativeIndex, int step) {
        var minValue = double.MinValue;
        var maxValue = double.MaxValue;
        for (var i = (int)positiveIndex; i <= (int)negativeIndex; i += step) {
            // maxValue ends up holding the smallest sample and minValue the largest.
            if (calculationGrid.Values[i] < maxValue) {
                maxValue = calculationGrid.Values[i];
            }

            if (calculationGrid.Values[i] > minValue) {
                minValue = calculationGrid.Values[i];
            }
        }

        // The check passes when smallest/largest exceeds 1/maxDiversity; with maxDiversity 40 the
        // ratio must exceed 0.025, so a largest value of 10 lx needs the smallest above 0.25 lx.
        return maxValue / minValue > (1 / maxDiversity);
    }
}
