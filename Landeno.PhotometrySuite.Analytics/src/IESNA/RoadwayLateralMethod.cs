using System;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.IESNA;

/// <summary>
///     Provides methods for determining the longitudinal and transverse classifications of a roadway luminaire according to
///     IESNA.
/// </summary>
public class RoadwayLateralMethod : IRoadwayLateralMethod
{
    /// <summary>
    ///     Gets the longitudinal classification (LRL) from a luminaire's photometric data.
    /// </summary>
    /// <param name="data">The photometric data of the luminaire.</param>
    /// <param name="longitudinal">The estimated longitudinal class according to IESNA.</param>
    /// <returns>True if the longitudinal class could be estimated, otherwise false.</returns>
    public bool GetLrlClassification(IPhotometryData? data, out Longitudinal longitudinal)
    {
        // The out value is set before any return so callers always get Undefined on failure.
        longitudinal = Longitudinal.Undefined;
        if (data is null)
        {
            return false;
        }

        // Only the first LEO is evaluated. The cast below throws if the distribution does not also
        // implement the calculator interface.
        var ld = data.ReadModel.Leos[0].Photometry.LightDistribution;
        var calculator = (ILightDistributionCalculator) ld;
        // Order matters: rotational symmetry is reported as Type V before the flux-balance test for
        // VS and before any reach is computed.
        if (CheckForTypeV(ld))
        {
            longitudinal = Longitudinal.V;
            return true;
        }

        if (CheckForTypeVS(calculator))
        {
            longitudinal = Longitudinal.VS;
            return true;
        }

        // Starts at negative infinity so the first plane always sets the maximum.
        var tanMax = double.NegativeInfinity;
        var cPlanes = ld.CAngles.Where(p => p >= 0 && p < 180).ToList();
        foreach (var cP in cPlanes)
        {
            calculator.TryGetBeamAngleForCPlane(cP, out var start);
            var end = start / 2;
            // Longitudinal reach per mounting height, cos(C) times tan of half the beam angle.
            // Example: C = 0 and a 120° beam give tan 60° ≈ 1.73, which is Medium.
            var tangens = (Math.Cos(cP.ToRadian()) * Math.Tan(end.ToRadian()));
            if (tangens > tanMax)
            {
                tanMax = tangens;
            }
        }

        if (tanMax > -1 && tanMax <= 1)
        {
            longitudinal = Longitudinal.Short;
        }

        if (tanMax > 1 && tanMax <= 1.75)
        {
            longitudinal = Longitudinal.Medium;
        }

        if (tanMax > 1.75 && tanMax <= 2.25)
        {
            longitudinal = Longitudinal.Long;
        }

        if (tanMax > 2.75)
        {
            longitudinal = Longitudinal.VeryLong;
        }

        return true;
    }

    /// <summary>
    ///     Gets the transverse classification (TRL) from a luminaire's photometric data.
    /// </summary>
    /// <param name="data">The photometric data of the luminaire.</param>
    /// <param name="transverse">The estimated transverse class according to IESNA.</param>
    /// <returns>True if the transverse class could be estimated, otherwise false.</returns>
    public bool GetTrlClassification(IPhotometryData? data, out Transverse transverse)
    {
        transverse = Transverse.Undefined;
        if (data is null)
        {
            return false;
        }

        var lcGroup = data.ReadModel.Leos[0].Photometry.LightDistribution;
        var direction = ((ILightDistributionCalculator) lcGroup).GetCgOfMaxIntensity();
        // Transverse reach per mounting height of the peak-intensity direction, sin(C) times
        // tan(G). Example: C = 90, G = 60 gives ≈ 1.73, which is Type II.
        var tangens = (Math.Sin(direction.C.ToRadian()) * Math.Tan(direction.G.ToRadian()));
        // Each band has an inclusive upper bound, so a value exactly on a limit falls in the lower
        // class.
        if (tangens >= 0 && tangens <= 1)
        {
            transverse = Transverse.I;
        }

        if (tangens > 1 && tangens <= 2.25)
        {
            transverse = Transverse.II;
        }

        if (tangens > 2.25 && tangens <= 3.75)
        {
            transverse = Transverse.III;
        }

        if (tangens > 3.75 && tangens <= 6.0)
        {
            transverse = Transverse.IV;
        }

        if (tangens > 6)
        {
            transverse = Transverse.V;
        }

        return transverse != Transverse.Undefined;
    }

    /// <summary>
    /// Only the symmetry flag of the distribution is checked, not its intensities.
    /// </summary>
    private bool CheckForTypeV(ILightDistribution ld)
    {
        if (ld is null)
        {
            throw new ArgumentNullException(nameof(ld));
        }

        return ld.LdtSymmetry == Core.Enums.LdtSymmetry.Rotationally;
    }

    /// <summary>
    /// Splits the full G range into eight 45° C sectors. It is VS only if every sector lies within
    /// ±10 % of their mean. Example: a mean of 100 accepts 90 to 110.
    /// </summary>
    private bool CheckForTypeVS(ILightDistributionCalculator calculator)
    {
        if (calculator is null)
        {
            throw new ArgumentNullException(nameof(calculator));
        }

        var fluxZones = new double[8];
        fluxZones[0] = calculator.GetFluxZone(Std.G0Degree, Std.G180Degree, 0, 45, false);
        fluxZones[1] = calculator.GetFluxZone(Std.G0Degree, Std.G180Degree, 45, 90, false);
        fluxZones[2] = calculator.GetFluxZone(Std.G0Degree, Std.G180Degree, 90, 135, false);
        fluxZones[3] = calculator.GetFluxZone(Std.G0Degree, Std.G180Degree, 135, 180, false);
        fluxZones[4] = calculator.GetFluxZone(Std.G0Degree, Std.G180Degree, 180, 225, false);
        fluxZones[5] = calculator.GetFluxZone(Std.G0Degree, Std.G180Degree, 225, 270, false);
        fluxZones[6] = calculator.GetFluxZone(Std.G0Degree, Std.G180Degree, 270, 315, false);
        fluxZones[7] = calculator.GetFluxZone(Std.G0Degree, Std.G180Degree, 315, 360, false);
        // If all sectors are zero, the mean and both limits are zero, no sector is outside them,
        // and the result is VS.
        double mean = fluxZones.Sum() / fluxZones.Length;
        double limitBelow = mean * 0.9;
        double limitAbove = mean * 1.1;
        return !fluxZones.Any(flux => flux < limitBelow || flux > limitAbove);
    }
}
