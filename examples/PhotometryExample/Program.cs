using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.CIBSE;
using Landeno.PhotometrySuite.Analytics.DIN;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.LightDistributionChart;
using Landeno.PhotometrySuite.Gfx.Bitmap;
using AnalyticsModule = Landeno.PhotometrySuite.Analytics.Module;
using ImportModule = Landeno.PhotometrySuite.Import.Module;

namespace Landeno.Examples.Photometry;

/// <summary>
/// Imports a photometry file, prints its classifications and the first UGR table row (4H × 2H,
/// reflectances 70/50/20 … 30/30/20), and writes its polar light distribution chart as PNG.
/// Usage: PhotometryExample.exe file [out.png]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.Error.WriteLine("Usage: PhotometryExample.exe <photometry file> [output.png]");
			return 1;
		}

		var data = ImportModule.CreatePhotometryParser().Parse(args[0]);
		// The integrated flux is per 1000 lm of lamp flux for relative data; the intensity factor scales it to lm.
		Console.WriteLine($"{data.ArticleNumber}: luminaire flux {data.Calculations.IntegratedFluxes.Sum * data.Calculations.GetIntensityFactor():F0} lm");

		var cie = AnalyticsModule.CreateCieCalculator();
		Console.WriteLine($"CIE class:      {(cie.TryGetCIEClass(data, out var cieClass) ? cieClass : "-")}");
		Console.WriteLine($"Luminaire class: {cie.GetCIELuminaireClass(data)}");
		Console.WriteLine($"DIN class:      {(new DinMethod().TryGetDINClass(data, out var din) ? din : "-")}");
		Console.WriteLine($"BZ class:       {(new CibseMethod().TryGetBZClass(data, out var bz) ? bz : "-")}");

		var ugr = AnalyticsModule.CreateUgrCalculator(data, UgrShr.Shr025, 0).GetUgrTableResults();
		Console.WriteLine("UGR 4H x 2H, crosswise: " + string.Join(" ", ugr.UgrValues[ViewDirection.Crosswise].Take(5).Select(v => v.ToString("F1", CultureInfo.InvariantCulture))));

		var output = args.Length > 1 ? args[1] : Path.ChangeExtension(Path.GetFileName(args[0]), ".png");
		var chart = new PolarLdcChart(data, new PolarLdcSettings());
		File.WriteAllBytes(output, new BitmapRenderer(GfxFormat.PNG).SaveToByteArray(chart));
		Console.WriteLine($"Polar LDC written to {output}");
		return 0;
	}
}
