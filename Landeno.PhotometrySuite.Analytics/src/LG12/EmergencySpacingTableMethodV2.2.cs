using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Analytics.LG12;

/// <summary>
/// Public entry point over the internal calculators. Every method returns one EmergencyDistances
/// per entry of lightPointHeights, in the same order, and an empty array gives an empty result.
/// Heights are evaluated independently, so run time grows linearly with their count.
/// </summary>
public sealed class EmergencySpacingTableMethodV2 : IEmergencySpacingTableMethodV2 {
    /// <summary>
    /// Calculates the emergency distances for the given photometric data at different light point heights according to <see href="https://www.beuth.de/de/norm/din-en-1838/302021738">DIN EN 1838:2019</see>.
    /// </summary>
    /// <param name="photometryData">The photometric data used for the lighting calculations. This includes information such as luminaire positions and intensity distribution.</param>
    /// <param name="lightPointHeights">An array of heights in meters at which the light points (luminaires) are mounted.</param>
    /// <param name="eminCenterLine">The minimum illuminance in lux required on the center line of the pathway.</param>
    /// <param name="eminHalfWidth">The minimum illuminance in lux required at the edges of the pathway (half width).</param>
    /// <param name="maxDiversity">The maximum allowed illuminance diversity along the pathway.</param>
    /// <param name="escapeRouteWidth">The width of the escape route in meters.</param>
    /// <returns>
    /// An array of <see cref="EmergencyDistances"/> objects containing the calculated distances for each provided light point height.
    /// Each result contains distances for:
    /// <list type="bullet">
    /// <item>
    ///     <description><b>A</b> – Luminaire to luminaire distance in the same luminaire row</description>
    /// </item>
    /// <item>
    ///     <description><b>B</b> – Luminaire row to wall distance</description>
    /// </item>
    /// <item>
    ///     <description><b>C</b> – Luminaire to wall distance in the same row</description>
    /// </item>
    /// <item>
    ///     <description><b>D</b> – Luminaire row to luminaire row distance</description>
    /// </item>
    /// </list>
    /// </returns>
    /// <remarks>
    /// Notes:
    /// - If the escape route width is too small for the given parameters, the luminaires may not be able to fit side by side within the corridor.
    /// </remarks>
    public EmergencyDistances[] CalculateEmergencyDistancesDinEn1838_2019(IPhotometryData photometryData, double[] lightPointHeights, double eminCenterLine, double eminHalfWidth, double maxDiversity, double escapeRouteWidth) {
        // The 2019 escape-route check tests the centre line against eminCenterLine and the lines
        // at ±escapeRouteWidth/2 against eminHalfWidth. It uses a fixed 50 m × 50 m floor grid of
        // 501 × 501 points, so half the route width has to stay inside that grid.
        return EscapeRouteDistancesDinEn1838_2019.Calculate(photometryData, lightPointHeights, eminCenterLine, eminHalfWidth, maxDiversity, escapeRouteWidth);
    }

    /// <summary>
    /// Calculates the emergency luminaire distances according to <see href="https://www.beuth.de/de/norm/din-en-1838/302021738">DIN EN 1838:2019</see>
    /// for anti-panic lighting systems.
    /// </summary>
    /// <param name="photometryData">The photometric data used for the lighting calculations.</param>
    /// <param name="lightPointHeights">An array of light point heights (mounting heights) in meters.</param>
    /// <param name="eMin">The minimum required illuminance (E_min) in lux for the evaluated area.</param>
    /// <param name="maxDiversity">The maximum allowed illuminance uniformity ratio.</param>
    /// <returns>
    /// An array of <see cref="EmergencyDistances"/> objects, one for each provided light point height.
    /// </returns>
    /// <remarks>
    /// This method calculates the maximum spacing between emergency luminaires required to meet the
    /// illuminance and uniformity criteria defined in <see href="https://www.beuth.de/de/norm/din-en-1838/302021738">DIN EN 1838:2019</see> for anti-panic lighting.
    /// Unlike the escape route method, this calculation is based solely on the specified minimum illuminance
    /// and uniformity values, without considering escape route width constraints.
    /// </remarks>
    public EmergencyDistances[] CalculateAntiPanicDistancesDinEn1838(IPhotometryData photometryData, double[] lightPointHeights, double eMin, double maxDiversity) {
        // Runs the 2019 anti-panic calculator one height after another. No route width is
        // involved, so only eMin and maxDiversity bound the area that is searched.
        return AntiPanicDistancesDinEn1838_2019.Calculate(photometryData, lightPointHeights, eMin, maxDiversity);
    }

