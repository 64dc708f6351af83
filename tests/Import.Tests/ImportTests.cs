using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Import;
using Landeno.PhotometrySuite.Import.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Xunit;

namespace Landeno.Tests.Import;

/// <summary>
/// The files under Data/ are written by the formats' specifications; all imports go through
/// Import.Module as the callers use it. Expected fluxes are the zonal sums of the given values:
/// a value constant over a C plane of width ΔC gives ΔC·(cos γ1 − cos γ2) per gamma range.
/// </summary>
public class ImportTests
{
	private static string PathOf(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);

	private static IPhotometryData Parse(string name) => Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(PathOf(name));

	/// <summary>The file's lines with line <paramref name="index"/> replaced, as a stream.</summary>
	private static MemoryStream WithLine(string name, int index, string line)
	{
		var lines = File.ReadAllLines(PathOf(name));
		lines[index] = line;
		return new MemoryStream(Encoding.ASCII.GetBytes(string.Join("\r\n", lines) + "\r\n"));
	}

	private static double I(IPhotometryData data, double c, double g) => data.Calculations.GetIntensity(InterpolationType.Linear, c, g);

	[Fact]
	public void J01_DetectsTypeByExtensionAndByContent()
	{
		var detector = Module.CreateFileTypeDetector();
		Assert.Same(detector, Module.CreateFileTypeDetector());

		Assert.Equal(PhotometryFileType.Eulumdat, detector.GetPhotometryTypeByExtension("a.LDT"));
		Assert.Equal(PhotometryFileType.Eulumdat, detector.GetPhotometryTypeByExtension("a.eld"));
		Assert.Equal(PhotometryFileType.Eulumdat2, detector.GetPhotometryTypeByExtension("a.elx"));
		Assert.Equal(PhotometryFileType.Ies, detector.GetPhotometryTypeByExtension("a.ies"));
		Assert.Equal(PhotometryFileType.CibseTm14, detector.GetPhotometryTypeByExtension("a.cib"));
		Assert.Equal(PhotometryFileType.UnknownPhotometryType, detector.GetPhotometryTypeByExtension("a.ltl"));

		PhotometryFileType ByContent(string name) => detector.GetPhotometryTypeByContent(new MemoryStream(File.ReadAllBytes(PathOf(name))));
		Assert.Equal(PhotometryFileType.Eulumdat, ByContent("c0c180.ldt"));
		Assert.Equal(PhotometryFileType.Eulumdat2, ByContent("panel.elx"));
		Assert.Equal(PhotometryFileType.Ies, ByContent("typec.ies"));
		Assert.Equal(PhotometryFileType.CibseTm14, ByContent("downlight.cib"));
		Assert.Equal(PhotometryFileType.Ltli, ByContent("globe.ltl"));
		// EULUMDAT is found by its structure: a number of C planes (line 4) that is no number fails it.
		Assert.Equal(PhotometryFileType.UnknownPhotometryType, detector.GetPhotometryTypeByContent(WithLine("c0c180.ldt", 3, "four")));
	}

	[Fact]
	public void J02_ReadsEulumdatWithC0C180Symmetry()
	{
		var data = Parse("c0c180.ldt");

		Assert.Equal(LdtSymmetry.C0_C180, data.Symmetry);
		Assert.Equal(new double[] { 0, 90, 180, 270 }, data.CAngles);
		Assert.Equal(new double[] { 0, 45, 90, 135, 180 }, data.GAngles);
		// The file holds C0, C90 and C180; C270 mirrors C90.
		Assert.Equal(new double[] { 100, 100, 100, 100, 100, 60, 60, 60, 60, 60, 20, 20, 20, 20, 20, 60, 60, 60, 60, 60 }, data.Intensities);
		Assert.Equal(60, I(data, 270, 45), 6);
		Assert.Equal(120, I(data, 270, 45) * data.Calculations.GetIntensityFactor(), 6);
		// (100 + 60 + 20 + 60) · π/2 · 2 = 240π lm/klm, half of it downwards.
		Assert.Equal(240 * Math.PI, data.Calculations.IntegratedFluxes.Sum, 6);
		Assert.Equal(0.24 * Math.PI, data.LightOutputRatio, 6);
		Assert.Equal(0.5, data.DownwardFluxFraction, 6);

		var lamps = data.Equipments.Single();
		Assert.Equal((1, "LED", 2000.0, "3000", 80, 25.0), (lamps.Count, lamps.LampName, lamps.LuminousFlux, lamps.CCT, lamps.CRI, lamps.ConnectedLoad));
		Assert.Equal(("Acme", "Panel 600", "P600", "R-2026-01"), (data.ChangeModel.Manufacturer, data.ChangeModel.ProductName, data.ChangeModel.ProductNumber, data.ChangeModel.Metadata.ReportNumber));
		Assert.Equal(600, data.LuminaireLength);
	}

