using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.Tests.Analytics;

/// <summary>
/// Photometry made in code through Core (gamma in 5° steps).
/// </summary>
internal static class Luminaires
{
	private static readonly double[] G = Enumerable.Range(0, 37).Select(i => i * 5d).ToArray();

	/// <summary>
	/// Lambertian downlight I(γ) = I0·cos γ below the horizon, all of its lamp flux downward
	/// (I0 = 1000/π cd/klm). Cumulative shares of the downward flux: sin²γ.
	/// </summary>
	public static PhotometryData Lambertian(double flux = 1000, bool absolute = false, double leoMm = 600) =>
		Make(new[] { 0d }, Cosine(), LdtSymmetry.Symmetry1, flux, absolute, leoMm, leoMm);

	/// <summary>
	/// The same cosine with all 24 C planes stored (for integrals over tilted cones).
	/// </summary>
	public static PhotometryData LambertianAllPlanes(double flux = 1000)
	{
		var c = Enumerable.Range(0, 24).Select(i => i * 15d).ToArray();
		return Make(c, c.SelectMany(_ => Cosine()).ToArray(), LdtSymmetry.Symmetry0, flux, false, 600, 600);
	}

	private static double[] Cosine() => G.Select(g => g >= 90 ? 0 : 1000 / Math.PI * Math.Cos(g * Math.PI / 180)).ToArray();

	/// <summary>
	/// Narrow downlight I(γ) = I0·cos^n γ (rotational symmetry).
	/// </summary>
	public static PhotometryData Narrow(int n) =>
		Make(new[] { 0d }, G.Select(g => g > 90 ? 0 : 1000 * Math.Pow(Math.Cos(g * Math.PI / 180), n)).ToArray(), LdtSymmetry.Symmetry1, 1000, false, 100, 100);

	public static PhotometryData Make(double[] c, double[] values, LdtSymmetry symmetry, double flux, bool absolute, double lengthMm, double widthMm)
	{
		var data = new PhotometryData(LorReturnMode.Default);
		data.ChangeModel.Equipments[0].LuminousFlux = flux;
		data.ChangeModel.Leos[0].Length = lengthMm;
		data.ChangeModel.Leos[0].Width = widthMm;
		data.ChangeModel.Leos[0].Photometry.LightDistribution =
			new LightDistribution(new MessageHandler(), c, G, values, symmetry, flux, absolute, 0.05);
		return data;
	}
}