    /// <summary>
    /// Calculates anti-panic emergency luminaire distances according to <see href="https://www.beuth.de/de/norm/din-en-1838/302021738">DIN EN 1838:2019</see>
    /// using a parallelized execution strategy.
    /// </summary>
    /// <param name="photometryData">The photometric data used for the lighting calculations.</param>
    /// <param name="lightPointHeights">An array of light point heights (mounting heights) in meters.</param>
    /// <param name="eminCoreArea">The minimum illuminance (E<sub>min</sub>) in lux for the anti-panic core area.</param>
    /// <param name="maxDiversity">The maximum allowed illuminance uniformity ratio.</param>
    /// <returns>
    /// An array of <see cref="EmergencyDistances"/> objects representing the calculated anti-panic luminaire spacing
    /// for each provided light point height.
    /// </returns>
    /// <remarks>
    /// Increases performance of the anti-panic calculation by executing independent computations in parallel.
    /// The results are equivalent to <see cref="CalculateAntiPanicDistancesDinEn1838"/>, but may be computed significantly faster for large datasets.
    /// </remarks>
    public EmergencyDistances[] CalculateAntiPanicDistancesDinEn1838Parallel(IPhotometryData photometryData, double[] lightPointHeights, double eminCoreArea, double maxDiversity) {
        // Same calculation as CalculateAntiPanicDistancesDinEn1838, with the core-area minimum
        // passed where eMin goes. Only the way the work is executed differs.
        return AntiPanicDistancesDinEn1838_2019.CalculateParallel(photometryData, lightPointHeights, eminCoreArea, maxDiversity);
    }

    /// <summary>
    /// Calculates the emergency distances for the given photometric data at different light point heights according to <see href="https://www.beuth.de/de/norm-entwurf/din-docs-1075354/386239346">DIN EN 1838:2025</see>.
    /// </summary>
    /// <param name="photometryData">The photometric data used for the lighting calculations. This includes information such as luminaire positions and intensity distribution.</param>
    /// <param name="lightPointHeights">An array of heights in meters at which the light points (luminaires) are mounted.</param>
    /// <param name="eMin">The minimum illuminance in lux required along the escape route.</param>
    /// <param name="maxDiversity">The maximum allowed illuminance diversity along the pathway.</param>
    /// <param name="escapeRouteWidth">The width of the escape route in meters.</param>
    /// <returns>
    /// An array of <see cref="EmergencyDistances"/> objects containing the calculated distances for each provided light point height.
    /// Each result contains distances for:
    /// <list type="bullet">
    /// <item>
    ///     <description><b>A</b> – Luminaire to luminaire distance in the same luminaire row</description>
    /// </item>
    /// <item>
    ///     <description><b>B</b> – Luminaire row to wall distance</description>
    /// </item>
    /// <item>
    ///     <description><b>C</b> – Luminaire to wall distance in the same row</description>
    /// </item>
    /// <item>
    ///     <description><b>D</b> – Luminaire row to luminaire row distance</description>
    /// </item>
    /// </list>
    /// </returns>
    /// <remarks>
    /// Notes:
    /// - If the escape route width is too small for the given parameters, the luminaires may not be able to fit side by side within the corridor.
    /// </remarks>
    public EmergencyDistances[] CalculateEmergencyDistancesDinEn1838_2025(IPhotometryData photometryData, double[] lightPointHeights, double eMin, double maxDiversity, double escapeRouteWidth) {
        // The 2025 method takes a single eMin and no half-width value. Each height is evaluated
        // twice: once as given, and once with the distribution rotated by -90° about Z to cover
        // the other axis. For C0-C180 mirror-symmetric data, the smaller result of the two runs is
        // used for both axes.
        return EscapeRouteDistancesDinEn1838_2025.Calculate(photometryData, lightPointHeights, eMin, maxDiversity, escapeRouteWidth);
    }
}
