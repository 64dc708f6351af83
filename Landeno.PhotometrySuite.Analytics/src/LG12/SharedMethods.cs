using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Analytics.LG12
{
    /// <summary>
    /// Grid and rectangle helpers shared by the spacing calculations. Grids are row-major with X as
    /// the column index.
    /// </summary>
    public static class SharedMethods
    {
        /// <summary>
        /// Creates a grid of illuminance values representing the light intensity distribution.
        /// The intensity is calculated based on the luminaire's position, orientation, and intensity distribution.
        /// </summary>
        /// <param name="grid">The calculation grid to populate with intensity values.</param>
        /// <param name="leoCoordSys">The 3D coordinate system of the luminaire.</param>
        /// <param name="lightDistribution">The light distribution calculator containing photometric data.</param>
        /// <param name="intensityFactor">Scaling factor to apply on the intensity value.</param>
        internal static void CreateIlluminanceGrid(CalculationGrid grid, CoordSys3D leoCoordSys,
            ILightDistributionCalculator lightDistribution, double intensityFactor)
        {
            for (int i = 0; i < grid.Points.Length; i++)
            {
                var directionV = leoCoordSys.Origin - grid.Points[i];
                var distanceToLeo = directionV.GetLength();
                var directionW = Vector3D.Normalize(directionV);
                // Gives cos θ: the dot product with the Z axis, divided by a length that is 1
                // after normalising.
                var lambertFactor = directionW * Vector3D.ZAxis / directionW.GetLength();
                var intensityValue = CalculateIntensityValue(directionW, lightDistribution, leoCoordSys)
                    * intensityFactor
                    * lambertFactor
                    / (distanceToLeo * distanceToLeo);

                // Values are overwritten, not accumulated, so the same grid can be refilled.
                grid.Values[i] = intensityValue;
            }
        }

        /// <summary>
        /// Calculates the light intensity in a specific direction based on the photometric data.
        /// </summary>
        /// <param name="normalizedDirection">Normalized vector representing the direction.</param>
        /// <param name="calc">The light distribution calculator.</param>
        /// <param name="leoCoordSys">The coordinate system of the luminaire.</param>
        /// <param name="considerRotation">Whether to transform the direction based on the luminaire's rotation.</param>
        /// <returns>The intensity value in candela in the given direction.</returns>
        internal static double CalculateIntensityValue(Vector3D normalizedDirection,
            ILightDistributionCalculator calc, CoordSys3D leoCoordSys, bool considerRotation = true)
        {
            var xYAxisDistributionDir = normalizedDirection;

            // With considerRotation false, the direction is taken as already being in luminaire
            // coordinates.
            if (considerRotation)
            {
                xYAxisDistributionDir = leoCoordSys.TransformIntoMyCoordSys(normalizedDirection);
            }

            double gamma;
            // Atan2 returns a value in (-π, π], so negative-Y angles are shifted by 2π to keep the
            // azimuth in [0°, 360°). For example, Y = -1, X = 0 gives -90°, which becomes 270°.
            if (xYAxisDistributionDir.Y < 0)
            {
                gamma = Math.Atan2(xYAxisDistributionDir.Y, xYAxisDistributionDir.X);
                while (gamma < 0) { gamma += 2 * Math.PI; }
            }
            else
            {
                gamma = Math.Atan2(xYAxisDistributionDir.Y, xYAxisDistributionDir.X);
            }

            // Acos of a value outside [-1, 1] is NaN, and rounding after normalising can push Z
            // just past ±1.
            if (xYAxisDistributionDir.Z < -1 || xYAxisDistributionDir.Z > 1)
            {
                ClampZ(ref xYAxisDistributionDir);
            }

            // The first angle passed is the azimuth around the frame's Z axis, even though it is
            // held in gamma. alpha counts from the frame's -Z direction: 0° for Z = -1, 90° for Z
            // = 0 and 180° for Z = 1.
            var alpha = Math.Acos(-xYAxisDistributionDir.Z);
            var intensityValue = calc.GetIntensity(InterpolationType.Default,
                gamma.ToDegree(), alpha.ToDegree(), false);

            return intensityValue;
        }

        /// <summary>
        /// Clamps the Z component of a vector to be within [-1, 1] to prevent NaN results from trigonometric functions.
        /// </summary>
        /// <param name="v">The vector to be clamped.</param>
        internal static void ClampZ(ref Vector3D v)
        {
            if (v.Z > 1) { v.Z = 1; }
            if (v.Z < 1) { v.Z = -1; }
        }

        /// <summary>
        /// Calculates the emergency spacing from the luminaire to the wall along a given escape route axis,
        /// ensuring that minimum illuminance and diversity criteria are met according to DIN EN 1838:2025.
        /// </summary>
        /// <param name="calculationGrid">The calculation grid containing the illuminance values and spacing information.</param>
        /// <param name="minTable">A sparse table containing minimum illuminance values of the grid.</param>
        /// <param name="maxTable">A sparse table containing maximum illuminance values of the grid.</param>
        /// <param name="resolutionX">The number of points in the grid in the X direction (escape route length).</param>
        /// <param name="eMin">The minimum required illuminance at the edge/wall of the escape route.</param>
        /// <param name="maxDiversity">The maximum allowed diversity ratio between maximum and minimum illuminance values along the center line.</param>
        /// <param name="escapeRouteWidth">Optional width of escape route used for alignment calculations (only required for luminaire-wall).</param>
        /// <returns>The calculated emergency spacing in meters from the luminaire to the wall.</returns>
        internal static double CalculateLuminaireBorder(CalculationGrid calculationGrid, SparseTable2D minTable,
            SparseTable2D maxTable, int resolutionX,
            double eMin, double maxDiversity, double? escapeRouteWidth = null)
        {
            OptimalRectangle optimalRectangle;

            if (!escapeRouteWidth.HasValue)
            {
                optimalRectangle = OptimalRectangleFinder.FindOptimalRectangle(
                calculationGrid.Values, resolutionX, eMin, maxDiversity, minTable, maxTable);
            }
            else
            {
                // The route width becomes a fixed rectangle height in grid rows, divided by
                // DistanceInX: 2 m at 0.1 m gives 20 rows.
                var heightInPoints = (int)Math.Round(escapeRouteWidth.Value / calculationGrid.DistanceInX);
                optimalRectangle = OptimalRectangleFinder.FindOptimalRectangleWithGivenHeight(
                    calculationGrid.Values, resolutionX, eMin, maxDiversity, minTable, maxTable, heightInPoints);
            }

            // The rectangle width covers both sides of the luminaire, so half of it is the
            // distance to the wall: 80 columns at 0.1 m span 8 m, giving 4.0 m.
            var distance = Math.Round((optimalRectangle.Width * calculationGrid.DistanceInX) / 2, 1);
            return distance;
        }

        /// <summary>
        /// Calculates the emergency spacing between luminaires along a given escape route axis,
        /// ensuring that minimum illuminance and diversity criteria are met according to DIN EN 1838.
        /// </summary>
        /// <param name="calculationGrid">The calculation grid containing the illuminance values and spacing information.</param>
        /// <param name="minTable">A sparse table containing minimum illuminance values of the grid.</param>
        /// <param name="maxTable">A sparse table containing maximum illuminance values of the grid.</param>
        /// <param name="resolutionX">The number of points in the grid in the X direction (escape route length).</param>
        /// <param name="eMin">The minimum required illuminance at the edge/wall of the escape route.</param>
        /// <param name="maxDiversity">The maximum allowed diversity ratio between maximum and minimum illuminance values along the center line.</param>
        /// <param name="escapeRouteWidth">Optional width of escape route used for alignment calculations (only required for luminaire-wall).</param>
        /// <returns>The calculated emergency spacing in meters between the luminaires.</returns>
        internal static double CalculateLuminaireLuminaire(CalculationGrid calculationGrid,  SparseTable2D minTable,
            SparseTable2D maxTable, int resolutionX, double eMin, double maxDiversity, double? escapeRouteWidth = null)
        {
            OptimalRectangle optimalRectangle;

            if (!escapeRouteWidth.HasValue)
            {
                optimalRectangle = OptimalRectangleFinder.FindOptimalRectangle(
                calculationGrid.Values, resolutionX, eMin, maxDiversity, minTable, maxTable);
            }
            else
            {
                // Uses the same width-to-rows conversion as the luminaire-to-wall calculation.
                var heightInPoints = (int)Math.Round(escapeRouteWidth.Value / calculationGrid.DistanceInX);
                optimalRectangle = OptimalRectangleFinder.FindOptimalRectangleWithGivenHeight(
                    calculationGrid.Values, resolutionX, eMin, maxDiversity, minTable, maxTable, heightInPoints);
            }

            // The thresholds go back to full values here. The rectangle was found at half eMin,
            // and the distance scan adds two luminaires and checks the full eMin. Passing a width
            // selects the origin-based scan.
            var distanceToLum = CalculateLuminaireLuminaireDistance(optimalRectangle,
                    calculationGrid.Values, resolutionX, eMin * 2, maxDiversity / 2, escapeRouteWidth.HasValue);

            // The scan returns grid columns, and multiplying by DistanceInX converts them to
            // metres, rounded to 0.1 m.
            var distance = Math.Round(distanceToLum * calculationGrid.DistanceInX, 1);
            return distance;
        }

        /// <summary>
        /// Calculates both the minimum and maximum values reachable on the calculation grid to be later used with optimal rectangle finder.
        /// </summary>
        /// <param name="photometryData">The photometric data of the luminaire, including its intensity distribution.</param>
        /// <param name="lumPositionCenter">The center position of the luminaire that grid is based on.</param>
        /// <param name="c0Direction">The zero center plane direction of the lunimaire (where the grid is cast from).</param>        
        /// <param name="g0Direction">The zero gamma angle direction in work plane.</param>
        /// <param name="xLength">The length of the grid in X direction (escape route length).</param>
        /// <param name="yLength">The length of the grid in Y direction (escape route width).</param>
        /// <param name="resolutionX">The resolution of the grid in X direction.</param>
        /// <param name="resolutionY">The resolution of the grid in Y direction.</param>
        /// <returns>A tuple containing the calculation grid, sparse table of minimum values within the grid, and sparse table of maximum values.</returns>
        internal static (CalculationGrid grid, SparseTable2D minTable, SparseTable2D maxTable) CalculateGrid(IPhotometryData photometryData,
          Vector3D lumPositionCenter, Vector3D c0Direction, Vector3D g0Direction,
          double xLength, double yLength, int resolutionX, int resolutionY)
        {
            var lightDistribution = photometryData.Calculations;
            var intensityFactor = lightDistribution.GetIntensityFactor();

            var leoCoordSys = new CoordSys3D(lumPositionCenter, c0Direction, c0Direction % g0Direction, g0Direction);
            var calculationGrid = new CalculationGrid(xLength, yLength, resolutionX, resolutionY);

            CreateIlluminanceGrid(calculationGrid, leoCoordSys, lightDistribution, intensityFactor);

            // Both tables use the same row-major values and resolutionX columns, so their row and
            // column queries line up with the finder's mask.
            var minTable = new SparseTable2D(calculationGrid.Values, resolutionX, isMinTable: true);
            var maxTable = new SparseTable2D(calculationGrid.Values, resolutionX, isMinTable: false);

            return (calculationGrid, minTable, maxTable);
        }

        /// <summary>
        /// Determines the distance between two luminaires given an optimal rectangle,
        /// depending on whether the given escape route laying passes through the middle or the edge of a luminaire.
        /// </summary>
        /// <param name="optimalRectangle">Optimal rectangle derived earlier.</param>
        /// <param name="values">Illuminance values grid.</param>
        /// <param name="resolutionX">Resolution of X grid index.</param>
        /// <param name="eMin">Minimum required illuminance.</param>
        /// <param name="maxDiversity">Maximum allowed diversity ratio.</param>
        /// <param name="isEscapeRoute">Whether the target is escape route (not luminaire).</param>
        /// <returns>Distance between two luminaires in grid indices.</returns>
        internal static double CalculateLuminaireLuminaireDistance(OptimalRectangle optimalRectangle,
            double[] values, int resolutionX, double eMin, double maxDiversity, bool isEscapeRoute = false)
        {
            // Without an escape route width the centre-based scan is used. The 2025 calculation
            // always passes a width.
            if (!isEscapeRoute)
            {
                return CalculateDistanceFromCenter(optimalRectangle, values, resolutionX, eMin);
            }
            return CalculateDistanceFromOrigin(optimalRectangle, values, resolutionX, eMin);
        }

        /// <summary>
        /// Calculates the distance from the origin (when the given escape route walks through the edge of luminaire)
        /// </summary>
        /// <param name="optimalRectangle">Optimal rectangle derived earlier.</param>
        /// <param name="values">Grid values array.</param>
        /// <param name="resolutionX">Grid resolution.</param>
        /// <param name="eMin">Minimum illuminance allowed.</param>
        /// <returns>Distance in indices.</returns>
        internal static double CalculateDistanceFromOrigin(OptimalRectangle optimalRectangle, double[] values, int resolutionX, double eMin)
        {
            int height = optimalRectangle.Height;
            // halfWidth counts columns from grid column 0 to the rectangle's middle, not from
            // StartCol, so each profile covers everything left of the middle.
            int halfWidth = optimalRectangle.StartCol + (optimalRectangle.Width / 2);

            var data = new List<double>(height * halfWidth);
            var dataRight = new List<double>(height * halfWidth);

            for (int y = optimalRectangle.StartRow; y < optimalRectangle.StartRow + height; y++)
            {
                // Each row is stored twice: reversed in data (from the middle out to column 0) and
                // in grid order in dataRight, which is the profile of a second luminaire to the
                // right.
                var list = new List<double>(halfWidth);
                int yOffset = y * resolutionX;
                for (int i = 0; i < halfWidth; i++)
                {
                    int index = yOffset + i;
                    // Indices past the end of values count as 0 lx.
                    if (index >= values.Length)
                    {
                        list.Add(0.0);
                        dataRight.Add(0.0);
                    }
                    else
                    {
                        // Values are rounded to 0.01 lx, with midpoints away from zero, before the
                        // eMin test, so 0.125 becomes 0.13.
                        var newEmin = Math.Round(values[index], 2, MidpointRounding.AwayFromZero);
                        list.Add(newEmin);
                        dataRight.Add(newEmin);
                    }
                }
                list.Reverse();
                data.AddRange(list);
            }

            var rangeValue = new List<double>(halfWidth * 2);
            int k = 0;
            int end = halfWidth * 2;
            bool isEminCorrect;

            // k is how many columns the two profiles overlap. At k = 0 they lie end to end with a
            // spacing of 2·halfWidth, and each failed row raises k by one, moving the second
            // luminaire one column closer.
            do
            {
                isEminCorrect = true;
                for (int i = 0; i < height; i++)
                {
                    int offset = i * halfWidth;
                    rangeValue.Clear();
                    for (int j = 0; j < halfWidth; j++)
                    {
                        rangeValue.Add(data[offset + j]);
                    }

                    // While k ≤ halfWidth, the first k right-profile values are added onto the
                    // last k left values and the rest of the right profile is appended. Beyond
                    // that, the left profile is cut by k - halfWidth entries and every remaining
                    // value receives a right-profile contribution.
                    int prefixOffset = rangeValue.Count - k;
                    if (prefixOffset >= 0)
                    {
                        for (int j = 0; j < k; j++)
                        {
                            rangeValue[prefixOffset + j] += dataRight[offset + j];
                        }
                        for (int j = k; j < halfWidth; j++)
                        {
                            rangeValue.Add(dataRight[offset + j]);
                        }
                    }
                    else
                    {
                        int removeCount = -prefixOffset;
                        rangeValue.RemoveRange(rangeValue.Count - removeCount, removeCount);
                        for (int j = 0; j < rangeValue.Count; j++)
                        {
                            rangeValue[j] += dataRight[offset + j + removeCount];
                        }
                    }

                    // Every point in every row of the rectangle must meet eMin. One failure ends
                    // the row loop and the next pass retries with one more column of overlap.
                    if (rangeValue.Any(t => t < eMin))
                    {
                        k++;
                        isEminCorrect = false;
                        break;
                    }
                }

            } while (!isEminCorrect && k <= end);

            // Spacing in grid columns: halfWidth 250 and k 40 give 460 columns, which is 46 m at
            // 0.1 m.
            return (2 * halfWidth - k);
        }

        /// <summary>
        /// Calculates the distance from the middle of the luminaire (when the given escape route walks through center)
        /// </summary>
        /// <param name="optimalRectangle">Optimal rectangle derived earlier.</param>
        /// <param name="values">Grid values array.</param>
        /// <param name="resolutionX">Grid resolution.</param>
        /// <param name="eMin">Minimum illuminance allowed.</param>
        /// <returns>Distance in indices.</returns>
        internal static double CalculateDistanceFromCenter(OptimalRectangle optimalRectangle, double[] values, int resolutionX, double eMin)
        {
            int height = optimalRectangle.Height;
            // Only the right half of the rectangle, starting at its middle, is sampled, and its
            // mirror stands for the left half.
            int halfWidth = optimalRectangle.Width / 2;
            var data = new List<double>(height * halfWidth);

            for (int y = optimalRectangle.StartRow; y < optimalRectangle.StartRow + height; y++)
            {
                int yOffset = y * resolutionX;
                int startX = optimalRectangle.StartCol + halfWidth;
                for (int i = 0; i < halfWidth; i++)
                {
                    int index = yOffset + startX + i;
                        
                    if (index >= values.Length)
                    {
                        data.Add(0.0);
                    }
                    else
                    {
                        var newEmin = Math.Round(values[index], 2, MidpointRounding.AwayFromZero);
                        data.Add(newEmin);
                    }
                }
            }

            var rangeValue = new List<double>(halfWidth * 2);
            int n;
            for (n = 0; n <= halfWidth; n++)
            {
                bool isEminCorrect = false;
                for (int i = 0; i < height; i++)
                {
                    int offset = i * halfWidth;
                    rangeValue.Clear();
                    // The left side is the right half mirrored, which puts the luminaire centre in
                    // the middle of rangeValue.
                    for (int j = halfWidth - 1; j >= 0; j--)
                    {
                        rangeValue.Add(data[offset + j]);
                    }

                    // For overlap n, the first n right-half values are added onto the last n
                    // mirrored values and the rest are appended, giving a profile 2·halfWidth - n
                    // long.
                    for (int j = 0; j < n; j++)
                    {
                        int idx = halfWidth - n + j;
                        if (idx >= 0 && j < halfWidth)
                        {
                            rangeValue[idx] += data[offset + j];
                        }
                    }

                    for (int j = n; j < halfWidth; j++)
                    {
                        rangeValue.Add(data[offset + j]);
                    }

                    // Here isEminCorrect marks a row with a value below eMin. The first such n
                    // stops the search, and n is then stepped back by one.
                    if (rangeValue.Any(v => v < eMin))
                    {
                        isEminCorrect = true;
                        break;
                    }
                }

                if (isEminCorrect)
                {
                    n--;
                    break;
                }
            }

            double fullLength = 2.0 * halfWidth;
            // Spacing in grid columns. If no n fails, the loop leaves n at halfWidth + 1.
            return fullLength - n;
        }
    }
}
