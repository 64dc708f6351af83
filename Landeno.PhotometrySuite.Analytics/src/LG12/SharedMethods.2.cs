/*
 * Turns a luminaire's intensity distribution into a floor illuminance grid and reads spacing
 * distances off it. CreateIlluminanceGrid fills every grid value with point-source illuminance,
 * using CalculateIntensityValue for the C and gamma lookup. GetDistances then builds min and max
 * sparse tables over that grid, asks OptimalRectangleFinder for two rectangles and converts them
 * into a wall distance and a luminaire spacing. The spacing comes from
 * CalculateLuminaireLuminaireDistance, which overlays two mirrored copies of one luminaire's
 * profile and varies their overlap until every summed value meets eMin.
 */
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;
using Module = Landeno.PhotometrySuite.Core.Module;

namespace Landeno.PhotometrySuite.Analytics.LG12;

public static class SharedMethods {
    internal static void CreateIlluminanceGrid(ICalculationGrid grid, CoordSys3D leoCoordSys, ILightDistributionCalculator lightDistribution, double intensityFactor) {
        for (var i = 0; i < grid.Points.Length; i++) {
            var directionFromLumToPoi = leoCoordSys.Origin - grid.Points[i];
            var distance = directionFromLumToPoi.GetLength();
            var directionFromLumToPoiNorm = Vector3D.Normalize(directionFromLumToPoi);
            var lambert = directionFromLumToPoiNorm * Vector3D.ZAxis / directionFromLumToPoiNorm.GetLength();
            // Applies E = I * intensityFactor * lambert / d², where lambert is the cosine term;
            // 100 cd after the factor at 3 m straight below gives 100 / 9 ≈ 11.1 lx.
            var illuminance = CalculateIntensityValue(directionFromLumToPoiNorm, lightDistribution, leoCoordSys) * intensityFactor * lambert / (distance * distance);
            grid.Values[i] = illuminance;
        }
    }

    /// <summary>
    /// Expresses the direction in the luminaire frame unless considerRotation is false, then
    /// converts it to a C angle phi and a gamma angle theta in degrees for a linear intensity
    /// lookup.
    /// </summary>
    internal static double CalculateIntensityValue(Vector3D normalizedDirection, ILightDistributionCalculator calc, CoordSys3D leoCoordSys, bool considerRotation = true) {
        var vec = normalizedDirection;
        if (considerRotation) {
            vec = leoCoordSys.TransformIntoMyCoordSys(normalizedDirection);
        }

        double phi;
        // Atan2 returns values between -π and π, so negative angles are lifted by 2π, keeping phi
        // within 0 to 360 degrees.
        if (vec.Y < 0) {
            phi = Math.Atan2(vec.Y, vec.X);
            while (phi < 0) {
                phi += 2 * Math.PI;
            }
        }
        else {
            phi = Math.Atan2(vec.Y, vec.X);
        }

        // Rounding can leave Z slightly outside [-1, 1], where Acos would return NaN.
        if (vec.Z is < -1 or > 1) {
            ClampZ(ref vec);
        }

        // Theta is measured from the frame's negative Z axis, so Z = -1 gives 0 degrees and Z = 0
        // gives 90 degrees.
        var theta = Math.Acos(-vec.Z);
        return calc.GetIntensity(InterpolationType.Linear, phi.ToDegree(), theta.ToDegree(), false);
    }

    internal static void ClampZ(ref Vector3D v) {
        if (v.Z > 1.0) {
            v.Z = 1.0;
        }

        if (v.Z < 1.0) {
            v.Z = -1.0;
        }
    }

