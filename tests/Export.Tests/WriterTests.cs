/*
 * Round-trip tests for the photometry writers. A generated EULUMDAT text is parsed, written out
 * again both as EULUMDAT and as Type C IES, and parsed back, so every check compares two parser
 * results rather than raw text. Ldt builds the input for any symmetry, lamp count and flux, and
 * Read runs the parser in the Lor return mode for all of them.
 */
using System.Globalization;
using System.Text;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Export.Enums;
using Xunit;
using ExportModule = Landeno.PhotometrySuite.Export.Module;

namespace Landeno.Tests.Export;

/// <summary>
/// The EULUMDAT and IES writers: each symmetry keeps its planes, relative and absolute data keep
/// their flux, and what they write reads back to the same distribution.
/// </summary>
public class WriterTests
{
	/// <summary>
	/// Parses from an ASCII byte stream, so test strings must hold only ASCII characters.
	/// </summary>
	private static IPhotometryData Read(string text) =>
		Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(new MemoryStream(Encoding.ASCII.GetBytes(text)));

	/// <summary>An EULUMDAT file with 12 planes at 30° and gamma 0° to 180° at 30°; every plane has its own values.</summary>
	private static string Ldt(int symmetry, int count, double flux)
	{
		// The number of stored C-planes for 12 planes at 30° depends on symmetry: 2 and 3 keep the
		// 7 planes of a half, 4 keeps the 4 of a quarter, and every other value gets all 12.
		var planes = symmetry switch { 2 => 7, 3 => 7, 4 => 4, _ => 12 };
		// Lamp count and flux sit at the lamp-set positions of the header. A negative count is
		// EULUMDAT's mark for absolute photometry, which the IES test uses.
		var header = new[] { "Landeno", "2", symmetry.ToString(), "12", "30", "7", "30", "R-2", "Panel", "P-1", "p.ldt", "2026", "600", "300", "50", "580", "280", "0", "0", "0", "0",
			"100", "75", "1", "0", "1", count.ToString(), "LED", flux.ToString(CultureInfo.InvariantCulture), "4000", "90", "30" };
		return string.Join("\r\n", header
			.Concat(Enumerable.Repeat("0.5", 10))
			.Concat(Enumerable.Range(0, 12).Select(c => (c * 30).ToString()))
			.Concat(Enumerable.Range(0, 7).Select(g => (g * 30).ToString()))
			.Concat(Enumerable.Range(0, planes * 7).Select(i => (i % 7 < 4 ? 400 - i % 7 * 90 + i / 7 * 10 : 0).ToString()))) + "\r\n";
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	public void EachSymmetryReadsBackFromLdtAndIes(int symmetry)
	{
		var original = Read(Ldt(symmetry, 1, 3000));

		foreach (var text in new[]
		{
			ExportModule.CreateLdtExport().ExportAsText(original, Encoding.ASCII),
			ExportModule.CreateIesExport(ReferenceSystem.TypeC).ExportAsText(original, Encoding.ASCII),
		})
		{
			var exported = Read(text);
			Assert.Equal((int)original.Symmetry, (int)exported.Symmetry);
			Assert.Equal(original.CAngles, exported.CAngles);
			Assert.Equal(original.GAngles, exported.GAngles);
			// Rounding to two places absorbs the digits lost when the writers format numbers as
			// text.
			Assert.Equal(original.Intensities.Select(i => Math.Round(i, 2)), exported.Intensities.Select(i => Math.Round(i, 2)));
			// The single lamp's 3000 lm must survive both formats, to three decimals.
			Assert.Equal(3000, exported.Equipments[0].LuminousFlux, 3);
		}
	}

	[Fact]
	public void IesKeepsLampsOfRelativeDataAndMarksAbsoluteData()
	{
		var relative = ExportModule.CreateIesExport(ReferenceSystem.TypeC).ExportAsText(Read(Ldt(0, 2, 3000)), Encoding.ASCII);
		var absolute = Read(Ldt(0, -1, 2400));

		// In the IES lamp line, 2 lamps at 1500 lm split the 3000 lm total, and 0.58 and 0.28 are
		// the 580 by 280 mm luminous area in metres.
		Assert.StartsWith("2 1500 1 7 13 1 2 0.58 0.28 0", relative.Split('\n').First(line => line.StartsWith("2 ")));
		var exported = Read(ExportModule.CreateIesExport(ReferenceSystem.TypeC).ExportAsText(absolute, Encoding.ASCII));
		Assert.True(exported.IsAbsolutePhotometry);
		Assert.Equal(-1, exported.Equipments[0].Count);
		// Each side is scaled by its own flux over 1000. The 2400 lm input must therefore match
		// whatever flux the IES file reports: a read value of 400 gives 960 on both sides.
		Assert.Equal(absolute.Intensities[0] * 2.4, exported.Intensities[0] * exported.Equipments[0].LuminousFlux / 1000, 1);
	}
}
