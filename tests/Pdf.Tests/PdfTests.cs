/*
 * Tests check the catalogue's PDF data sheet writers against a newly created sample catalogue
 * database. StandardPdf is used through IPdfCreator for article sheets and directly for lamp
 * sheets, and PdfCreator writes the article structure of one article. Each test reads articles or
 * lamps and writes the PDF inside a DbaConnectionScope. Most tests then read the file back with
 * SampleCatalogue.PdfText and look for expected strings. One test clears a private static field of
 * StandardPdf by reflection first, because a static value stays alive across CreatePdf calls
 * within the same process.
 */
using System.Reflection;
using Landeno.Infrastructure.Logging.Impl;
using PdfDocument.Model;
using PdfDocument.StructureArticle;
using PdfStandardDocument;
using Structure;
using Xunit;

namespace Landeno.Tests.Pdf;

public class PdfTests
{
	/// <summary>
	/// Each call returns a new unique path, so no test overwrites another test's output.
	/// </summary>
	private static string TempPdf() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

	[Fact]
	public void J56_StandardPdfWritesTheDataSheetOfTwoArticles()
	{
		var dba = new DBA(SampleCatalogue.Create());
		var pdf = TempPdf();
		using (new DbaConnectionScope(dba))
		{
			IPdfCreator creator = new StandardPdf();
			creator.Translation = new Translation { NoticeCreatedByDial = "Created with catalogue " };
			// Articles 1 and 20 are read in language 0. The asserted notice "Created with
			// catalogue 2026.1" is the translation's NoticeCreatedByDial text followed by the
			// fallback's DbVersion.
			creator.CreatePdf([dba.GetLuminaireUsingFileCache(1, 0), dba.GetLuminaireUsingFileCache(20, 0)], 0, dba, pdf,
				new ManuInfoFallback { Name = "Landeno Lighting", DbVersion = "2026.1", Logo = SampleCatalogue.Png(50, 20) });
			// A data sheet that can't be written reaches the caller instead of a missing file.
			Assert.Throws<DirectoryNotFoundException>(() => creator.CreatePdf([dba.GetLuminaireUsingFileCache(1, 0)], 0, dba,
				Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "sheet.pdf"), new ManuInfoFallback { Name = "Landeno Lighting" }));
		}