    /// <summary>
    /// A value for escapeRouteWidth switches from free-height rectangle searches to searches for
    /// rectangles exactly as tall as the route.
    /// </summary>
    internal static (double, double) GetDistances(IPhotometryData photometryData, Vector3D lumPositionCenter, Vector3D c0Direction, Vector3D g0Direction, double xLength, double yLength, int resolutionX, int resolutionY, double eMin, double maxDiversity, double? escapeRouteWidth = null) {
        var lightDistribution = photometryData.Calculations;
        var intensityFactor = lightDistribution.GetIntensityFactor();
        var leoCoordSys = new CoordSys3D(lumPositionCenter, c0Direction, c0Direction % g0Direction, g0Direction);

        var grid = Module.CreateCalculationGrid(xLength, yLength, resolutionX, resolutionY);
        CreateIlluminanceGrid(grid, leoCoordSys, lightDistribution, intensityFactor);

        // Both tables use resolutionX columns over the same values, so every rectangle min or max
        // costs four lookups.
        var minSparseTable = new SparseTable2D(grid.Values, resolutionX, true);
        var maxSparseTable = new SparseTable2D(grid.Values, resolutionX, false);

        OptimalRectangle optMaxDiversityWRowDistance;
        OptimalRectangle optEminAndMaxDiversityWholeLuminaire;
        var useGivenHeight = escapeRouteWidth.HasValue;

        if (!escapeRouteWidth.HasValue) {
            // The spacing rectangle uses half the illuminance threshold and twice the allowed
            // ratio, while the wall rectangle uses eMin and maxDiversity as given.
            optMaxDiversityWRowDistance = OptimalRectangleFinder.FindOptimalRectangle(grid.Values, resolutionX, eMin / 2, maxDiversity * 2, minSparseTable, maxSparseTable);
            optEminAndMaxDiversityWholeLuminaire = OptimalRectangleFinder.FindOptimalRectangle(grid.Values, resolutionX, eMin, maxDiversity, minSparseTable, maxSparseTable);
        }
        else {
            // Gives the number of rows the rectangle must span; a 2 m route with DistanceInX 0.1
            // gives 20.
            var height = (int)Math.Round(escapeRouteWidth.Value / grid.DistanceInX);
            optEminAndMaxDiversityWholeLuminaire = OptimalRectangleFinder.FindOptimalRectangleWithGivenHeight(grid.Values, resolutionX, eMin, maxDiversity, minSparseTable, maxSparseTable, height);
            optMaxDiversityWRowDistance = OptimalRectangleFinder.FindOptimalRectangleWithGivenHeight(grid.Values, resolutionX, eMin / 2, maxDiversity * 2, minSparseTable, maxSparseTable, height);
        }

        var distLumLum = CalculateLuminaireLuminaireDistance(optMaxDiversityWRowDistance, grid.Values, resolutionX, eMin, maxDiversity, useGivenHeight);
        // Takes half the wall rectangle's width in metres, rounded to 0.1, so 80 columns at 0.1 m
        // give 4.0 m.
        var distLumWall = Math.Round(optEminAndMaxDiversityWholeLuminaire.Width * grid.DistanceInX / 2, 1);
        // distLumLum is a count of grid steps, converted to metres here and rounded to 0.1.
        var distLumLumRounded = Math.Round(distLumLum * grid.DistanceInX, 1);
        // Item1 is the wall distance and Item2 the luminaire spacing, and callers read them in
        // that order.
        return (distLumWall, distLumLumRounded);
    }

    /*
     * A: "l(L-S)"	Luminaire to luminaire distance in the same luminaire row
     * B: "l(W-R)L"	Luminaire row to wall distance
     * C: "l(W-L)"	Luminaire to wall distance in the same luminaire row
     * D: "l(R-R)"	Luminaire row to luminaire row distance
     *
     * optEminAndMaxDiversityWholeLuminaire.Width / 2 = C: "l(W-L)"
     * optMaxDiversityWRowDistance = A + B: "l(L-S) + l(W-R)"
     *
     * Variables:
     *  - LRD = Luminaire Row Distance Left
     *  - LRD2 = Luminaire Row Distance Right
     *  - LD = Luminaire Distance
     *
     *  - RE = Remainder
     */
    internal static double CalculateLuminaireLuminaireDistance(OptimalRectangle optimalRectangle, double[] values, int resolutionX, double eMin, double maxDiversity, bool isEscapeRoute = false) {
        // Fixed-height (escape route) rectangles are measured from column 0 to the rectangle's
        // middle, while free-height ones are measured from the middle outward.
        if (!isEscapeRoute)
            return CalculateDistanceFromCenter(optimalRectangle, values, resolutionX, eMin);

        return CalculateDistanceFromOrigin(optimalRectangle, values, resolutionX, eMin);
    }

