/*
 * Immutable result of an arrangement calculation, holding the arrangement, the new and maintained
 * illuminance from an IlluminanceResultPair and an optional sensor field. The sensor field is left
 * null for illuminance-only results.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Analytics.Public.Sensors;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Contains info for utilization result of a arrangement calculator.
/// </summary>
public class UtilizationGridResult : IUtilizationGridResult
{
    public UtilizationGridResult(IFieldArrangement arrangement, IlluminanceResultPair results, ISensorFieldArrangement? sensorFieldArrangement = null)
    {
        Arrangement = arrangement;
        IlluminanceNewValue = results.NewValue;
        IlluminanceMaintenanceValue = results.MaintenanceValue;
        SensorFieldArrangement = sensorFieldArrangement;
    }
    
    public IFieldArrangement Arrangement { get; }

    public ISensorFieldArrangement? SensorFieldArrangement { get; }

    /// <summary>
    /// Gets the illuminance new value.
    /// </summary>
    public double IlluminanceNewValue { get; }

    /// <summary>
    /// Gets the illuminance maintenance value.
    /// </summary>
    public double IlluminanceMaintenanceValue { get; }

    public override string ToString()
    {
        var arr = Arrangement;
        // Spacing is the arrangement extent divided by the luminaire count, so 6 m with 3
        // luminaires prints 2.00; a count of zero is not guarded.
        var w = arr.ArrangementWidth / arr.LuminaireCountInWidth;
        var l = arr.ArrangementLength / arr.LuminaireCountInLength;
        return $"#{arr.LuminaireCount} ({arr.LuminaireCountInLength}x{arr.LuminaireCountInWidth}) > {IlluminanceMaintenanceValue:F0} lx > Distance: [{l:F2} {w:F2}]";
    }
}
