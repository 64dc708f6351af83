/*
 * Holds one luminaire prepared for the utilization calculation: height, maintenance factor, total
 * flux, and CIE flux values in two versions, for new and for maintained conditions. The photometry
 * constructor derives both versions from the light distribution at construction time. The
 * flux-code constructor derives them from the flux code with factors 1 and the maintenance factor.
 */
using System.Diagnostics;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

[DebuggerDisplay("PHI {TotalLuminousFlux}[lm], S {Height}[m], MF {MaintenanceFactor}")]
internal class UtilizationLeo
{
    public UtilizationLeo(double maintenance, double totalFlux, double height, ILightDistribution ld)
    {

        Height = height;
        LightDistribution = ld;
        MaintenanceFactor = maintenance;
        
        TotalLuminousFlux = totalFlux;
        CalculateStandardFluxes();
    }

    public UtilizationLeo(double maintenance, double height, FluxCodeLeo fcLeo)
    {
        Height = height;
        LightDistribution = null;
        MaintenanceFactor = maintenance;

        TotalLuminousFlux = fcLeo.Flux;
        FluxCodeLeo = fcLeo;
        // Passing 1 as the factor gives the new-condition fluxes; the next line uses the
        // maintenance factor for maintained values.
        FluxesNew = CieFluxes.GetFromFluxCode(fcLeo.FluxCode, TotalLuminousFlux, 1);
        FluxesMultipliedWithMf = CieFluxes.GetFromFluxCode(fcLeo.FluxCode, TotalLuminousFlux, maintenance);
    }

    public double Height { get; set; }

    public double MaintenanceFactor { get; }

    public double TotalLuminousFlux { get; }

    public CieFluxes FluxesNew { get; private set; }

    public CieFluxes FluxesMultipliedWithMf { get; private set; }

    public FluxCodeLeo? FluxCodeLeo { get; }

    public ILightDistribution? LightDistribution { get; }

    /// <summary>
    /// Raw CIE fluxes from the refined distribution are rescaled by TotalLuminousFlux /
    /// Std.ReferenceFlux, with the maintenance factor included for the maintained set. If the flux
    /// is twice Std.ReferenceFlux and MF is 0.8, x is 1.6 for maintained values and 2 for new.
    /// </summary>
    private void CalculateStandardFluxes()
    {
        // This runs only from the photometry constructor, so a null distribution passed there
        // throws at construction time.
        if (LightDistribution == null)
        {
            throw new ArgumentNullException(nameof(LightDistribution));
        }

        var refinedLd = Landeno.PhotometrySuite.Core.Module.CreateLightDistribution(LightDistribution!);
        var rawCieFluxes = Module.CreateCieCalculator().GetCieFluxes(refinedLd, true);
        var x = TotalLuminousFlux * MaintenanceFactor / Std.ReferenceFlux;

        FluxesMultipliedWithMf = new CieFluxes
        {
            Fc = rawCieFluxes.Fc * x,
            Fc1 = rawCieFluxes.Fc1 * x,
            Fc2 = rawCieFluxes.Fc2 * x,
            Fc3 = rawCieFluxes.Fc3 * x,
            Fc4 = rawCieFluxes.Fc4 * x
        };

        x = TotalLuminousFlux / Std.ReferenceFlux;

        FluxesNew = new CieFluxes
        {
            Fc = rawCieFluxes.Fc * x,
            Fc1 = rawCieFluxes.Fc1 * x,
            Fc2 = rawCieFluxes.Fc2 * x,
            Fc3 = rawCieFluxes.Fc3 * x,
            Fc4 = rawCieFluxes.Fc4 * x
        };
    }
}