    private static double CalculateDistanceFromOrigin(OptimalRectangle optimalRectangle, double[] values, int resolutionX, double eMin) {
        var height = optimalRectangle.Height;
        // Covers columns 0 up to the rectangle's midpoint column, and arraySize and all row
        // offsets below use this width.
        var width = optimalRectangle.StartCol + optimalRectangle.Width / 2;
        var arraySize = height * width;

        // positiveAxis stores each row reversed, midpoint first, and reversedPositiveAxis stores
        // the same row in grid order; each holds width values per row, rounded to two decimals.
        var positiveAxis = new List<double>(arraySize);
        var reversedPositiveAxis = new List<double>(arraySize);

        // POSITIVE
        for (var i = optimalRectangle.StartRow; i < optimalRectangle.StartRow + height; i++) {
            var rowPositive = new List<double>(width);
            // Flattened 2d values from row i
            var currentRow = i * resolutionX;
            for (var j = 0; j < width; j++) {
                var indexPositive = currentRow + j;

                // Indices past the grid read as 0 lx.
                if (indexPositive >= values.Length) {
                    rowPositive.Add(0);
                    reversedPositiveAxis.Add(0);
                }
                else {
                    var rounded = Math.Round(values[indexPositive], 2, MidpointRounding.AwayFromZero);
                    rowPositive.Add(rounded);
                    reversedPositiveAxis.Add(rounded);
                }
            }

            rowPositive.Reverse();
            positiveAxis.AddRange(rowPositive);
        }

        // APPLY WIDTH DECREASING
        var current = new List<double>(width * 2);
        // iterations is the overlap, in grid steps, between the reversed row and the forward row
        // appended after it; it starts at 0 and grows until every summed value in every row
        // reaches eMin.
        var iterations = 0;
        var iterationsMax = width * 2;

        bool found;
        do {
            found = true;
            for (var i = 0; i < height; i++) {
                var currentRow = i * width;
                current.Clear();
                // Copy from flattened current
                for (var j = 0; j < width; j++) {
                    current.Add(positiveAxis[currentRow + j]);
                }

                // OnLeftSide
                var current0 = current.Count - iterations;
                // With iterations ≤ width the last iterations entries receive the first forward
                // values and the rest is appended; for row [a0,a1,a2] and iterations 1 this gives
                // [a2, a1, 2*a0, a1, a2], of length 2*3-1.
                if (current0 >= 0) {
                    // In bounds: Extend current on the left side
                    for (var j = 0; j < iterations; j++) {
                        current[current0 + j] += reversedPositiveAxis[currentRow + j];
                    }

                    // Just concat at the end if left moved positively
                    for (var j = iterations; j < width; j++) {
                        current.Add(reversedPositiveAxis[currentRow + j]);
                    }
                }
                else {
                    // OutOfBounds: Shrink current on the right side (index goes negative on the left side)
                    var toRemove = -current0;
                    current.RemoveRange(current.Count - toRemove, toRemove);
                    // On all remaining items on the left side: Add respective positive value %
                    for (var j = 0; j < current.Count; j++) {
                        current[j] += reversedPositiveAxis[currentRow + j + toRemove];
                    }
                }

                // The first failing row ends this pass, and the next pass retries every row with
                // one more step of overlap.
                if (current.Any(t => t < eMin)) {
                    iterations++;
                    found = false;
                    break;
                }
            }
            // IsFinished if found OR if it reached the width
            // found is only set (do = false) if a value in row is below threshold
            // because then we can no longer take away values from positiveAxis as we only want our row with the lowest values to decrease
        } while (!found && iterations <= iterationsMax);

        // Returns the combined length in grid steps; width 250 with an overlap of 40 gives 460,
        // which GetDistances turns into 46.0 m at 0.1 m.
        return 2 * width - iterations;
    }

    private static double CalculateDistanceFromCenter(OptimalRectangle optimalRectangle, double[] values, int resolutionX, double eMin) {
        var height = optimalRectangle.Height;
        // Reads width = Width/2 columns per row, starting at the rectangle's middle column and
        // moving outward.
        var width = optimalRectangle.Width / 2;
        var arraySize = height * width;

        var positiveAxis = new List<double>(arraySize);
        // POSITIVE
        for (var i = optimalRectangle.StartRow; i < optimalRectangle.StartRow + height; i++) {
            var currentRow = i * resolutionX;
            var startOffsetRow = optimalRectangle.StartCol + width;
            for (var j = 0; j < width; j++) {
                var index = currentRow + startOffsetRow + j;

                if (index >= values.Length) {
                    positiveAxis.Add(0);
                }
                else {
                    var rounded = Math.Round(values[index], 2, MidpointRounding.AwayFromZero);
                    positiveAxis.Add(rounded);
                }
            }
        }

        // APPLY WIDTH DECREASING
        var current = new List<double>(width * 2);
        // middleIndex is the overlap being tried; each row is rebuilt as the mirrored half
        // followed by the half itself, with overlapping entries summed, so width 3 and middleIndex
        // 2 turn [p0,p1,p2] into [p2, p1+p0, p0+p1, p2].
        var middleIndex = 0;
        for (; middleIndex <= width; middleIndex++) {
            var found = false;
            for (var i = 0; i < height; i++) {
                var currentRow = i * width;
                current.Clear();
                // Reverse positive values
                for (var j = width - 1; j >= 0; j--) {
                    current.Add(positiveAxis[currentRow + j]);
                }

                for (var j = 0; j < middleIndex; j++) {
                    var current0 = width - middleIndex + j;
                    if (current0 >= 0 && j < width) {
                        current[current0] += positiveAxis[currentRow + j];
                    }
                }

                for (var j = middleIndex; j < width; j++) {
                    current.Add(positiveAxis[currentRow + j]);
                }

                if (current.Any(v => v < eMin)) {
                    found = true;
                    break;
                }
            }

            // The overlap grows while all rows stay at or above eMin; at the first failing
            // overlap, the last passing one is kept, and if none fails the loop ends with
            // middleIndex = width + 1.
            if (!found) continue;

            middleIndex--;
            break;
        }

        // Returns the span in grid steps, 2*width minus the overlap.
        return 2 * width - middleIndex;
    }
}
