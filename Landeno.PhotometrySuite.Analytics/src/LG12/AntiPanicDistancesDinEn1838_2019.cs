/*
 * Computes emergency anti-panic spacing distances for a luminaire at one or more mounting heights.
 * For each height, two illuminance grids are built over a 50 by 50 area centred under the
 * luminaire: one uses the light distribution as given, the other a copy rotated by -90 degrees
 * about Z. SharedMethods turns each grid into a border distance and a luminaire-to-luminaire
 * distance. The array overloads only repeat the single-height calculation, either sequentially or
 * in parallel.
 */
using System.Collections.Concurrent;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Analytics.LG12;

internal static class AntiPanicDistancesDinEn1838_2019
{
    /// <summary>
    /// The results keep the order of lightPointHeights, so result[i] belongs to
    /// lightPointHeights[i]; an empty array gives an empty result.
    /// </summary>
    internal static EmergencyDistances[] Calculate(IPhotometryData photometryData, 
        double[] lightPointHeights, double eMin, double maxDiversity)
    {
        EmergencyDistances[] result = new EmergencyDistances[lightPointHeights.Length];
        for (int i = 0; i < lightPointHeights.Length; i++)
        {
            result[i] = Calculate(photometryData, lightPointHeights[i], eMin, maxDiversity);
        }
        return result;
    }

    internal static EmergencyDistances[] CalculateParallel(
        IPhotometryData photometryData, 
        double[] lightPointHeights, 
        double eMin,
        double maxDiversity)
    {
        ConcurrentBag<EmergencyDistances> results = new();
        
        Parallel.ForEach(lightPointHeights, x => 
            results.Add(Calculate(photometryData, x,eMin, maxDiversity)));
        
        // ConcurrentBag does not keep insertion order, so this array may be ordered differently
        // from lightPointHeights; each entry is built with its own height.
        return results.ToArray();
    }
    
    internal static EmergencyDistances Calculate(IPhotometryData photometryData, 
        double lightPointHeight, double eMin, double maxDiversity)
    {
        //define calculation area
        double length = 50;
        double width = 50;
        // 501 points across 50 units give 500 intervals, a grid spacing of 0.1.
        int resolution = 501;
        
        //calculate first illuminancegrid
        Vector3D originVectorZplus = new Vector3D()
        {
            X = length / 2.0,
            Y = width / 2.0,
            Z = lightPointHeight
        };
        
        Vector3D lumoxAxisVectorZplus = new Vector3D(-90.0, 1.0, 0.0);
        Vector3D lumoyAxisVectorZplus = new Vector3D(0.0, 0.0, -1.0);
        
        var (gridZplus, iluxtableZplus, diluxtableZplus) = SharedMethods.CalculateGrid(
            photometryData, originVectorZplus, lumoxAxisVectorZplus, lumoyAxisVectorZplus, 
            length, width, resolution, resolution);
        
        //calculate second illuminance grid
        
        PhotometryData copyData = new PhotometryData(photometryData);
        // The rotation is applied to a copy, not to photometryData. The second grid reuses the
        // same origin and axes, so only the distribution differs.
        copyData.ChangeLightDistribution.RotateZAxisBy(-90);
        
        var (gridZminus, iluxtableZminus, diluxtableZminus) = SharedMethods.CalculateGrid(
            copyData, originVectorZplus, lumoxAxisVectorZplus, lumoyAxisVectorZplus, 
            length, width, resolution, resolution);
        
        //calculate border distance
        double borderDistanceZplus = SharedMethods.CalculateLuminaireBorder(gridZplus,
            iluxtableZplus, diluxtableZplus, resolution, eMin, maxDiversity);

        double borderDistanceZminus = SharedMethods.CalculateLuminaireBorder(gridZminus, 
            iluxtableZminus, diluxtableZminus, resolution, eMin, maxDiversity);

        // The luminaire-to-luminaire limits differ from the border ones: with eMin 1.0 and
        // maxDiversity 40, these calls get 0.5 and 80.
        double luminaireluminaireDistanceZplus = SharedMethods.CalculateLuminaireLuminaire(
            gridZplus, iluxtableZplus, diluxtableZplus, resolution, 
            eMin/2.0, maxDiversity*2.0);
        
        double luminaireluminaireDistanceZminus = SharedMethods.CalculateLuminaireLuminaire(
            gridZminus, iluxtableZminus, diluxtableZminus, resolution, 
            eMin/2.0, maxDiversity*2.0);

        // The cast throws InvalidCastException if photometryData does not implement IEulumdat.
        // With vertical-axis symmetry, the smaller value of the two directions fills both slots of
        // each pair.
        if (((IEulumdat)photometryData).Symmetry == LdtSymmetry.SYMM_VERTICAL_AXIS)
        {
            double resultBorder = Math.Min(borderDistanceZplus, borderDistanceZminus);
            double resultlumlum = Math.Min(luminaireluminaireDistanceZplus, luminaireluminaireDistanceZminus);
            
            return new EmergencyDistances(lightPointHeight, resultlumlum, resultBorder, resultBorder, resultlumlum);
            
        }
        // The unrotated grid supplies the second and third arguments, and the rotated grid
        // supplies the fourth and fifth.
        return new EmergencyDistances(lightPointHeight, luminaireluminaireDistanceZplus, borderDistanceZplus,
            borderDistanceZminus,luminaireluminaireDistanceZminus);
    }
}
