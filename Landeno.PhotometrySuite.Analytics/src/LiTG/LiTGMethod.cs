using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.CIE;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.LiTG;

/// <summary>
/// Zonal fluxes and direct fluxes of a light distribution after LiTG (used by DIN 5040 and the
/// CIBSE BZ classes).
/// </summary>
public class LiTGMethod
{
    /// <summary>
    /// Room indices of the direct flux tables; index 3 is k = 1.25, which DIN 5040 classifies by.
    /// </summary>
    public static readonly double[] RoomIndices = [0.6, 0.8, 1, 1.25, 1.5, 2, 2.5, 3, 4, 5];

    private const double ZoneWidth = 5;

    /// <summary>
    /// Fluxes (lm/klm of the lamp flux) of the 5° zones from 0° (nadir) to 180°: entry i holds
    /// the zone from 5·i to 5·(i+1) degrees.
    /// </summary>
    public double[] GetZonalFluxes(IPhotometryData data)
    {
        var calculator = data.Calculations;
        var zones = new double[(int)(Std.G180Degree / ZoneWidth)];
        for (var i = 0; i < zones.Length; i++)
        {
            zones[i] = calculator.GetFluxZone(i * ZoneWidth, (i + 1) * ZoneWidth, true);
        }

        return zones;
    }

    /// <summary>
    /// The flux that falls directly on the work plane (downward light) and on the ceiling (upward
    /// light) of rooms with the indices <see cref="RoomIndices"/>, in the unit of the
    /// distribution's fluxes (lm for absolute, lm/klm for relative photometry). The direct ratio
    /// of each half comes from its cumulative fluxes up to 41.4°, 60° and 75.5° (CIE 52).
    /// </summary>
    public DirectLuminousFluxes GetDirectLuminousFluxes(IPhotometryData data)
    {
        var calculator = data.Calculations;
        var workplane = GetDirectFluxes(calculator, false);
        var ceiling = GetDirectFluxes(calculator, true);
        return new DirectLuminousFluxes(workplane, ceiling);
    }

    private static double[] GetDirectFluxes(ILightDistributionCalculator calculator, bool upward)
    {
        double Cumulated(double angle) => upward
            ? calculator.GetFluxZone(Std.G180Degree - angle, Std.G180Degree, false)
            : calculator.GetFluxZone(Std.G0Degree, angle, false);

        var half = Cumulated(90);
        var values = new double[RoomIndices.Length];
        if (half.IsZero())
        {
            return values;
        }

        var fluxCode = new FluxCode
        {
            Fc = 1,
            Fc4 = 1,
            Fc1 = Cumulated(CieMethod.SolidAngles[1]) / half,
            Fc2 = Cumulated(CieMethod.SolidAngles[2]) / half,
            Fc3 = Cumulated(CieMethod.SolidAngles[3]) / half,
        };
        var factor = new UtilizationFactor(fluxCode);
        for (var i = 0; i < values.Length; i++)
        {
            values[i] = half * factor.CalculateDirectRatios(RoomIndices[i]);
        }

        return values;
    }
}
