/*
 * Immutable result of a utilization calculation, made of the arrangement, the new and maintained
 * illuminance taken from an IlluminanceResultPair, and an optional sensor field that defaults to
 * null.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

public class UtilizationGridResult : IUtilizationGridResult
{
    public UtilizationGridResult(
        IFieldArrangement arrangement,
        IlluminanceResultPair results,
        ISensorFieldArrangement? sensorFieldArrangement = default)
    {
        Arrangement = arrangement;
        IlluminanceNewValue = results.NewValue;
        IlluminanceMaintenanceValue = results.MaintenanceValue;
        SensorFieldArrangement = sensorFieldArrangement;
    }

    public IFieldArrangement Arrangement { get; }

    public ISensorFieldArrangement? SensorFieldArrangement { get; }

    public double IlluminanceNewValue { get; }

    public double IlluminanceMaintenanceValue { get; }

    /// <summary>
    /// Prints luminaire count, grid size, maintained illuminance rounded to whole lux, and spacing
    /// as arrangement size per luminaire count; for example, length 6 with 3 luminaires in length
    /// prints 2.00.
    /// </summary>
    public override string ToString() =>
        $"#{Arrangement.LuminaireCount} ({Arrangement.LuminaireCountInLength}x{Arrangement.LuminaireCountInWidth})" +
        $" > {IlluminanceMaintenanceValue:F0} lx" +
        $" > Distance: [{Arrangement.ArrangementLength / Arrangement.LuminaireCountInLength:F2}" +
        $" {Arrangement.ArrangementWidth / Arrangement.LuminaireCountInWidth:F2}]";
}
