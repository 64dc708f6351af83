using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// The utilisation method of CIE 52: the flux of a luminaire type that reaches the work plane
/// directly and after inter-reflection, from its zonal fluxes (lm) and the room.
/// </summary>
internal static class UtilizationCalcMethod
{
    /// <summary>
    /// Effective reflectance of the floor cavity (floor to work plane): the cavity's mean
    /// reflectance ρ over its surface As seen through its opening Ab,
    /// ρeff = ρ·Ab/As / (1 - ρ + ρ·Ab/As).
    /// </summary>
    public static double GetEffectiveFloorCavityReflectance(IRoom room)
    {
        var floorArea = room.Length * room.Width;
        var wallArea = 2 * (room.Length + room.Width) * room.WorkplaneHeight;
        var surface = floorArea + wallArea;
        if (surface.IsZero())
        {
            return room.OriginalReflectionWorkplane;
        }

        var rho = (room.OriginalReflectionWorkplane * floorArea + room.ReflectionWalls * wallArea) / surface;
        var ratio = floorArea / surface;
        return rho * ratio / (1 - rho + rho * ratio);
    }

    /// <summary>
    /// Flux (lm) of <paramref name="luminaireCount"/> luminaires that falls directly on the work plane.
    /// </summary>
    public static double GetDirectFluxOnWorkplane(IRoom room, IArrangement arrangement, CieFluxes fluxes, int luminaireCount)
    {
        return luminaireCount * fluxes.Fc * GetWorkplaneFactor(room, fluxes, 0, 0, 0);
    }

    /// <summary>
    /// Mean illuminance (lx) on the work plane, direct and inter-reflected, for luminaires at the ceiling.
    /// </summary>
    public static double GetTotalFluxOnWpWhenSuspensionIsZero(IRoom room, CieFluxes fluxes, double directFlux, int luminaireCount)
    {
        return GetTotalIlluminance(room, fluxes, directFlux, luminaireCount);
    }

    /// <summary>
    /// Mean illuminance (lx) on the work plane, direct and inter-reflected, for suspended luminaires
    /// (the ceiling cavity is part of the factors through the suspension ratio).
    /// </summary>
    public static double GetTotalFluxOnWpWhenSuspensionIsNotZero(IRoom room, CieFluxes fluxes, double directFlux, int luminaireCount)
    {
        return GetTotalIlluminance(room, fluxes, directFlux, luminaireCount);
    }

    private static double GetTotalIlluminance(IRoom room, CieFluxes fluxes, double directFlux, int luminaireCount)
    {
        var factor = GetWorkplaneFactor(room, fluxes, room.ReflectionCeiling, room.ReflectionWalls, room.ReflectionWorkplane);
        var reflectedFlux = luminaireCount * fluxes.Fc * factor - directFlux;
        return (directFlux + reflectedFlux) / room.Area;
    }

    /// <summary>
    /// Utilisation factor of the work plane per lm of luminaire flux.
    /// </summary>
    private static double GetWorkplaneFactor(IRoom room, CieFluxes fluxes, double rhoCeiling, double rhoWalls, double rhoWorkplane)
    {
        if (fluxes.Fc.IsZero())
        {
            return 0;
        }

        var fluxCode = fluxes.GetFluxCode(fluxes.Fc, true);
        new UtilizationFactor(fluxCode).CalculateUtilizationFactors(room.GetSuspensionRatio(), room.GetCie52RoomIndex(),
            rhoCeiling, rhoWalls, rhoWorkplane, out _, out _, out var ufWorkplane);
        return ufWorkplane;
    }
}
