/*
 * Computes CIE utilization factors for the ceiling, walls and workplane from a luminaire's
 * FluxCode, the room index, the suspension ratio and the three reflectances. CalculateDirectRatios
 * interpolates the coefficient table GmTable over room indices and weights the result with the
 * flux-code values. CalculateUtilizationFactors then uses that value as one input to a
 * three-equation linear system and solves it.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

internal class UtilizationFactor
{
    /// <summary>
    /// Last valid index of RiTable, not its length: the table holds 12 room-index breakpoints.
    /// </summary>
    private const int RiValuesCount = 11;


    private static readonly double[] RiTable = { 0.6, 0.8, 1, 1.25, 1.5, 2, 2.5, 3, 4, 5, 10, 20 };
    /// <summary>
    /// Four coefficient rows, one column per RiTable entry; rows are combined with Fc1, Fc2, Fc3
    /// and a constant weight of 1.
    /// </summary>
    private static readonly int[,] GmTable =
    {
        { 943, 752, 636, 510, 429, 338, 301, 282, 256, 245, 222, 186 },
        { -318, -33, 120, 238, 274, 263, 190, 118, -5, -95, -279, -311 },
        { 145, 82, 89, 131, 202, 343, 469, 562, 682, 745, 780, 651 },
        { -27, -16, -15, -16, -18, -14, -2, 16, 61, 108, 297, 499 }
    };
    private readonly FluxCode _fluxes;

    public UtilizationFactor(FluxCode fluxes)
    {
        _fluxes = fluxes;
    }

    /// <summary>
    ///     Calculates the utilization factor
    /// </summary>
    /// <param name="suspensionRatio">The suspension ratio of the luminaires</param>
    /// <param name="roomIndex">The Ri, index of the room</param>
    /// <param name="rhoCeiling">The CIE Ceiling value (0-1)</param>
    /// <param name="rhoWall">The CIE Wall value (0-1)</param>
    /// <param name="rhoWorkplane">The CIE Workplane value (0-1)</param>
    /// <param name="uFCeiling">
    ///     The output utilization factor for the ceiling
    /// </param>
    /// <param name="uFWall">
    ///     The output utilization factor for the walls
    /// </param>
    /// <param name="uFWorkplane">
    ///     The output utilization factor for the workplane
    /// </param>
    public void CalculateUtilizationFactors(double suspensionRatio, double roomIndex, double rhoCeiling, double rhoWall,
        double rhoWorkplane, out double uFCeiling,
        out double uFWall, out double uFWorkplane)
    {
        var ri = roomIndex;
        // tetta and r0 are scaled room indices fed into the same exponential form as x1. A zero
        // suspension ratio would divide by zero, so r0 falls back to 999 and x3 to 1.
        var tetta = (1 - suspensionRatio) * ri;
        var r0 = suspensionRatio.IsZero() ? 999 : (1 - suspensionRatio) * ri / suspensionRatio;

        var x1 = 0.026 + 0.503 * Math.Exp(-1.35 / ri) + 0.47 * Math.Exp(-0.595 / ri);
        var x2 = 0.026 + 0.503 * Math.Exp(-1.35 / tetta) + 0.47 * Math.Exp(-0.595 / tetta);
        var x3 = suspensionRatio.IsZero() ? 1 : 0.026 + 0.503 * Math.Exp(-1.35 / r0) + 0.47 * Math.Exp(-0.595 / r0);

        var r = CalculateDirectRatios(ri);

        // A negative direct ratio ends the calculation with all three factors set to zero.
        if (r < 0)
        {
            uFCeiling = 0;
            uFWall = 0;
            uFWorkplane = 0;

            return;
        }

        var kr = 1 - rhoCeiling + (2 - 2 * rhoWall) / r0;
        var km = (1 - rhoWall) * 2 / ri;
        var kn = 1 - rhoWorkplane;

        var ka = -((rhoWall - rhoCeiling) * x2 - rhoWall * x1);
        var kb = (x1 - 1) * rhoWall;
        var kc = (rhoWall - rhoCeiling) * x3 - rhoWall;
        var kd = km - kb;

        var ke = 1 - (1 - x1) * rhoWorkplane;
        var kf = _fluxes.Fc4 * _fluxes.Fc;

        // Cramer's rule: det is the system determinant, and each numerator replaces one column
        // with the right-hand side built from Fc, kf and r.
        var det = kr * (kd - kb * ke) - km * (kc + ka * ke) + kn * (kc * kb + ka * kd);
        var sCeiling = _fluxes.Fc * (kd - kb * ke) - km * (kf - r * ke) + kn * (kf * kb - r * kd);
        var sWall = kr * (kf - r * ke) - _fluxes.Fc * (kc + ka * ke) + kn * (kc * r + ka * kf);
        var sWorkplane = kr * (kd * r - kb * kf) - km * (kc * r + ka * kf) + _fluxes.Fc * (kc * kb + ka * kd);

        // Each factor is floored at 0.000001, so later divisions by these outputs never meet zero
        // or a negative value.
        uFCeiling = Math.Max(sCeiling / det, 0.000001);
        uFWall = Math.Max(sWall / det, 0.000001);
        uFWorkplane = Math.Max(sWorkplane / det, 0.000001);
    }

    /// <summary>
    /// The parameter is the room index. At or below 0.6 the first column is used, and at or above
    /// 20 the last. Otherwise the code interpolates linearly: for 1.1, j stops at 2 (1 ≤ 1.1 &lt;
    /// 1.25), ip = 0.1 / 0.25 = 0.4, and gm0 = 636 + 0.4 × (510 − 636) = 585.6.
    /// </summary>
    internal double CalculateDirectRatios(double kr)
    {
        double gm0, gm1, gm2, gm3;
        if (kr <= RiTable[0])
        {
            gm0 = GmTable[0,0];
            gm1 = GmTable[1,0];
            gm2 = GmTable[2,0];
            gm3 = GmTable[3,0];
        }
        else if (kr >= RiTable[RiValuesCount])
        {
            gm0 = GmTable[0,RiValuesCount];
            gm1 = GmTable[1,RiValuesCount];
            gm2 = GmTable[2,RiValuesCount];
            gm3 = GmTable[3,RiValuesCount];
        }
        else
        {
            var j = 0;
            while (kr >= RiTable[j + 1])
            {
                j++;
            }

            var ip = (kr - RiTable[j]) / (RiTable[j + 1] - RiTable[j]);
            gm0 = GmTable[0,j] + ip * (GmTable[0,j + 1] - GmTable[0,j]);
            gm1 = GmTable[1,j] + ip * (GmTable[1,j + 1] - GmTable[1,j]);
            gm2 = GmTable[2,j] + ip * (GmTable[2,j + 1] - GmTable[2,j]);
            gm3 = GmTable[3,j] + ip * (GmTable[3,j + 1] - GmTable[3,j]);
        }

        var ratioTotal = _fluxes.Fc4 * _fluxes.Fc *
                         (_fluxes.Fc1 * gm0 +
                          _fluxes.Fc2 * gm1 +
                          _fluxes.Fc3 * gm2 +
                          gm3) /
                         Std.ReferenceFlux;

        // Below the first breakpoint the ratio also shrinks in proportion to the index: 0.3 yields
        // half the value computed at 0.6. Exactly 0.6 is not scaled.
        if (kr < RiTable[0])
        {
            ratioTotal *= kr / RiTable[0];
        }

        return ratioTotal;
    }
}
