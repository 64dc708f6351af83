using System;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Analytics.LG12
{
    /// <summary>
    /// Represents functionality for calculating distances according to DIN EN 1838 for escape routes.
    /// This class determines the optimal spacing between luminaires along and across the escape route axis,
    /// based on minimum illuminance levels, diversity, and the luminaire's photometric data.
    /// </summary>
    internal static class EscapeRouteDistancesDinEn1838_2019
    {
        /// <summary>
        /// Calculates emergency spacing distances (DIN EN 1838:2019) for an escape route based on the given photometry data.
        /// </summary>
        /// <param name="photometryData">The photometric data of the luminaire, including its intensity distribution.</param>
        /// <param name="lightPointHeights">An array of heights of luminaires to calculate spacing for.</param>
        /// <param name="eminCenterLine">The minimum illuminance required along the escape route center line.</param>
        /// <param name="eminHalfWidth">The minimum illuminance required along the escape route.</param>
        /// <param name="maxDiversity">The maximum allowed diversity ratio (max/min illuminance).</param>
        /// <param name="escapeRouteWidth">The physical width of the escape route.</param>
        /// <returns>An array of <see cref="EmergencyDistances"/> containing calculated axial and transverse distances for each luminaire height.</returns>
        public static EmergencyDistances[] Calculate(IPhotometryData photometryData, double[] lightPointHeights,
            double eminCenterLine, double eminHalfWidth, double maxDiversity, double escapeRouteWidth)
        {
            // lightPointHeights must not be null. Each height is evaluated on its own, so results
            // keep the input order.
            var result = new EmergencyDistances[lightPointHeights.Length];
            for (int i = 0; i < lightPointHeights.Length; i++)
            {
                result[i] = Calculate(photometryData, lightPointHeights[i], eminCenterLine, eminHalfWidth, maxDiversity, escapeRouteWidth);
            }
            return result;
        }

        /// <summary>
        /// Calculates the four emergency spacing distances (axial to wall, transverse to wall, axial between luminaires,
        /// transverse between luminaires) for a single luminaire height as prescribed by DIN EN 1838:2019.
        /// </summary>
        /// <param name="photometryData">The photometric data of the luminaire.</param>
        /// <param name="lightPointHeight">The mounting height of the luminaire in meters.</param>
        /// <param name="eminCenterLine">Minimum illuminance on the escape route center line in lux.</param>
        /// <param name="eminHalfWidth">Minimum illuminance required towards half-width.</param>
        /// <param name="maxDiversity">Maximum allowed luminance/illuminance ratio.</param>
        /// <param name="escapeRouteWidth">The width of the escape route in meters.</param>
        /// <returns>A single <see cref="EmergencyDistances"/> instance describing the spacing results.</returns>
        internal static EmergencyDistances Calculate(IPhotometryData photometryData, double lightPointHeight,
            double eminCenterLine, double eminHalfWidth, double maxDiversity, double escapeRouteWidth)
        {
            // 501 points over 50 m is 10 points per metre plus the end point. The "* 10"
            // metre-to-row conversion in the threshold checks assumes that pitch, so changing the
            // grid size or resolution alone breaks it.
            double gridDistanceLength = 50;
            double gridDistanceWidth = 50;
            int resolution = 501;

            // Define the spot position above the grid center at the given height
            var lumPositionCenter = new Vector3D
            {
                X = gridDistanceLength / 2,
                Y = gridDistanceWidth / 2,
                Z = lightPointHeight
            };

            var c0Direction = new Vector3D(-90, 1, 0);
            // g0 points straight down, so the luminaire frame's Z axis is the nadir.
            var g0Direction = new Vector3D(0, 0, -1);
            
            var lightDistribution = photometryData.Calculations;
            var intensityFactor = lightDistribution.GetIntensityFactor();

            var leoCoordSys = new CoordSys3D(lumPositionCenter, c0Direction, c0Direction % g0Direction, g0Direction);
            var calculationGrid = new CalculationGrid(gridDistanceLength, gridDistanceWidth, resolution, resolution);

            // Fills the grid values in place, and all four searches below read the same grid.
            SharedMethods.CreateIlluminanceGrid(calculationGrid, leoCoordSys, lightDistribution, intensityFactor);

            // The luminaire sits over the grid centre (25, 25). The grid is row-major with X as
            // column, so with 501 points this is row 250, column 250, index 125500. IndexOf needs
            // a point exactly equal to that and returns -1 if none matches.
            int centralIndex = Array.IndexOf(calculationGrid.Points, new Vector3D(lumPositionCenter.X, lumPositionCenter.Y, 0));
            // Wall searches count one step per widening. Luminaire-to-luminaire searches count
            // two, because the neighbouring luminaire is represented by mirroring.
            double axialWall = CalculateAxialWall(centralIndex, calculationGrid, resolution, escapeRouteWidth, maxDiversity, eminCenterLine, eminHalfWidth);
            double transverseWall = CalculateTransverseWall(centralIndex, calculationGrid, resolution, escapeRouteWidth, maxDiversity, eminCenterLine, eminHalfWidth);
            double axialAxial = CalculateAxialAxial(centralIndex, calculationGrid, resolution, escapeRouteWidth, maxDiversity, eminCenterLine, eminHalfWidth);
            double transverseTransverse = CalculateTransverseTransverse(centralIndex, calculationGrid, resolution, escapeRouteWidth, maxDiversity, eminCenterLine, eminHalfWidth);
            
            // The constructor order is height, axial-axial, axial-wall, transverse-wall,
            // transverse-transverse, which is not the order computed above.
            return new EmergencyDistances(lightPointHeight, axialAxial, axialWall, transverseWall, transverseTransverse);
        }

        /// <summary>
        /// Calculates the maximum allowed axial spacing between luminaires and the wall along the escape route,
        /// respecting DIN EN 1838 illuminance and diversity thresholds.
        /// </summary>
        /// <param name="centralIndex">Index of the luminaire center line in the calculation grid.</param>
        /// <param name="calculationGrid">A two-dimensional grid of illuminance values.</param>
        /// <param name="resolution">The resolution of the calculation grid per dimension.</param>
        /// <param name="escapeRouteWidth">The escape route width.</param>
        /// <param name="maxDiversity">Maximum allowed illuminance diversity.</param>
        /// <param name="eminCenterLine">Minimum required illuminance along the center line.</param>
        /// <param name="eminHalfWidth">Minimum required illuminance along half the escape route width.</param>
        /// <returns>The maximum distance to ensure that luminaire spacing meets EN 1838 requirements.</returns>
        internal static double CalculateAxialWall(int centralIndex, CalculationGrid calculationGrid, int resolution,
            double escapeRouteWidth, double maxDiversity, double eminCenterLine, double eminHalfWidth)
        {
            double totalDistance = 0.0;
            int positiveAxis = centralIndex;
            int negativeAxis = centralIndex;
            double offsetThresholdWall = escapeRouteWidth / 2.0;

            // Grows a symmetric window around the luminaire one X step at a time while three
            // things hold. Centre-line values reach eminCenterLine, values half a route width off
            // the line reach eminHalfWidth, and the max/min ratio across the window stays below
            // maxDiversity. The loop ends when a check fails.
            while (CheckThresholdToWall(calculationGrid, positiveAxis, negativeAxis, resolution, 0, maxDiversity, eminCenterLine) &&
                   CheckThresholdToWall(calculationGrid, positiveAxis, negativeAxis, resolution, offsetThresholdWall, maxDiversity, eminHalfWidth) &&
                   CheckMaxDiversityOnCenterLine(calculationGrid, maxDiversity, negativeAxis, positiveAxis, 1))
            {
                positiveAxis++;
                negativeAxis--;
                // Adds one step per widening because the result is the luminaire-to-wall distance:
                // 30 widenings at 0.1 m give 3.0 m.
                totalDistance += calculationGrid.DistanceInX;
            }

            // Math.Round rounds midpoints to even by default, so 2.25 becomes 2.2.
            // The last widening moved onto the position that failed, so it is taken back.
            return Math.Round(Math.Max(0, totalDistance - calculationGrid.DistanceInX), 1);
        }

        /// <summary>
        /// Calculates the maximum allowed axial spacing between luminaires (not to the wall) based on EN 1838 requirements.
        /// </summary>
        /// <param name="centralIndex">Central index of the illumination path.</param>
        /// <param name="calculationGrid">The illuminance grid.</param>
        /// <param name="resolution">Grid resolution.</param>
        /// <param name="escapeRouteWidth">The width of the escape route.</param>
        /// <param name="maxDiversity">The maximal diversity as allowed.</param>
        /// <param name="eminCenterLine">The minimum illuminance along the center path.</param>
        /// <param name="eminHalfWidth">The minimum illuminance along the half width of the path.</param>
        /// <returns>Distance value meeting EN1838 constraints for luminaire-to-luminaire spacing.</returns>
        internal static double CalculateAxialAxial(int centralIndex, CalculationGrid calculationGrid, int resolution,
            double escapeRouteWidth, double maxDiversity, double eminCenterLine, double eminHalfWidth)
        {
            double totalDistance = 0.0;
            int positiveAxis = centralIndex;
            int negativeAxis = centralIndex;
            double offsetThreshold = escapeRouteWidth / 2.0;

            // Same three checks as the wall search, but the threshold checks add the values at the
            // two window ends. That sum stands for the point midway between two luminaires.
            while (CheckThresholdBetweenLuminaires(calculationGrid, positiveAxis, negativeAxis, resolution, 0, maxDiversity, eminCenterLine) &&
                   CheckThresholdBetweenLuminaires(calculationGrid, positiveAxis, negativeAxis, resolution, offsetThreshold, maxDiversity, eminHalfWidth) &&
                   CheckMaxDiversityOnCenterLine(calculationGrid, maxDiversity, negativeAxis, positiveAxis, 1))
            {
                positiveAxis++;
                negativeAxis--;
                // Each widening moves both ends one step further from the luminaire, and the
                // spacing to the next luminaire is twice that: 30 widenings at 0.1 m give 6.0 m.
                totalDistance += 2.0 * calculationGrid.DistanceInX;
            }

            // The last widening moved onto the position that failed, so it is taken back.
            return Math.Round(Math.Max(0, totalDistance - 2.0 * calculationGrid.DistanceInX), 1);
        }

        /// <summary>
        /// Calculates the maximum allowed transverse spacing between luminaires according to EN 1838 criteria.
        /// </summary>
        /// <param name="originIndex">Central index of the illumination path.</param>
        /// <param name="calculationGrid">The illuminance grid.</param>
        /// <param name="resolution">Grid resolution.</param>
        /// <param name="escapeRouteWidth">The width of the escape route.</param>
        /// <param name="maxDiversity">The maximal diversity as allowed.</param>
        /// <param name="eminCenterLine">The minimum illuminance along the center path.</param>
        /// <param name="eminHalfWidth">The minimum illuminance along the half width of the path.</param>
        /// <returns>Distance meeting EN 1838 luminaire-to-luminaire transverse spacing limits.</returns>
        internal static double CalculateTransverseTransverse(int originIndex, CalculationGrid calculationGrid, int resolution,
            double escapeRouteWidth, double maxDiversity, double eminCenterLine, double eminHalfWidth)
        {
            double totalDistance = 0.0;
            var positiveAxis = originIndex;
            var negativeAxis = originIndex;
            var offsetThreshold = escapeRouteWidth / 2.0;

            // Transverse version of the luminaire-to-luminaire search. Indices move by whole rows,
            // so the window widens along Y, and the step argument makes the diversity check sample
            // row by row.
            while (CheckThresholdBetweenLuminaires(calculationGrid, positiveAxis, negativeAxis, 1, 0, maxDiversity, eminCenterLine) &&
                   CheckThresholdBetweenLuminaires(calculationGrid, positiveAxis, negativeAxis, 1, offsetThreshold, maxDiversity, eminHalfWidth) &&
                   CheckMaxDiversityOnCenterLine(calculationGrid, maxDiversity, negativeAxis, positiveAxis, resolution))
            {
                positiveAxis += resolution;
                negativeAxis -= resolution;
                // Two Y steps per widening, as for the axial spacing.
                totalDistance += 2 * calculationGrid.DistanceInY;
            }

            // The last widening moved onto the position that failed, so it is taken back.
            return Math.Round(Math.Max(0, totalDistance - 2 * calculationGrid.DistanceInY), 1);
        }

        /// <summary>
        /// Calculates the maximum allowed transverse distance between luminaire and the wall,
        /// following DIN EN 1838 requirements.
        /// </summary>
        /// <param name="originIndex">Central index of the illumination path.</param>
        /// <param name="calculationGrid">The illuminance grid.</param>
        /// <param name="resolution">Grid resolution.</param>
        /// <param name="escapeRouteWidth">The escape route width.</param>
        /// <param name="maxDiversity">The maximal diversity as allowed.</param>
        /// <param name="eminCenterLine">The minimum illuminance along the center path.</param>
        /// <param name="eminHalfWidth">The minimum illuminance along the half width of the path.</param>
        /// <returns>Distance from luminaire to wall fulfilling EN 1838 criteria.</returns>
        internal static double CalculateTransverseWall(int originIndex, CalculationGrid calculationGrid, int resolution,
            double escapeRouteWidth, double maxDiversity, double eminCenterLine, double eminHalfWidth)
        {
            var totalDistance = 0.0;
            var positiveAxis = originIndex;
            var negativeAxis = originIndex;
            var offsetThresholdWall = escapeRouteWidth / 2.0;

            // Transverse version of the wall search, moving by whole rows along Y.
            while (CheckThresholdToWall(calculationGrid, positiveAxis, negativeAxis, 1, 0, maxDiversity, eminCenterLine) &&
                   CheckThresholdToWall(calculationGrid, positiveAxis, negativeAxis, 1, offsetThresholdWall, maxDiversity, eminHalfWidth) &&
                   CheckMaxDiversityOnCenterLine(calculationGrid, maxDiversity, negativeAxis, positiveAxis, resolution))
            {
                positiveAxis += resolution;
                negativeAxis -= resolution;
                // One Y step per widening, because the result is a luminaire-to-wall distance.
                totalDistance += calculationGrid.DistanceInY;
            }

            // The last widening moved onto the position that failed, so it is taken back.
            return Math.Round(Math.Max(0, totalDistance - calculationGrid.DistanceInY), 1);
        }

        /// <summary>
        /// Checks illuminance between two luminaires criteria for EN1838, with given threshold and distance from the center.
        /// </summary>
        internal static bool CheckThresholdBetweenLuminaires(CalculationGrid calculationGrid, int indexPositiveAxis, int indexNegativeAxis,
            double resolution, double distanceFromCenter, double maxDiversity, double threshold)
        {
            // Converts metres to a whole-row offset (whole columns when resolution is passed as 1)
            // at 10 points per metre. Half of a 2 m route is
            // 1 m, which is 10 rows or 5010 indices at resolution 501. distanceFromCenter 0 checks
            // the centre line itself.
            var offsetIndex = (int)(resolution * (distanceFromCenter * 10));
            // Adds the two mirrored points, then repeats the check on the other side of the centre
            // line at -offsetIndex.
            var isEminCorrectPositive = calculationGrid.Values[indexPositiveAxis + offsetIndex] + calculationGrid.Values[indexNegativeAxis + offsetIndex] >= threshold;
            if (!isEminCorrectPositive) return false;
            
            var isEminCorrectMinus = calculationGrid.Values[indexPositiveAxis - offsetIndex] + calculationGrid.Values[indexNegativeAxis - offsetIndex] >= threshold;
            return isEminCorrectMinus;
        }

        /// <summary>
        /// Checks illuminance to wall criteria for EN1838, with given threshold and distance from the center.
        /// </summary>
        internal static bool CheckThresholdToWall(CalculationGrid calculationGrid, int indexPositiveAxis, int indexNegativeAxis,
            double resolution, double distanceFromCenter, double maxDiversity, double threshold)
        {
            var offsetIndex = (int)(resolution * (distanceFromCenter * 10));

            // Unlike the luminaire-to-luminaire check, each point must reach the threshold on its
            // own, since no second luminaire adds light towards a wall.
            var isLuxAtCenterCorrect = calculationGrid.Values[indexPositiveAxis + offsetIndex] >= threshold 
                && calculationGrid.Values[indexNegativeAxis + offsetIndex] >= threshold;

            if (!isLuxAtCenterCorrect)
            {
                return false;
            }

            var isLuxAtBorderCorrect = calculationGrid.Values[indexPositiveAxis - offsetIndex] >= threshold
                && calculationGrid.Values[indexNegativeAxis - offsetIndex] >= threshold;
            return isLuxAtBorderCorrect;
        }

        /// <summary>
        /// Verifies the maximum allowed diversity between luminaires along the center line between two indices.
        /// </summary>
        /// <param name="calculationGrid">Grid of illuminance values.</param>
        /// <param name="maxDiversity">The maximal illuminance diversity as permitted.</param>
        /// <param name="positiveIndex">Grid index along the positive axis line.</param>
        /// <param name="negativeIndex">Grid index along the negative axis line.</param>
        /// <param name="step">The iteration step across the grid index range</param>
        /// <returns>True if the diversity is within allowed range.</returns>
        internal static bool CheckMaxDiversityOnCenterLine(CalculationGrid calculationGrid, double maxDiversity, double positiveIndex, double negativeIndex, int step)
        {
            // positiveIndex must be the lower index. Callers pass negativeAxis first, so the loop
            // runs from the low end up to the high end, 1 per step along X and resolution per step
            // along Y.
            var posIndex = (int)positiveIndex;
            var negIndex = (int)negativeIndex;
            var maxLux = double.MinValue;
            var minLux = double.MaxValue;

            for (int i = posIndex; i <= negIndex; i += step)
            {
                if (calculationGrid.Values[i] < minLux)
                    minLux = calculationGrid.Values[i];

                if (calculationGrid.Values[i] > maxLux)
                    maxLux = calculationGrid.Values[i];
            }

            // Tests min/max > 1/maxDiversity, which means max/min must be strictly below
            // maxDiversity. With maxDiversity 40 the minimum must exceed 2.5 % of the maximum. If
            // every value is 0 the ratio is NaN and the test fails.
            var isMaxDiversityCorrect = (minLux / maxLux) > (1 / maxDiversity);
            return isMaxDiversityCorrect;
        }
    }
}