	[Theory]
	[InlineData("0", 100, 60, 20, 40)]
	[InlineData("x", 100, 60, 20, 40)] // no symmetry read: all planes
	[InlineData("1", 100, 100, 100, 100)]
	[InlineData("3", 60, 20, 60, 100)] // the file's blocks are C270, C0, C90
	[InlineData("4", 100, 60, 100, 60)]
	public void J02_ReadsThePlanesTheSymmetryIndicatorNames(string isym, double c0, double c90, double c180, double c270)
	{
		// nosym.ldt holds four planes: 100 (C0), 60 (C90), 20 (C180), 40 (C270) cd/klm.
		var data = Module.CreatePhotometryParser().Parse(WithLine("nosym.ldt", 2, isym));

		Assert.Equal(new[] { c0, c90, c180, c270 }, new double[] { 0, 90, 180, 270 }.Select(c => I(data, c, 45)).ToArray());
	}

	[Fact]
	public void J03_ReadsIesTypeCWithAbsolutePhotometry()
	{
		var data = Parse("typec.ies");

		// 200 cd over the lower hemisphere: 2π · 200 = 400π lm, given as -1 lumens per lamp.
		Assert.True(data.IsAbsolutePhotometry);
		Assert.Equal(-1, data.Equipments[0].Count);
		Assert.Equal(400 * Math.PI, data.Equipments[0].LuminousFlux, 6);
		Assert.Equal(400 * Math.PI, data.Calculations.IntegratedFluxes.Sum, 6);
		Assert.Equal(new double[] { 0, 45, 90 }, data.GAngles);
		Assert.Equal(24, data.CAngles.Length);
		Assert.Equal(200, I(data, 135, 45), 6);
		Assert.Equal(200 / (0.4 * Math.PI), data.Intensities[0], 6);
		Assert.Equal(1, data.LightOutputRatio, 6);
		Assert.Equal(("Acme", "Downlight", "T-17", 20.0, 100.0), (data.ChangeModel.Manufacturer, data.ChangeModel.ProductName, data.ChangeModel.Metadata.ReportNumber, data.Equipments[0].ConnectedLoad, data.LuminaireLength));
	}

	[Fact]
	public void J03_ConvertsIesTypeBToTypeC()
	{
		// A Lambertian source I = 1000 cos H cos V given on one quadrant of type B angles
		// (V 0..90 by 15°, H 0..90 by 30°) is 1000 cos γ in type C on every C plane.
		var data = Parse("typeb.ies");

		Assert.Equal(Enumerable.Range(0, 7).Select(i => i * 15.0), data.GAngles);
		Assert.Equal(Enumerable.Range(0, 24).Select(i => i * 15.0), data.CAngles);
		foreach (var c in new double[] { 0, 90, 180, 270 })
		{
			Assert.Equal(new[] { 1000, 866.03, 500, 0 }, new double[] { 0, 30, 60, 90 }.Select(g => Math.Round(I(data, c, g), 2)).ToArray());
		}

		// C270 γ75 is H -75, V 0: half way between H -90 (0) and H -60 (500).
		Assert.Equal(250, I(data, 270, 75), 2);
		// π · 1000 lm/klm, less what the grid loses.
		Assert.InRange(data.Calculations.IntegratedFluxes.Sum, 0.9 * Math.PI * 1000, Math.PI * 1000);

		// The same source given on V 0..90 and on both horizontal sides, H -90..90.
		var v = new[] { 1000, 965.93, 866.03, 707.11, 500, 258.82, 0 };
		var text = string.Join("\r\n", File.ReadAllLines(PathOf("typeb.ies")).Take(6)).Replace(" 7 4 ", " 7 7 ") + "\r\n-90 -60 -30 0 30 60 90\r\n"
			+ string.Concat(new[] { 0, 0.5, 0.866025, 1, 0.866025, 0.5, 0 }.Select(h => string.Join(" ", v.Select(x => (x * h).ToString(CultureInfo.InvariantCulture))) + "\r\n"));
		var twoSided = Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(new MemoryStream(Encoding.ASCII.GetBytes(text)));
		Assert.InRange(twoSided.Calculations.IntegratedFluxes.Sum, 0.9 * Math.PI * 1000, Math.PI * 1000);
	}

