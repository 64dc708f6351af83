/*
 * Builds LightDistribution objects from C-plane angles, gamma angles and intensities listed plane
 * by plane, and checks what they compute: symmetry expansion, interpolation, zonal flux, light
 * output ratio, LDC type, beam and field angles, and z rotation. The Rotational helper gives a
 * one-plane distribution whose fluxes are worked out by hand in its comment. Other tests fill a
 * distribution step by step through ILightDistributionImportExport, or place one in PhotometryData
 * to convert relative photometry to absolute.
 */
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Xunit;

namespace Landeno.Tests.Core;

public class LightDistributionTests
{
	// One C plane, rotationally symmetric: 100 cd/klm at the nadir, 0 at 90°, 50 at the zenith.
	// Hand computation (zones half way between the angles):
	// below = 2π·100·(1 - cos 45°) = 184.0302, above = 2π·50·(cos 135° - cos 180°) = 92.0151.
	private static LightDistribution Rotational(double flux, bool absolute, double zenith = 50) =>
		new(new MessageHandler(), new[] { 0d }, new[] { 0d, 90, 180 }, new[] { 100d, 0, zenith }, LdtSymmetry.Symmetry1, flux, absolute, 0.05);

	[Fact]
	public void J09_SymmetryExpansionAndInterpolation()
	{
		// Symmetry4 gives one quadrant, C0, C45 and C90 with five gamma values each, which is
		// expanded to eight planes 45° apart.
		var ld = new LightDistribution(new MessageHandler(), new[] { 0d, 45, 90 }, new[] { 0d, 45, 90, 135, 180 },
			new double[] { 100, 80, 40, 0, 0, 100, 60, 20, 0, 0, 100, 40, 10, 0, 0 }, LdtSymmetry.Symmetry4, 1000, false, 0.05);

		Assert.Equal(new[] { 0d, 45, 90, 135, 180, 225, 270, 315 }, ld.CAngles);
		// C135 mirrors C45, whose value at G45 is 60; likewise C270 below mirrors C90.
		Assert.Equal(60, ld.GetIntensity(InterpolationType.Linear, 135, 45), 9);
		Assert.Equal(10, ld.GetIntensity(InterpolationType.Linear, 270, 90), 9);
		// Bilinear: at G22.5, C0 gives (100+80)/2 = 90 and C45 gives (100+60)/2 = 80, so the
		// result is 85.
		Assert.Equal(85, ld.GetIntensity(InterpolationType.Linear, 22.5, 22.5), 9);
		Assert.Equal(70, ld.GetIntensity(InterpolationType.Linear, 337.5, 45), 9);
		Assert.Equal(80, ld.GetIntensity(InterpolationType.Nearest, 10, 40), 9);
		// Average over all eight planes at G45: C0 and C180 give 80, the four diagonal planes give
		// 60, C90 and C270 give 40, so 480/8 = 60.
		Assert.Equal((80 * 2 + 60 * 4 + 40 * 2) / 8d, ld.GetIntensity(InterpolationType.OverallAverage, 0, 45), 9);

		// Symmetry3 mirrors across the C90–C270 plane, so C0 takes C180's 3 and C315 takes C225's
		// 4.
		var c90C270 = new LightDistribution(new MessageHandler(), new[] { 90d, 135, 180, 225, 270 }, new[] { 0d },
			new double[] { 1, 2, 3, 4, 5 }, LdtSymmetry.Symmetry3, 1000, false, 0.05);
		Assert.Equal(new[] { 0d, 45, 90, 135, 180, 225, 270, 315 }, c90C270.CAngles);
		Assert.Equal(3, c90C270.GetIntensity(InterpolationType.Linear, 0, 0), 9);
		Assert.Equal(4, c90C270.GetIntensity(InterpolationType.Linear, 315, 0), 9);
	}

	[Fact]
	public void J09_FluxesLorAndTypeMatchHandComputation()
	{
		var relative = Rotational(1000, false);
		Assert.Equal(184.0302, relative.IntegratedFluxes.NormalizedBelow, 4);
		Assert.Equal(92.0151, relative.IntegratedFluxes.NormalizedAbove, 4);
		// LOR = (184.0302 + 92.0151) / 1000 lm = 0.2760453, and the downward share is 184.0302 /
		// 276.0453 = 2/3.
		Assert.Equal(0.2760453, relative.GetLightOutputRatio(), 6);
		Assert.Equal(2 / 3d, relative.IntegratedFluxes.GetDownwardPercentage(), 9);
		Assert.Equal(184.0302, relative.GetFluxZone(0, 45, false), 4);
		Assert.Equal(LdcType.DirectIndirect, relative.IntegratedFluxes.LdcType);
		Assert.Equal(1, relative.GetIntensityFactor(), 9);

		// Absolute at 2000 lm: Sum is twice the per-1000 lm NormalizedSum, the stored 100 reads as
		// 200, and the extra true argument gives 100 again.
		var absolute = Rotational(2000, true);
		Assert.Equal(2 * 276.04536, absolute.IntegratedFluxes.Sum, 3);
		Assert.Equal(276.04536, absolute.IntegratedFluxes.NormalizedSum, 4);
		Assert.Equal(200, absolute.GetIntensity(InterpolationType.Linear, 0, 0), 9);
		Assert.Equal(100, absolute.GetIntensity(InterpolationType.Linear, 0, 0, true), 9);

		// A zenith value of 0 leaves no upward flux, so the type becomes Direct.
		Assert.Equal(LdcType.Direct, Rotational(1000, false, 0).IntegratedFluxes.LdcType);
	}

