using Landeno.PhotometrySuite.Core.MathFunctions;
using Xunit;

namespace Landeno.Tests.Core;

public class ColourScienceTests
{
	private static readonly CieXYZ D65 = new(95.047, 100, 108.883);

	[Fact]
	public void J10_Cam02UcsMatchesCie159AndInvertsBack()
	{
		// CIE TC8-01 test colour 2 under a D65 white. The CIE 159:2004 equations give for it
		// J 65.96, C 48.57, h 19.6 at LA 31.83 (the published example); at the fixed viewing
		// conditions of ViewingConditions (LA 100, Yb 20, D 1, average surround) they give
		// J 66.120, M 46.601, h 19.798 and in CAM02-UCS (Luo 2006) J' 76.840, a' 29.874, b' 10.754.
		var white = new CieXYZ(95.05, 100, 108.88);
		var test = new CieXYZ(57.06, 43.06, 31.96);
		var cam = new CieCam02(new ViewingConditions(), white);

		var ucs = cam.GetCam02UcsFromXyz(white, test);
		Assert.Equal(76.8395, ucs.J, 3);
		Assert.Equal(29.8741, ucs.A, 3);
		Assert.Equal(10.7540, ucs.B, 3);
		Assert.Equal(19.798, ucs.GetHueInDegree(), 2);

		var back = cam.GetXyzFromCam02Ucs(ucs);
		Assert.Equal(57.06, back.X, 2);
		Assert.Equal(43.06, back.Y, 2);
		Assert.Equal(31.96, back.Z, 2);

		// The white itself has J 100, so J' = 1.7·100 / (1 + 0.7) = 100.
		Assert.Equal(100, cam.GetCam02UcsFromXyz(white, white).J, 6);
	}

	[Fact]
	public void J10_LabToXyzOfSrgbRed()
	{
		// sRGB red (IEC 61966-2-1): XYZ 0.4124, 0.2126, 0.0193 = L*a*b* 53.2408, 80.0925, 67.2032 (D65).
		var xyz = new CieLab(D65).ToXyz(53.2408, 80.0925, 67.2032);
		Assert.Equal(0.4124, xyz.X, 3);
		Assert.Equal(0.2126, xyz.Y, 3);
		Assert.Equal(0.0193, xyz.Z, 3);
		// Below L* 8 the linear branch: Y = L*/903.3.
		Assert.Equal(5 / 903.3, new CieLab(D65).ToXyz(5, 0, 0).Y, 6);
	}

	[Fact]
	public void J10_UcsAndDaylightLocus()
	{
		// D65: u = u' = 0.1978, v = 0.3122 (CIE 1960), v' = 1.5 v = 0.4683 (CIE 1976).
		Assert.Equal(0.19784, CieFormulas.GetUValue(D65.X, D65.Y, D65.Z), 5);
		Assert.Equal(0.31222, CieFormulas.GetVValue(D65.X, D65.Y, D65.Z), 5);

		var cie15 = new Landeno.PhotometrySuite.Core.Models.Cie15SpectralCalculations();
		var uv = cie15.GetCie1960UcsCoordinates(new CieXYZ(0.3127, 0.3290));
		Assert.Equal(0.1978, uv.U, 4);
		Assert.Equal(0.4683, cie15.GetCie1976UcsLuvCoordinates(uv).V, 4);
		// The sRGB white point is white; CIE x 0.64 y 0.33 is the sRGB red primary.
		Assert.Equal(0xFFFFFFFFu, cie15.GetRgbColorFromCie(0.3127, 0.3290, true));
		Assert.Equal(0xFFFF0000u, cie15.GetRgbColorFromCie(new CieXYZ(0.64, 0.33), true));

		// CIE daylight locus: D65 (6504 K) x 0.3127 y 0.3290, D75 (7504 K) x 0.2990 y 0.3149.
		var x65 = CieFormulas.GetCieXForCct(6504);
		Assert.Equal(0.3127, x65, 4);
		Assert.Equal(0.329, CieFormulas.GetCieYForCct(x65), 3);
		var x75 = CieFormulas.GetCieXForCct(7504);
		Assert.Equal(0.2990, x75, 4);
		Assert.Equal(0.3149, CieFormulas.GetCieYForCct(x75), 3);

		// Illuminant A (x 0.44757, y 0.40745) lies on the Planckian locus: Duv about 0.
		var u = 4 * 0.44757 / (-2 * 0.44757 + 12 * 0.40745 + 3);
		var v = 6 * 0.40745 / (-2 * 0.44757 + 12 * 0.40745 + 3);
		Assert.InRange(CieFormulas.GetDuv1960(u, v), -0.0005, 0.0005);
		Assert.InRange(CieFormulas.GetDuv1960(u, v + 0.01), 0.0095, 0.0105);
	}

	[Fact]
	public void J10_Cat02MatrixInverse()
	{
		// CAT02 and its published inverse (CIE 159:2004).
		var m = new Matrix3X3(0.7328, 0.4296, -0.1624, -0.7036, 1.6975, 0.0061, 0.0030, 0.0136, 0.9834);
		var inverse = m.GetInverse();
		Assert.Equal(1.096124, inverse[0, 0], 5);
		Assert.Equal(-0.278869, inverse[0, 1], 5);
		Assert.Equal(0.454369, inverse[1, 0], 5);
		Assert.Equal(1.015326, inverse[2, 2], 5);
		var unity = m * inverse;
		Assert.Equal(1, unity[1, 1], 9);
		Assert.Equal(0, unity[0, 2], 9);
	}
}