	[Fact]
	public void J04_ReadsCibseTm14()
	{
		var data = Parse("downlight.cib");

		Assert.Equal(new double[] { 0, 45, 90 }, data.GAngles);
		Assert.All(data.Intensities, i => Assert.Equal(100, i));
		Assert.Equal(200 * Math.PI, data.Calculations.IntegratedFluxes.Sum, 6);
		Assert.Equal(("CAT-42", "Downlight", "LED module", 1000.0, 20.0), (data.ChangeModel.ProductNumber, data.ChangeModel.ProductName, data.Equipments[0].LampName, data.Equipments[0].LuminousFlux, data.Equipments[0].ConnectedLoad));
		// Dimensions are in feet.
		Assert.Equal(304.8, data.LuminaireWidth, 6);
		Assert.Equal(609.6, data.LuminaireLength, 6);
		// A luminous box of 0.5 ft² in the luminaire's proportion: 0.5 ft wide, 1 ft long.
		Assert.Equal((152.4, 304.8), (Math.Round(data.LeoWidth, 6), Math.Round(data.LeoLength, 6)));
	}

	[Fact]
	public void J05_ReadsLtli()
	{
		var data = Parse("globe.ltl");

		Assert.Equal(new double[] { 0, 45, 90 }, data.GAngles);
		Assert.Equal(24, data.CAngles.Length);
		Assert.All(data.Intensities, i => Assert.Equal(100, i));
		Assert.Equal(200 * Math.PI, data.Calculations.IntegratedFluxes.Sum, 6);
		Assert.Equal(("4711", "Acme", "Globe", "LED", 1000.0), (data.ChangeModel.Metadata.ReportNumber, data.ChangeModel.Manufacturer, data.ChangeModel.ProductName, data.Equipments[0].LampName, data.Equipments[0].LuminousFlux));
		// A labelled line keeps the text after its colon.
		Assert.Equal("Acme Ltli", Module.CreatePhotometryParser().Parse(WithLine("globe.ltl", 2, "Manufacturer: Acme Ltli")).ChangeModel.Manufacturer);
		// Luminous opening in cm.
		Assert.Equal(100, data.LeoLength);
	}

	[Fact]
	public void J06_ReadsEulumdat2TagsAndItsTextFiles()
	{
		var data = Parse("panel.elx");
		var model = data.ChangeModel;

		Assert.Equal(("Acme", "Panels", "54", ElxShape.Square), (model.Manufacturer, model.ProductFamily, model.ElxIngressProtection, model.ElxShape));
		Assert.Equal(ElxSymmetry.VerticalAxis, model.Leos[0].Photometry.ElxSymmetry);
		Assert.Equal("Recessed LED panel.\r\n", model.DescriptionText[new CultureInfo("en-GB")]);
		Assert.Equal(PathOf("P100.DXF"), model.DrawingFilename);
		Assert.Equal(new double[] { 0, 45, 90 }, data.GAngles);
		Assert.Equal(200 * Math.PI, data.Calculations.IntegratedFluxes.Sum, 6);
		Assert.Equal(2000, data.Equipments[0].LuminousFlux);

		// An empty coded value and a one-letter code give no class, and the tags after them are read.
		var coded = Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(WithLine("panel.elx", 0, "EULUMDAT/2;LCGR=S;LMPS=;LFLD=D;LSHP=Q")).ChangeModel;
		Assert.Equal((0, 0, ElxShape.Square), (coded.ElxControlGear, coded.ElxMountingPosition, coded.ElxShape));
	}

	[Fact]
	public void J07_ReadsSpectrumThroughTheColourmetryParser()
	{
		var culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			var data = Module.CreateColourmetryParser().Parse(PathOf("led.spd"));

			Spectrum spectrum = data.Equipments[0].Spectrum;
			Assert.Equal(new double[] { 380, 480, 580, 680 }, spectrum.Wavelengths);
			Assert.Equal(new[] { 0.1, 0.75, 1, 0.25 }, spectrum.EmissionValues);

			// The same parser reads a second file into a new result: the first keeps its spectrum,
			// and the second, whose first row does not parse, takes none of it.
			var parser = Module.CreateColourmetryParser();
			var first = parser.Parse(PathOf("led.spd"));
			var second = parser.Parse(new MemoryStream(Encoding.ASCII.GetBytes("400 x\r\n")));
			Assert.NotSame(first, second);
			Spectrum kept = first.Equipments[0].Spectrum, none = second.Equipments[0].Spectrum;
			Assert.Equal(new double[] { 380, 480, 580, 680 }, kept.Wavelengths);
			Assert.NotEqual(new double[] { 380, 480, 580, 680 }, none?.Wavelengths);
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}

