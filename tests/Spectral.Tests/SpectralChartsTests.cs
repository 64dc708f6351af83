using System;
using System.IO;
using System.Linq;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.Spectral_CIE;
using Landeno.PhotometrySuite.Charts.Spectral_IESNA_ANSI;
using Landeno.PhotometrySuite.Charts.Tregenza;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Gfx.Bitmap;
using Landeno.PhotometrySuite.Gfx.Eps;
using Landeno.PhotometrySuite.Gfx.Xaml;
using SkiaSharp;
using Xunit;
using Polygon = Landeno.PhotometrySuite.Charts.Abstractions.GfxBase.Polygon;
using Text = Landeno.PhotometrySuite.Charts.Abstractions.GfxBase.Text;

namespace Landeno.Tests.Spectral;

/// <summary>
/// The spectral charts drawn from the spectrum of CIE illuminant F11 (a three-band fluorescent
/// lamp, 380 to 780 nm in 5 nm steps) imported through Import.Module, and the Tregenza chart from
/// a transmission per sky patch.
/// </summary>
public class SpectralChartsTests
{
	private static IPhotometryData F11() =>
		Landeno.PhotometrySuite.Import.Module.CreateColourmetryParser().Parse(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "cie-f11.spd"));

	private static SKBitmap Png(IChart chart) => SKBitmap.Decode(new BitmapRenderer(GfxFormat.PNG).SaveToByteArray(chart));

	[Fact]
	public void J30_SpectrumChartFillsTheSpectrumUpToItsPeak()
	{
		var chart = new SpectrumChart(F11(), new SpectrumChartSettings { Dimensions = new(500, 300) });
		Assert.True(chart.Create());
		var bitmap = Png(chart);

		// The filled polygon: the 81 samples scaled to the peak, then 780 nm and 380 nm at zero.
		var polygon = chart.Canvas.Childrens.OfType<Polygon>().Single(p => p.StrokeAndFillStyle.Gradient != null);
		Assert.Equal(83, polygon.Points.Length);
		var peak = polygon.Points[33];
		Assert.Equal(peak.Y, polygon.Points.Min(p => p.Y));
		Assert.Equal(polygon.Points[81].Y, polygon.Points[82].Y);
		// Under the 545 nm peak the fill has the green of its wavelength; at 500 nm, where F11 has 1%
		// of its peak, the middle height is background.
		var green = bitmap.GetPixel(peak.X, (peak.Y + polygon.Points[81].Y) / 2);
		Assert.True(green.Green > 200 && green.Red < 200 && green.Blue < 100, green.ToString());
		var at500 = polygon.Points[24];
		Assert.Equal(SKColors.White, bitmap.GetPixel(at500.X, (peak.Y + at500.Y) / 2));
		// In XAML the fill names the gradient brush, which the resources hold with its 100 stops.
		var xaml = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(new XamlRenderer().SaveToByteArray(chart)));
		Assert.Contains(xaml.Descendants(), e => e.Name.LocalName == "Polygon" && (string)e.Attribute("Fill") == "{StaticResource Spectrum}");
		Assert.Equal(100, xaml.Descendants().Single(e => e.Name.LocalName == "LinearGradientBrush" && (string)e.Attribute(System.Xml.Linq.XName.Get("Key", "http://schemas.microsoft.com/winfx/2006/xaml")) == "Spectrum").Elements().Count());
	}

	/// <summary>The pixel of chart value (x, y) on axes from 0 to maxX and 0 to maxY, dy pixels lower.</summary>
	private static SKColor At(SKBitmap bitmap, IChart chart, double x, double y, double maxX, double maxY, int dy = 0)
	{
		var aoi = ((PhotometrySuite.Charts.Chart)chart).AoI;
		return bitmap.GetPixel(aoi.Origin.X + (int)Math.Round(x / maxX * aoi.Extension.Width), aoi.Extension.Height - (int)Math.Round(y / maxY * aoi.Extension.Height) + dy);
	}

	[Fact]
	public void J31_ChromaticityChartsFillTheSpectralLocusAndMarkThePoints()
	{
		// The D65 white point, in CIE xy and converted by Core to CIE 1960 uv and CIE 1976 u'v'.
		var data = F11();
		var uv = data.Cie15SpectralCalculations.GetCie1960UcsCoordinates(new CieXYZ(0.3127, 0.3290));
		var settings = new CieChromaticityChartSettings { Dimensions = new(500, 500), BlackBodyPenColor = DialColors.Blue };
		var charts = new (IChart Chart, double MaxX, double MaxY, Func<double, double, CieXYZ> FromXy)[]
		{
			(new CieXyzChart(data, [new CieXYZ(0.3127, 0.3290)], settings), 0.8, 0.9, (x, y) => new CieXYZ(x, y)),
			(new CieUcs1960Chart(data, [uv], settings), 0.7, 0.4, (x, y) => Uv(data, x, y, false)),
			(new CieUcsluv1976Chart(data, [data.Cie15SpectralCalculations.GetCie1976UcsLuvCoordinates(uv)], settings), 0.7, 0.6, (x, y) => Uv(data, x, y, true)),
		};
		foreach (var (chart, maxX, maxY, fromXy) in charts)
		{
			Assert.True(chart.Create());
			var bitmap = Png(chart);
			SKColor Colour(double x, double y, int dy = 0)
			{
				var point = fromXy(x, y);
				return At(bitmap, chart, point.X, point.Y, maxX, maxY, dy);
			}

			// Inside the locus the colour of the chromaticity: the sRGB red primary, a green.
			var red = Colour(0.64, 0.33);
			Assert.True(red.Red > 200 && red.Green < 60 && red.Blue < 60, red.ToString());
			var green = Colour(0.25, 0.65);
			Assert.True(green.Green > 200 && green.Red < 150 && green.Blue < 150, green.ToString());
			// Outside it (beyond the purple line) only the white background and grey grid lines.
			var outside = Colour(0.55, 0.15);
			Assert.True(outside.Red == outside.Green && outside.Green == outside.Blue, outside.ToString());
			// The Planckian locus in blue through illuminant A (2856 K, x 0.4476, y 0.4074).
			Assert.Contains(Enumerable.Range(-2, 5).Select(dy => Colour(0.4476, 0.4074, dy)), c => c.Blue > 200 && c.Red < 60);
			// Guide lines in black cross at the white point.
			var white = fromXy(0.3127, 0.3290);
			Assert.Contains(Enumerable.Range(-1, 3).Select(dy => At(bitmap, chart, white.X - 0.02 * maxX, white.Y, maxX, maxY, dy)), c => c.Red + c.Green + c.Blue < 400);
			// In EPS the Planckian locus stays open: no closepath joins its two ends.
			var eps = System.Text.Encoding.ASCII.GetString(new EpsRenderer().SaveToByteArray(chart));
			Assert.DoesNotContain(" cp ", eps.Split('\n').Single(line => line.Contains("0 0 1 srgb")));
		}
	}

	private static CieXYZ Uv(IPhotometryData data, double x, double y, bool uv1976)
	{
		var uv = data.Cie15SpectralCalculations.GetCie1960UcsCoordinates(new CieXYZ(x, y));
		return uv1976 ? new CieXYZ(uv.U, 1.5 * uv.V) : new CieXYZ(uv.U, uv.V);
	}

	[Fact]
	public void J32_RfRgChartMarksTheSourceOverTheGreyAreas()
	{
		var chart = new RfRgChart(F11(), new RfRgChartSettings { Dimensions = new(500, 500), SamplePenWidth = 3 }, 80, 95);
		Assert.True(chart.Create());
		var bitmap = Png(chart);
		var aoi = chart.AoI;
		(int X, int Y) Pixel(double rf, double rg) => (aoi.Origin.X + (int)Math.Round((rf - 50) / 50 * aoi.Extension.Width), aoi.Extension.Height - (int)Math.Round((rg - 60) / 80 * aoi.Extension.Height));

		// Red guide lines through Rf 80, Rg 95.
		var (x, y) = Pixel(80, 95);
		Assert.Equal(SKColors.Red, bitmap.GetPixel(x - 20, y));
		Assert.Equal(SKColors.Red, bitmap.GetPixel(x, y + 20));
		// Grey outside the Rg that an Rf allows (narrowing to Rg 100 at Rf 100): darker from its
		// corners at Rf 60, lighter from Rf 50; inside it white.
		Assert.Equal(new SKColor(191, 191, 191), bitmap.GetPixel(Pixel(95, 70).X, Pixel(95, 70).Y));
		Assert.Equal(new SKColor(242, 242, 242), bitmap.GetPixel(Pixel(55, 63).X, Pixel(55, 63).Y));
		Assert.Equal(SKColors.White, bitmap.GetPixel(Pixel(57, 98).X, Pixel(57, 98).Y));
	}

	[Fact]
	public void J33_HemisphericalTransmissionChartColoursTheTregenzaPatches()
	{
		// 145 patches, zenith first: a transmission falling by 0.1 per ring, 0.9 at the zenith to
		// 0.2 in the ring at 6° altitude.
		int[] perRing = [1, 6, 12, 18, 24, 24, 30, 30];
		double[] Values() => perRing.SelectMany((n, ring) => Enumerable.Repeat(0.9 - 0.1 * ring, n)).ToArray();
		foreach (var interpolated in new[] { false, true })
		{
			var settings = new HemisphericalTransmissionChartSettings { TransmissionValues = Values(), DrawInterpolated = interpolated };
			var chart = new HemisphericalTransmissionChart(settings);
			Assert.True(chart.Create());
			var bitmap = Png(chart);
			int x = chart.AoI.Centre.X, y = chart.AoI.Centre.Y;
			// The zenith in the colour of 90 % and the patch at 6° altitude, azimuth 180° in that of
			// 20 % (the disc of its ring is 231 px out, the mesh vertex at 84°/90° of 240 px).
			AssertColour(settings.ColorTable[9].Item1, bitmap.GetPixel(x - 6, y - 3));
			AssertColour(settings.ColorTable[2].Item1, bitmap.GetPixel(x - (interpolated ? 222 : 238), y - 3));
			// Outside the dome white; between two discs of the outer ring too, in the interpolated
			// view a blend.
			Assert.Equal(SKColors.White, bitmap.GetPixel(x - 240, y - 200));
			var between = interpolated ? bitmap.GetPixel(x - 100, y - 40) : bitmap.GetPixel(x - 230, y + 24);
			Assert.True(interpolated ? between != SKColors.White : between == SKColors.White, between.ToString());
			// The 30 discs of the outer ring are labelled in percent, beside the colour table's 20.
			Assert.Equal(interpolated ? 1 : 31, chart.Canvas.Childrens.OfType<Text>().Count(t => t.Content == "20"));
			// The caller's values stay as given, so a second chart from the same settings draws alike.
			Assert.Equal(Values(), settings.TransmissionValues);
		}
	}

	private static void AssertColour(SKColor expected, SKColor actual) =>
		Assert.True(Math.Abs(expected.Red - actual.Red) + Math.Abs(expected.Green - actual.Green) + Math.Abs(expected.Blue - actual.Blue) < 30, $"{expected} != {actual}");
}
