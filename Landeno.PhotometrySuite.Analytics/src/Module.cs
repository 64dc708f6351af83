/*
 * Static factory that returns the UGR, emergency spacing table and CIE calculators as interfaces,
 * so callers depend only on those interfaces. Each call creates a new instance.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.CIE;
using Landeno.PhotometrySuite.Analytics.CIE.GlareRating;
using Landeno.PhotometrySuite.Analytics.LG12;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Analytics;

/// <summary>
/// The older entry to the analytics: creates the calculators behind their interfaces.
/// </summary>
public static class Module
{
    /// <summary>
    /// This overload passes no reflection table; the next one adds a two-dimensional table. Both
    /// default height to 2.0.
    /// </summary>
    public static IUgrMethod CreateUgrCalculator(IPhotometryData data, UgrShr shr, double flux, double height = 2.0) =>
        new UgrCalculation(data, shr, flux, height);

    public static IUgrMethod CreateUgrCalculator(IPhotometryData data, UgrShr shr, double flux, double[,] reflections, double height = 2.0) =>
        new UgrCalculation(data, shr, flux, reflections, height);

    public static IEmergencySpacingTableMethodV2 CreateEmergencySpacingTableMethodV2() => new EmergencySpacingTableMethodV2();

    public static ICieMethod CreateCieCalculator() => new CieMethod();
}