	[Fact]
	public void J08_CombinesTwoDataSets()
	{
		var parser = Module.CreatePhotometryParser();
		var first = parser.Parse(PathOf("c0c180.ldt"));
		var second = parser.Parse(PathOf("c0c180.ldt"));

		// Two equal luminaires on the lamp flux of the first: every intensity doubles.
		var sum = parser.Combine(first, second, 90, 45, false, true);

		Assert.Equal(new double[] { 0, 90, 180, 270 }, sum.CAngles);
		Assert.Equal(new double[] { 0, 45, 90, 135, 180 }, sum.GAngles);
		Assert.Equal(first.Intensities.Select(i => 2 * i), sum.Intensities);
		Assert.Equal(480 * Math.PI, sum.Calculations.IntegratedFluxes.Sum, 6);
		Assert.Equal((2000.0, 50.0), (sum.Equipments[0].LuminousFlux, sum.Equipments[0].ConnectedLoad));
		Assert.Equal(100, I(first, 0, 0));
	}

	[Fact]
	public void MalformedFilesEndInTheParsersMessageOrException()
	{
		// Too few IES header values: a message, and the empty result fails the flux check.
		var parser = Module.CreatePhotometryParser();
		var ex = Assert.Throws<ParserException>(() => parser.Parse(PathOf("broken.ies")));
		Assert.IsType<LuminaireFluxIsZeroException>(ex.InnerException);
		Assert.Contains(parser.Data.MsgHandler.Messages, m => m.MessageType == MessageType.Error && m.Message.Contains("Missing tags!"));

		parser.AllowLuminousFluxZero(true);
		Assert.Equal(0, parser.Parse(PathOf("broken.ies")).Calculations.IntegratedFluxes.Sum);

		// C planes 0, 90, 180, 270 declared 30° apart, checked on request.
		var ldt = Assert.Throws<LdtParserException>(() => parser.Parse(WithLine("c0c180.ldt", 4, "30"), Validate.CAngles));
		Assert.IsType<CAnglesException>(ldt.InnerException);

		Assert.Null(parser.Parse(PathOf("missing.ldt")));
		Assert.Contains(parser.Data.MsgHandler.Messages, m => m.MessageType == MessageType.Error);
	}

	[Fact]
	public void J03_SkipsTiltDataSpreadOverSeveralLines()
	{
		// TILT=INCLUDE: geometry 1, 7 pairs, the angles and the factors each wrapped over two lines.
		var lines = File.ReadAllLines(PathOf("typec.ies")).ToList();
		var tilt = lines.IndexOf("TILT=NONE");
		lines[tilt] = "TILT=INCLUDE";
		lines.InsertRange(tilt + 1, new[] { "1", "7", "0 15 30 45", "60 75 90", "1 1 1 1", "1 1 1" });
		var data = Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(new MemoryStream(Encoding.ASCII.GetBytes(string.Join("\r\n", lines) + "\r\n")));

		Assert.Equal(-1, data.Equipments[0].Count);
		Assert.Equal(new double[] { 0, 45, 90 }, data.GAngles);
		Assert.Equal(400 * Math.PI, data.Calculations.IntegratedFluxes.Sum, 6);
	}

	[Fact]
	public void J06_ReadsTheLuminairesLinesOfASharedLatin1TextFile()
	{
		var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
		try
		{
			// "NAME/CODE": the text file is NAME_<language>.DTX, and only the lines holding CODE belong to this luminaire.
			var lines = File.ReadAllLines(PathOf("panel.elx"));
			lines[7] = "LDTX=RANGE.DTX/P600";
			File.WriteAllLines(Path.Combine(folder, "panel.elx"), lines);
			File.WriteAllText(Path.Combine(folder, "RANGE_D.DTX"), "P300 Anbauleuchte\r\nP600 Einbauleuchte für Decken\r\n", Encoding.GetEncoding("ISO-8859-1"));

			var data = Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(Path.Combine(folder, "panel.elx"));

			Assert.Equal("Einbauleuchte für Decken", data.ChangeModel.DescriptionText[new CultureInfo("de-DE")].TrimEnd());
		}
		finally
		{
			Directory.Delete(folder, true);
		}
	}
}
