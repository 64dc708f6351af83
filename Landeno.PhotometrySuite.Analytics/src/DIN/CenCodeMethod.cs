/*
 * Builds a space-separated flux code from zonal fluxes: TryGetCode measures three nested cones
 * below and above the horizontal, and two GetCode overloads give each cone as a percentage of its
 * hemisphere's flux, plus the hemisphere's share and, for the downward part, the light output
 * ratio.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Analytics.DIN;

/// <summary>
///     Provides methods to derive the CIE code according to DIN 5044-3.
/// </summary>
public class CenCodeMethod : ICenCodeMethod
{
    /// <summary>
    ///     Tries to identify the CIE Code based on the <see cref="IPhotometryData" />.
    /// </summary>
    /// <param name="data">The photometric data.</param>
    /// <param name="code">The code.</param>
    public bool TryGetCode(IPhotometryData data, out string? code)
    {
        // Stays "-" when false is returned, which happens when the downward flux is under 1% of
        // the sum.
        code = "-";
        var lor = data.Calculations.IntegratedFluxes.Below / data.Calculations.IntegratedFluxes.Sum;
        if (lor < 0.01)
        {
            return false;
        }

        var cl1U = data.Calculations.GetFluxZone(138.6, 180, true);
        var cl2U = data.Calculations.GetFluxZone(120, 180, true);
        var cl3U = data.Calculations.GetFluxZone(104.5, 180, true);
        var cl4U = data.Calculations.IntegratedFluxes.NormalizedAbove;
        var cl4D = data.Calculations.IntegratedFluxes.NormalizedBelow;

        var cl1D = data.Calculations.GetFluxZone(0.0, 75.5, true);
        var cl2D = data.Calculations.GetFluxZone(0.0, 60, true);
        var cl3D = data.Calculations.GetFluxZone(0.0, 41.4, true);
        var ifl = data.Calculations.IntegratedFluxes;
        // The cones are passed narrowest first (41.4°, 60°, 75.5°), so each field is a cumulative
        // share; for example, 300 of 600 downward gives 50.
        var CodeBelow = GetCode(cl3D, cl2D, cl1D, cl4D, ifl.GetDownwardPercentage(), data.LightOutputRatio);

        // The upward block is appended only when there is upward flux, and the string last
        // argument selects the second overload.
        code = cl4U > 0 ? GetCode(cl1U, cl2U, cl3U, cl4U, ifl.GetUpwardPercentage(), CodeBelow) : CodeBelow;
        return true;
    }

    private static string GetCode(double cl1, double cl2, double cl3, double cl4, double dff, double lor)
    {
        return
            $"{cl1 / cl4 * 100:f0} {cl2 / cl4 * 100:f0} {cl3 / cl4 * 100:f0} {dff * 100:f0} {lor * 100:f0}";
    }

    private static string GetCode(double cu1, double cu2, double cu3, double cu4, double duf, string codeBelow)
    {
        return $"{codeBelow} {cu1 / cu4 * 100:f0} {cu2 / cu4 * 100:f0} {cu3 / cu4 * 100:f0} {duf * 100:f0}";
    }
}
