/*
 * Computes emergency anti-panic spacing distances for a luminaire at one or more mounting heights.
 * Each height is evaluated on a fixed 50 by 50 grid centred under the light, first with the given
 * distribution and then with it turned -90 degrees about Z, and the two distance pairs are
 * combined into one result.
 */
namespace Landeno.PhotometrySuite.Analytics.LG12;

using System.Collections.Concurrent;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;

internal static class AntiPanicDistancesDinEn1838_2019
{
	/// <summary>
	/// Results keep the order of lightPointHeights, with one entry per height.
	/// </summary>
	internal static EmergencyDistances[] Calculate(IPhotometryData photometryData, double[] lightPointHeights, double eMin, double maxDiversity)
	{
		var results = new EmergencyDistances[lightPointHeights.Length];
		for (var i = 0; i < lightPointHeights.Length; i++)
		{
			results[i] = Calculate(photometryData, lightPointHeights[i], eMin, maxDiversity);
		}
		return results;
	}

	internal static EmergencyDistances[] CalculateParallel(IPhotometryData photometryData, double[] lightPointHeights, double eMin, double maxDiversity)
	{
		// The bag keeps no order, so entries may not follow lightPointHeights; each result carries
		// its own height.
		var results = new ConcurrentBag<EmergencyDistances>();
		Parallel.ForEach(lightPointHeights, x => results.Add(Calculate(photometryData, x, eMin, maxDiversity)));
		return [.. results];
	}

	internal static EmergencyDistances Calculate(IPhotometryData photometryData, double lightPointHeight, double eMin, double maxDiversity)
	{
		// Calculation surface
		const double width = 50;
		const double length = 50;
		const int gridWidth = 501;
		const int gridLength = 501;
		// Centres the light over the surface at the given height.
		var origin = new Vector3D { X = width / 2, Y = length / 2, Z = lightPointHeight };
		var width0 = new Vector3D(-90, 1, 0);
		var length0 = new Vector3D(0, 0, -1);

		var d = SharedMethods.GetDistances(photometryData, origin, width0, length0, width, length, gridWidth, gridLength, eMin, maxDiversity);

		// The rotation is applied to the object returned by CreatePhotometryData, not to
		// photometryData.
		var photometryDataRotated = Module.CreatePhotometryData(photometryData);
		photometryDataRotated.ChangeLightDistribution.RotateZAxisBy(-90);
		var dRotated = SharedMethods.GetDistances(photometryDataRotated, origin, width0, length0, width, length, gridWidth, gridLength, eMin, maxDiversity);

		// Half-symmetric data takes the smaller value of each pair, so both axes get the same
		// distances.
		if (((IEulumdat)photometryData).Symmetry == LdtSymmetry.HalfSymmetric)
		{
			var d2 = Math.Min(d.Item1, dRotated.Item1);
			var d4 = Math.Min(d.Item2, dRotated.Item2);
			return new EmergencyDistances(lightPointHeight, d4, d2, d2, d4);
		}

		return new EmergencyDistances(lightPointHeight, d.Item2, d.Item1, dRotated.Item1, dRotated.Item2);
	}
}
