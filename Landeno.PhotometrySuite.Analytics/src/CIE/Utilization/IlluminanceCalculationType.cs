/*
 * Two-valued choice, New or Maintenance, for illuminance calculations.
 */
namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

internal enum IlluminanceCalculationType
{
    New,
    Maintenance
}
