/*
 * Computes, for each mounting height, the four DIN EN 1838:2025 spacings of a luminaire over an
 * escape route. For one height it builds a 50 m long illuminance grid as wide as the route. It
 * builds this grid twice: once for the given distribution, and once for a second photometry
 * instance built from it and rotated by −90° about Z. This lets the same search along X cover both
 * luminaire axes. Each grid comes with min and max sparse tables, which SharedMethods uses to find
 * the widest rectangle meeting eMin and diversity. That width becomes a wall spacing or feeds a
 * luminaire-to-luminaire overlap search.
 */
using System;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Analytics.LG12
{
    /// <summary>
    /// Provides methods for computing emergency illumination distance values according to DIN EN 1838:2025 standard.
    /// The class generates conceptual illuminance grids using the actual luminaire photometric data and calculates minimum and maximum spacing.
    /// </summary>
    internal static class EscapeRouteDistancesDinEn1838_2025
    {
        internal static EmergencyDistances[] Calculate(IPhotometryData photometryData, double[] lightPointHeights,
            double eMin, double maxDiversity, double escapeRouteWidth)
        {
            // One result per height, in input order; an empty heights array gives an empty result.
            var result = new EmergencyDistances[lightPointHeights.Length];
            for (int i = 0; i < lightPointHeights.Length; i++)
            {
                result[i] = Calculate(photometryData, lightPointHeights[i], eMin, maxDiversity, escapeRouteWidth);
            }
            return result;
        }

        internal static EmergencyDistances Calculate(IPhotometryData photometryData, double lightPointHeight,
            double eMin, double maxDiversity, double escapeRouteWidth)
        {
            var gridLength = 50;
            var gridWidth = escapeRouteWidth;
            const int resolution = 501;
            // Rows across the width at ten per metre, truncated, plus one: a 2.0 m route gives 21
            // rows, a 1.25 m route gives 13.
            int resolutionWidth = ((int)(gridWidth * 10.0)) + 1;

            // The luminaire sits above the grid centre; gridLength is an int, so 50 / 2 is integer
            // division, which is exact here at 25.
            var position = new Vector3D
            {
                X = gridLength / 2,
                Y = gridWidth / 2,
                Z = lightPointHeight
            };

            var c0Direction = new Vector3D(-90, 1, 0);
            var g0Direction = new Vector3D(0, 0, -1);

            // The tuple elements are, in order, the grid, the min table and the max table,
            // whatever their names suggest.
            var (xMaxTuple, xMinTuple, xPhotometryValues) = SharedMethods.CalculateGrid(photometryData,
                  position, c0Direction, g0Direction, gridLength, gridWidth, resolution, resolutionWidth);
            
            //Calculate the Y value of emergency distances
            var rotatedPhotometryData = new PhotometryData(photometryData);
            // The −90° turn lets the unchanged X-direction search measure the luminaire's other
            // axis.
            rotatedPhotometryData.ChangeLightDistribution.RotateZAxisBy(-90);            
            var (yMaxTuple, yMinTuple, yPhotometryValues) = SharedMethods.CalculateGrid(rotatedPhotometryData,
                          position, c0Direction, g0Direction, gridLength, gridWidth, resolution, resolutionWidth);
          
            // Passing the route width fixes the rectangle height at the route width divided by the
            // grid spacing, rounded, so only stretches covering that many rows count.
            var xEmergencyDistance = SharedMethods.CalculateLuminaireBorder(xMaxTuple, xMinTuple, xPhotometryValues, resolution, eMin, maxDiversity, escapeRouteWidth);
            var yEmergencyDistance = SharedMethods.CalculateLuminaireBorder(yMaxTuple, yMinTuple, yPhotometryValues, resolution, eMin, maxDiversity, escapeRouteWidth);
            // The rectangle is searched with half eMin and double diversity, and
            // CalculateLuminaireLuminaire doubles eMin back for its overlap check: eMin 1 lux
            // searches at 0.5 lux, then tests summed neighbours against 1 lux.
            var xyEmergencyDistance = SharedMethods.CalculateLuminaireLuminaire(xMaxTuple, xMinTuple, xPhotometryValues, resolution, eMin / 2, maxDiversity * 2, escapeRouteWidth);
            var yxEmergencyDistance = SharedMethods.CalculateLuminaireLuminaire(yMaxTuple, yMinTuple, yPhotometryValues, resolution, eMin / 2, maxDiversity * 2, escapeRouteWidth);            

            // With C0 symmetry each kind of spacing takes the smaller of the two axes, so both
            // directions report the same values.
            if (photometryData.Symmetry == LdtSymmetry.C0_Symmetry )
            {
                var minimumEmergencyDistance = Math.Min(xEmergencyDistance, yEmergencyDistance);
                var minimumLuminaireLuminaireEmergencyDistance = Math.Min(xyEmergencyDistance, yxEmergencyDistance);
                return new EmergencyDistances(lightPointHeight, minimumLuminaireLuminaireEmergencyDistance, minimumEmergencyDistance, minimumEmergencyDistance, minimumLuminaireLuminaireEmergencyDistance);
            }
            // The constructor order is height, axial-axial, axial-wall, transverse-wall,
            // transverse-transverse, so the rotated grid supplies both transverse values.
            return new EmergencyDistances(lightPointHeight, xyEmergencyDistance, xEmergencyDistance, yEmergencyDistance, yxEmergencyDistance);
        }
    }
}
