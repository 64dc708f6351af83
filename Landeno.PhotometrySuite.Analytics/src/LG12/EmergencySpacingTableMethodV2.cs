using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using System;

namespace Landeno.PhotometrySuite.Analytics.LG12
{
    /// <summary>
    /// Provides methods for calculating emergency distances according to the DIN EN 1838 standard,
    /// for evaluating anti-panic and escape route lighting scenarios in environments like corridors and public spaces.
    /// </summary>
    public sealed class EmergencySpacingTableMethodV2 : IEmergencySpacingTableMethodV2
    {
        /// <summary>
        /// Calculates emergency lighting distances in accordance with DIN EN 1838:2019 for escape routes.
        /// </summary>
        /// <param name="photometryData">The photometric data describing the luminaire's light distribution.</param>
        /// <param name="lightPointHeights">Array of suspension heights of the luminaires in meters.</param>
        /// <param name="eminCenterLine">Minimum illuminance on the central axis (in lux).</param>
        /// <param name="eminHalfWidth">Minimum illuminance at half the escape route width (in lux).</param>
        /// <param name="maxDiversity">Maximum allowed ratio between highest and lowest illuminance values.</param>
        /// <param name="escapeRouteWidth">Width of the escape route in meters.</param>
        /// <returns>
        /// An array of <see cref="EmergencyDistances"/> objects containing axial and transverse spacing calculations for each height.
        /// </returns>
        public EmergencyDistances[] CalculateEmergencyDistancesDinEn1838_2019(IPhotometryData photometryData, double[] lightPointHeights, 
            double eminCenterLine, double eminHalfWidth, double maxDiversity, double escapeRouteWidth)
        {
            // One result per entry of lightPointHeights, in the same order, and an empty array
            // gives an empty result. The 2019 check takes separate limits for the centre line and
            // for half the route width.
            return EscapeRouteDistancesDinEn1838_2019.Calculate(photometryData, lightPointHeights, eminCenterLine, eminHalfWidth, maxDiversity, escapeRouteWidth);
        }

        /// <summary>
        /// Calculates anti-panic lighting distances in accordance with DIN EN 1838.
        /// </summary>
        /// <param name="photometryData">The photometric data describing the luminaire's light distribution.</param>
        /// <param name="lightPointHeights">Array of suspension heights of the luminaires in meters.</param>
        /// <param name="eMin">Minimum allowed illuminance (in lux).</param>
        /// <param name="maxDiversity">Maximum allowed ratio between highest and lowest illuminance values.</param>
        /// <returns>An array of <see cref="EmergencyDistances"/> for each height.</returns>
        public EmergencyDistances[] CalculateAntiPanicDistancesDinEn1838(IPhotometryData photometryData, double[] lightPointHeights, 
            double eMin, double maxDiversity)
        {            
            // eMin is passed straight through as the anti-panic limit. No escape route width is
            // involved, so this call makes no half-width check.
            return AntiPanicDistancesDinEn1838_2019.Calculate(photometryData, lightPointHeights, eMin, maxDiversity);
        }

        /// <summary>
        /// Calculates anti-panic lighting distances in accordance with DIN EN 1838 using a parallelized method.
        /// </summary>
        /// <param name="photometryData">The photometric data describing the luminaire's light distribution.</param>
        /// <param name="lightPointHeights">Array of suspension heights of the luminaires in meters.</param>
        /// <param name="eminCoreArea">Minimum allowed illuminance within the core safety zone (in lux).</param>
        /// <param name="maxDiversity">Maximum allowed ratio between highest and lowest illuminance values.</param>
        /// <returns>An array of <see cref="EmergencyDistances"/> for each height.</returns>
        public EmergencyDistances[] CalculateAntiPanicDistancesDinEn1838Parallel(IPhotometryData photometryData, double[] lightPointHeights,
            double eminCoreArea, double maxDiversity)
        {
            // Takes the same arguments as the sequential anti-panic call and routes them to the
            // parallel entry point of the same 2019 anti-panic class.
            return AntiPanicDistancesDinEn1838_2019.CalculateParallel(photometryData, lightPointHeights, eminCoreArea, maxDiversity);
        }        

        /// <summary>
        /// Calculates emergency lighting distances in accordance with the DIN EN 1838:2025 standard.
        /// Evaluates illuminance grids covering the escape route width for the luminaire's light distribution
        /// and for the distribution rotated by 90 degrees.
        /// </summary>
        /// <param name="photometryData">The photometric data describing the luminaire's light distribution.</param>
        /// <param name="lightPointHeights">Array of suspension heights of the luminaires in meters.</param>
        /// <param name="eMin">Minimum allowed illuminance (in lux).</param>
        /// <param name="maxDiversity">Maximum allowed ratio between highest and lowest illuminance values.</param>
        /// <param name="escapeRouteWidth">The assumed width of the escape route in meters.</param>
        /// <returns>An array of <see cref="EmergencyDistances"/> for each height.</returns>
        public EmergencyDistances[] CalculateEmergencyDistancesDinEn1838_2025(IPhotometryData photometryData, double[] lightPointHeights, 
            double eMin, double maxDiversity, double escapeRouteWidth)
        {
            // Unlike the 2019 call, one eMin covers the whole route width, and escapeRouteWidth
            // sets the height of the calculation grid instead of a check offset.
            return EscapeRouteDistancesDinEn1838_2025.Calculate(photometryData, lightPointHeights, eMin, maxDiversity, escapeRouteWidth);
        }
    }
}