	[Fact]
	public void J09_RotateZAxisByMovesPlanesAndSymmetry()
	{
		// Symmetry2 mirrors across C0–C180, so C270 repeats C90's 60; the pairs per plane are C0
		// 100/50, C90 60/30 and C180 20/10.
		var ld = new LightDistribution(new MessageHandler(), new[] { 0d, 90, 180 }, new[] { 0d, 90 },
			new double[] { 100, 50, 60, 30, 20, 10 }, LdtSymmetry.Symmetry2, 1000, false, 0.05);
		var flux = ld.IntegratedFluxes.NormalizedSum;
		Assert.Equal(60, ld.GetIntensity(InterpolationType.Linear, 270, 0), 9);

		// Each plane moves by 90°: old C0 to C90, C90 to C180, C180 to C270, and C270 (60) to C0.
		// The mirror axis becomes C90–C270, which is Symmetry3, and the flux is unchanged.
		ld.RotateZAxisBy(90);

		Assert.Equal(100, ld.GetIntensity(InterpolationType.Linear, 90, 0), 9);
		Assert.Equal(60, ld.GetIntensity(InterpolationType.Linear, 180, 0), 9);
		Assert.Equal(20, ld.GetIntensity(InterpolationType.Linear, 270, 0), 9);
		Assert.Equal(60, ld.GetIntensity(InterpolationType.Linear, 0, 0), 9);
		Assert.Equal(LdtSymmetry.Symmetry3, ld.LdtSymmetry);
		Assert.Equal(flux, ld.IntegratedFluxes.NormalizedSum, 9);

		ld.RotateZAxisBy(30);
		Assert.Equal(LdtSymmetry.Symmetry0, ld.LdtSymmetry);
	}

	[Fact]
	public void J09_MaximaBeamAndFieldAngleOfCosineDistribution()
	{
		var g = Enumerable.Range(0, 37).Select(i => i * 5d).ToArray();
		// I = 1000·cos γ, clipped at 0 beyond 90°.
		var ld = new LightDistribution(new MessageHandler(), new[] { 0d }, g,
			g.Select(a => Math.Max(0, 1000 * Math.Cos(a * Math.PI / 180))).ToArray(), LdtSymmetry.Symmetry1, 1000, false, 0.05);

		Assert.Equal(1000, ld.GetMaxIntensity(), 9);
		Assert.Equal(0, ld.GetCgOfMaxIntensity().G);
		Assert.True(ld.TryGetBeamAngleForCPlane(0, out var beam));
		// Half of the 1000 maximum is reached at 60° on each side, giving 120°.
		Assert.Equal(120, beam, 6);
		Assert.True(ld.TryGetFieldAngleForCPlane(90, out var field));
		// 10% is reached where cos γ = 0.1, about 84.26°, so about 168.5° in total.
		Assert.Equal(168.5, field, 1);
		// Lambertian: flux = π·I0.
		Assert.Equal(Math.PI * 1000, ld.IntegratedFluxes.NormalizedSum, 5d);
	}

	[Fact]
	public void J09_ImportFillsLowerHemisphereWithZeros()
	{
		var ld = new LightDistribution(new MessageHandler(), 1000, false, 0.05);
		ILightDistributionImportExport io = ld;
		io.SetGAngles(new[] { 90d, 135, 180 });
		var count = 0;
		// count is passed by ref from this step to the intensity step and ends at 2, for the added
		// angles 0° and 45°.
		io.AddGAnglesForLowerHemisphere(ref count);
		io.Halfplanes.Add(new Halfplane(0, new[] { 0d, 20, 30 }));
		io.SetSymmetry(LdtSymmetry.Symmetry1);
		// The single half-plane of three values gets zeros at the two new lower angles, so G0 and
		// G45 read 0.
		io.SetIntensitiesToZeroForLowerHemisphere(ref count);

		Assert.Equal(2, count);
		Assert.Equal(new[] { 0d, 45, 90, 135, 180 }, ld.GAngles);
		Assert.Equal(0, ld.GetIntensity(InterpolationType.Linear, 0, 45), 9);
		Assert.Equal(20, ld.GetIntensity(InterpolationType.Linear, 200, 135), 9);
		Assert.Equal(LdcType.Indirect, ld.IntegratedFluxes.LdcType);
	}

	[Fact]
	public void J09_PhotometryDataConvertsToAbsoluteAndTakesOtherFlux()
	{
		var data = new PhotometryData(LorReturnMode.Default);
		data.ChangeModel.Equipments[0].LuminousFlux = 1000;
		data.ChangeModel.Leos[0].Photometry.LightDistribution = Rotational(1000, false);
		Assert.Equal(0.2760453, data.LightOutputRatio, 6);

		// After conversion the equipment flux equals the old LOR times 1000 lm, the LOR becomes 1,
		// and the intensities stay at 100.
		data.ConvertFromRelativeToAbsolute();

		Assert.True(data.IsAbsolutePhotometry);
		Assert.Equal(-1, data.Equipments[0].Count);
		Assert.Equal(276.04536, data.Equipments[0].LuminousFlux, 4);
		Assert.Equal(100, data.Calculations.GetIntensity(InterpolationType.Linear, 0, 0), 6);
		Assert.Equal(1, data.LightOutputRatio, 9);

		// Doubling the total flux doubles the nadir intensity to 200, and the PhotometryData copy
		// keeps that value.
		data.ChangeModel.SetOtherTotalFlux(2 * 276.04536);
		Assert.Equal(200, data.Calculations.GetIntensity(InterpolationType.Linear, 0, 0), 4);
		Assert.Equal(200, new PhotometryData(data).Calculations.GetIntensity(InterpolationType.Linear, 0, 0), 4);
	}
}
