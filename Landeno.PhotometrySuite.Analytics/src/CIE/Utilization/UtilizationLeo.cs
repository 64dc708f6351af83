/*
 * Prepares one luminaire for the CIE utilization calculation by holding its flux, mounting height
 * and maintenance factor. From these it derives two CieFluxes sets, one for the new state and one
 * multiplied by the maintenance factor. The first constructor derives them from a light
 * distribution through CieMethod. The second takes them from a flux code through
 * CieFluxes.GetFromFluxCode and leaves LightDistribution null.
 */
using System;
using System.Diagnostics;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using MathFunctions = Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

[DebuggerDisplay("PHI {TotalLuminousFlux}[lm], S {Height}[m], MF {MaintenanceFactor}")]
internal class UtilizationLeo
{
    /// <summary>
    /// LightDistribution is set before CalculateStandardFluxes reads it, so a null ld ends in
    /// ArgumentNullException; FluxCodeLeo stays null on this path.
    /// </summary>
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

        FluxesNew = CieFluxes.GetFromFluxCode(fcLeo.FluxCode, TotalLuminousFlux);
        FluxesMultipliedWithMf = CieFluxes.GetFromFluxCode(fcLeo.FluxCode, TotalLuminousFlux, maintenance);
    }


    public double Height { get; set; }

    public double MaintenanceFactor { get; }

    public double TotalLuminousFlux { get; }

    /// <summary>
    /// Both flux sets are assigned by either constructor; the null! initializer only satisfies the
    /// nullable checks.
    /// </summary>
    public CieFluxes FluxesNew { get; private set; } = null!;

    public CieFluxes FluxesMultipliedWithMf { get; private set; } = null!;

    public FluxCodeLeo? FluxCodeLeo { get; }

    public ILightDistribution? LightDistribution { get; }

    private void CalculateStandardFluxes()
    {
        if (LightDistribution == null)
        {
            throw new ArgumentNullException(nameof(LightDistribution));
        }

        // A new LightDistribution built from the stored one is passed to CieMethod instead of the
        // stored instance.
        ILightDistribution ldNew = new LightDistribution(LightDistribution);
        var method = new CieMethod();

        // Fc data to FluxWithMf with given luminous flux
        // CIE-Method needs constant flux, 1000lm.
        // fc * TotalLuminousFlux / 1000.0
        var res = method.GetCieFluxes(ldNew, true);

        // The CIE fluxes are given for the reference flux, so they are scaled by TotalLuminousFlux
        // / ReferenceFlux. For example, 3000 lm, MF 0.8 and a 1000 lm reference give a factor of
        // 2.4 here and 3.0 for FluxesNew.
        var cieFluxWithCoeffWithMf = TotalLuminousFlux * MaintenanceFactor / MathFunctions.Std.ReferenceFlux;

        FluxesMultipliedWithMf = new CieFluxes
        {
            Fc = res.Fc * cieFluxWithCoeffWithMf,
            Fc1 = res.Fc1 * cieFluxWithCoeffWithMf,
            Fc2 = res.Fc2 * cieFluxWithCoeffWithMf,
            Fc3 = res.Fc3 * cieFluxWithCoeffWithMf,
            Fc4 = res.Fc4 * cieFluxWithCoeffWithMf,
        };

        var cieFluxWithCoeffWithoutMaintenance = TotalLuminousFlux / MathFunctions.Std.ReferenceFlux;

        FluxesNew = new CieFluxes()
        {
            Fc = res.Fc * cieFluxWithCoeffWithoutMaintenance,
            Fc1 = res.Fc1 * cieFluxWithCoeffWithoutMaintenance,
            Fc2 = res.Fc2 * cieFluxWithCoeffWithoutMaintenance,
            Fc3 = res.Fc3 * cieFluxWithCoeffWithoutMaintenance,
            Fc4 = res.Fc4 * cieFluxWithCoeffWithoutMaintenance,
        };
    }
}
