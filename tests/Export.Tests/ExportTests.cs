/*
 * Exports articles from a sample catalogue database and reads the results back; the database is
 * made anew for each test and deleted with its output folder in Dispose. LDT and IES files, a zip
 * holding both, and a TM-33 XML document are parsed again and compared with the sample LDT by
 * angles and intensities. Other tests save a polar diagram image and drive the folder browser
 * dialog through its Shown event.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using Tm33Document = Landeno.IESTM33.Model.IESTM33;
using Landeno.IESTM33.Parsing;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.Public;
using PhotometryExport;
using Structure;
using Xunit;

namespace Landeno.Tests.Export;

public class ExportTests : IDisposable
{
	/// <summary>
	/// xUnit creates a class instance for each test, so each test has its own database and folder.
	/// </summary>
	private readonly string _database = SampleCatalogue.Create();
	private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	public void Dispose()
	{
		System.IO.File.Delete(_database);
		if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
	}

	/// <summary>
	/// Parses any supported photometry content with the import module, in Lor return mode.
	/// </summary>
	private static IPhotometryData Read(byte[] content) =>
		Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Lor).Parse(new MemoryStream(content));

	/// <summary>
	/// Angles must match exactly, and intensities to one decimal place.
	/// </summary>
	private static void AssertSameDistribution(IPhotometryData expected, IPhotometryData actual)
	{
		Assert.Equal(expected.CAngles, actual.CAngles);
		Assert.Equal(expected.GAngles, actual.GAngles);
		Assert.Equal(expected.Intensities.Length, actual.Intensities.Length);
		for (var i = 0; i < expected.Intensities.Length; i++)
			Assert.Equal(expected.Intensities[i], actual.Intensities[i], 1);
	}

	[Fact]
	public void J55_ExportsTheArticlesPhotometryAsLdtAndIesThatReadBackToTheSameDistribution()
	{
		var original = Read(SampleCatalogue.Ldt);
		foreach (var (type, extension) in new[] { (PhotometryType.LDT, ".ldt"), (PhotometryType.IES, ".ies") })
		{
			var exporter = new PhotometryExporter(_database);
			// Article 1 is exported under the pattern <Article_Number>, hence the file name DL-1.
			var count = exporter.ExportPhotometries(new List<int> { 1 }, _folder, "Landeno", new PhotometryExportSettings { FileType = type, FileNamePattern = "<Article_Number>" });

			Assert.Empty(exporter.Errors);
			Assert.Equal(1, count);
			var exported = Read(System.IO.File.ReadAllBytes(Path.Combine(_folder, "DL-1" + extension)));
			AssertSameDistribution(original, exported);
			Assert.Equal(1000, exported.Equipments[0].LuminousFlux, 1);
		}
	}

	[Fact]
	public void J55_AnUnknownArticleIsReported_AndTheExporterStillExportsTheOthers()
	{
		var exporter = new PhotometryExporter(_database);
		var settings = new PhotometryExportSettings { FileType = PhotometryType.LDT, FileNamePattern = "<Article_Number>" };

		// Article 999 is not in the catalogue, so nothing is exported and the error is keyed by
		// its message.
		Assert.Equal(0, exporter.ExportPhotometries(new List<int> { 999 }, _folder, "Landeno", settings));
		Assert.Contains("Could not get Luminaire from FileCache.", exporter.Errors.Keys);
		// The same exporter then exports article 1.
		Assert.Equal(1, exporter.ExportPhotometries(new List<int> { 1 }, _folder, "Landeno", settings));
		Assert.True(System.IO.File.Exists(Path.Combine(_folder, "DL-1.ldt")));
	}

	[Fact]
	public void J55_ZipExportHoldsLdtAndIesOfTheArticle()
	{
		var dba = new DBA(_database);
		dba.OpenDBConnection();
		// The article is read while the connection is open, and the zip export runs after the
		// connection is closed.
		var article = dba.GetLuminaireUsingFileCache(1);
		dba.CloseDBConnection();
		var zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");

		new ZipPhotometryExport("Landeno").Export(new List<Article> { article }, zip);

		using (var file = new ZipFile(zip))
		{
			// Sorted, so the .ies entry comes before the .ldt entry.
			var names = file.Cast<ZipEntry>().Select(entry => entry.Name).OrderBy(name => name).ToList();
			Assert.Equal(2, names.Count);
			Assert.EndsWith(".ies", names[0]);
			Assert.EndsWith(".ldt", names[1]);
			var entry = file.GetEntry(names[1]);
			using var stream = new MemoryStream();
			file.GetInputStream(entry).CopyTo(stream);
			AssertSameDistribution(Read(SampleCatalogue.Ldt), Read(stream.ToArray()));
		}

		System.IO.File.Delete(zip);
	}

	[Fact]
	public void J55_SavesThePolarDiagramOfTheArticlesPhotometry()
	{
		var dba = new DBA(_database);
		dba.OpenDBConnection();
		var ldc = dba.GetFile(22, true);
		dba.CloseDBConnection();
		var tools = new PhotometricTools(ldc);
		// The folder is created and set as storage before SaveAsPolarDiagram, which returns only
		// the file name, starting with the file ID 22.
		tools.SetFileStorage(Directory.CreateDirectory(_folder).FullName);

		var name = tools.SaveAsPolarDiagram();

		Assert.Equal("22_dl1_POLAR.jpg", name, ignoreCase: true);
		using var image = System.Drawing.Image.FromFile(Path.Combine(_folder, name));
		Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, image.RawFormat);
		Assert.Equal(ImageSettings.PolarPhot, image.Size);
	}

	[Fact]
	public void J55_FolderBrowserOpensAndGivesBackTheChosenFolderAndFormat()
	{
		Directory.CreateDirectory(_folder);
		using var browser = new PhotometricFolderBrowser();
		// Shown fires once the modal dialog is visible. The handler fills the path, picks IES and
		// clicks OK, so ShowDialog returns without user input.
		browser.Shown += (_, _) =>
		{
			browser.Controls.Find("tbPath", true)[0].Text = _folder;
			((RadioButton)browser.Controls.Find("rdbIes", true)[0]).Checked = true;
			((Button)browser.Controls.Find("btnOK", true)[0]).PerformClick();
		};

		Assert.Equal(DialogResult.OK, browser.ShowDialog());
		Assert.Equal(_folder, browser.FolderPath);
		Assert.Equal(PhotometryType.IES, browser.PhotometryType);
	}

	[Fact]
	public void J46_TM33ExportOfTheArticleReadsBackWithItsIntensities()
	{
		var dba = new DBA(_database);
		dba.OpenDBConnection();
		var article = dba.GetLuminaireUsingFileCache(50);
		// The exporter uses the open connection, so the connection is closed only afterwards; the
		// call returns the number of files written.
		var count = new IESTM33Exporter(dba).ExportIESTM33s(article, Directory.CreateDirectory(_folder).FullName, "<Article_Number>");
		dba.CloseDBConnection();

		Assert.Equal(1, count);
		Tm33Document document;
		using (var stream = System.IO.File.OpenRead(Path.Combine(_folder, "DL-2.Xml")))
			document = (Tm33Document)new XmlSerializer(typeof(Tm33Document)).Deserialize(stream);
		Assert.Equal("Landeno", document.Header.Manufacturer);
		Assert.Equal("DL-2", document.Header.CatalogNumber);
		var emitter = Assert.Single(document.Emitter);
		Assert.Equal(1000m, emitter.LuminousData.LuminousFlux);
		var original = Read(SampleCatalogue.Ldt);
		var intensity = emitter.LuminousData.LuminousIntensity;
		Assert.Equal(original.CAngles.Length, intensity.NumberHorz);
		Assert.Equal(original.GAngles.Length, intensity.NumberVert);
		// NumberHorz counts the C angles and NumberVert the gamma angles, and IntData holds the
		// intensities as decimals in the same order.
		Assert.Equal(original.Intensities.Select(i => (decimal)i), intensity.IntData.Select(d => d.Value));
	}
}