		var text = SampleCatalogue.PdfText(pdf);
		foreach (var shown in new[] { "Downlight Alpha", "DA-100", "Panel Beta", "PB-200", "Indoor", "200x200x100 mm", "1x LED 1000 | 10 W | 1000 lm 3000K", "Landeno Lighting", "Created with catalogue 2026.1" })
			Assert.Contains(shown, text);
	}

	[Fact]
	public void J56_StandardPdfNoticesSeveralLightDistributionsInNestedCombinations()
	{
		var dba = new DBA(SampleCatalogue.Create());
		// Leo builds a photometric geometry holding one file of category 2, with the file id set
		// to the geometry id plus 100.
		PhotometricGeometry Leo(int id) => new PhotometricGeometry { ID = id, Files = { new Structure.File { ID = id + 100, FileCategory = 2 } } };
		using (new DbaConnectionScope(dba))
		{
			var article = dba.GetLuminaireUsingFileCache(1, 0);
			// Geometry 98 goes in the new combination and geometry 99 one level down in a child
			// combination, so one of the light distributions is nested.
			article.GeometryCombis.Add(new GeometryCombi { Geometries = { Leo(98) }, GeometryCombis = { new GeometryCombi { Geometries = { Leo(99) } } } });
			new StandardPdf().CreatePdf([article], 0, dba, TempPdf(), new ManuInfoFallback { Name = "Landeno Lighting" });
			// The test checks the notice among the article's LangDepInfos rather than in the PDF
			// text.
			Assert.Contains(article.LangDepInfos, info => info.TypeName == "NoticeLdcDescription");
		}
	}

	[Fact]
	public void StandardPdfKeepsTheCallersStylesheetAndHidesGroups()
	{
		var dba = new DBA(SampleCatalogue.Create());
		var pdf = TempPdf();
		var style = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xsl");
		System.IO.File.WriteAllText(style, """
			<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
			  <xsl:template match="/"><Sheet><xsl:for-each select="//Article"><Line><xsl:value-of select="concat('Own ', Name, ' ', Group1, Group2)"/></Line></xsl:for-each></Sheet></xsl:template>
			</xsl:stylesheet>
			""");
		// The language is 2057 and the manufacturer info is null. DatasheetStylePath sends the
		// data sheet through the stylesheet written above.
		using (new DbaConnectionScope(dba))
			new StandardPdf("", "", "", "", "", "", "true", "false") { DatasheetStylePath = style }
				.CreatePdf([dba.GetLuminaireUsingFileCache(1, 0)], 2057, dba, pdf, null);

		// After writing, the caller's stylesheet file must still exist.
		Assert.True(System.IO.File.Exists(style));
		// The stylesheet writes "Own", the name, a space, then Group1 and Group2 with nothing
		// between them, so the expected text ends at "Downlights".
		Assert.Contains("Own Downlight Alpha Downlights", SampleCatalogue.PdfText(pdf));
	}

	[Fact]
	public void StandardPdfWritesALampDataSheetWithoutAnArticleSheetBefore()
	{
		// A fresh process: no article list from an earlier CreatePdf.
		typeof(StandardPdf).GetField("_articles", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		var dba = new DBA(SampleCatalogue.Create());
		var pdf = TempPdf();
		using (new DbaConnectionScope(dba))
		{
			var lamp = dba.GetLampUsingFileCache(13, 0);
			// Length and Width are both set to 0.05. The asserted text "): 50x0 mm" shows 50, that
			// is 0.05 × 1000, as the first dimension and 0 as the second.
			lamp.LampData.Length = lamp.LampData.Width = 0.05;
			lamp.LampData.Shape = 2;
			new StandardPdf().CreateLampPdf([lamp], 0, dba, pdf, new ManuInfoFallback { Name = "Landeno Lighting" });
		}

		var text = SampleCatalogue.PdfText(pdf);
		foreach (var shown in new[] { "LED 1000", "Luminous flux: 1000 lm", "Power: 10 W", "): 50x0 mm", "Landeno Lighting" })
			Assert.Contains(shown, text);
	}

	[Fact]
	public void J56_PdfCreatorWritesTheArticleStructureOfOneArticle()
	{
		var dba = new DBA(SampleCatalogue.Create());
		var errors = new List<string>();
		// Every line the logger receives goes into errors. The test expects none for article 1 and
		// one specific message for article 20.
		var creator = new PdfCreator(dba, new PdfManufacturerInfo { Name = "Landeno Lighting" }, new CallbackLogger("pdf", line => errors.Add(line)));
		var pdf = TempPdf();
		var withoutGroups = TempPdf();
		using (new DbaConnectionScope(dba))
		{
			creator.CreatePdf(dba.GetLuminaireUsingFileCache(1, 0), 0, pdf);
			Assert.Empty(errors);
			// Article 20 has no group of subtype 8: the fill stops there, is logged, and the sheet still comes.
			creator.CreatePdf(dba.GetLuminaireUsingFileCache(20, 0), 0, withoutGroups);
		}

		var text = SampleCatalogue.PdfText(pdf);
		foreach (var shown in new[] { "Downlight Alpha", "DA-100", "Indoor | Downlights", "Recessed ceiling", "IP44", "IK08", "200x150x100 mm", "1x LED 1000", "12W ", "1000lm ", "3000K", "Landeno Lighting" })
			Assert.Contains(shown, text);
		// The article picture and the polar LDC, drawn at 3000 x 3000.
		var raw = System.IO.File.ReadAllText(pdf, System.Text.Encoding.GetEncoding(28591));
		Assert.Contains("/Width 400/Height 300", raw);
		Assert.Contains("/Width 3000/Height 3000", raw);
		// Even though the fill failed for article 20, its number still appears in the written
		// sheet.
		Assert.Contains("PB-200", SampleCatalogue.PdfText(withoutGroups));
		Assert.Contains(errors, error => error.Contains("Can't create PdfArticle for article 20"));
	}
}
