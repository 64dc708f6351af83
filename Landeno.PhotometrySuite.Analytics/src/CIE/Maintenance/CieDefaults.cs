/*
 * Holds fixed defaults: a 1000-hour burning time, and survival and lumen maintenance factors of 1.
 */
namespace Landeno.PhotometrySuite.Analytics.CIE.Maintenance;

internal class CieDefaults
{
    public const int StandardBurningHours = 1000;
    public const double SurvivalFactor = 1;
    public const double LumenMaintenanceFactor = 1;
}
