/*
 * Drives the offline plug-in end to end against one installed sample catalogue: start-up,
 * configuration checks, language choice, search, result table, article details, exports and update
 * checks. All tests share the static controllers of ControllerLocator and the thread cultures.
 * Each test therefore first forces Started, so installation and loading happen once. Tests that
 * change configuration, language or cultures restore them in finally blocks, so later tests see
 * the start-up values.
 */
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Text;
using Landeno.Catalogues.Update;
using Landeno.Catalogues.UpdateDetection;
using Landeno.PlugInComponents.Model;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.DataAccess;
using StandardOfflinePlugin.Export;
using StandardOfflinePlugin.Impl.Validation;
using StandardOfflinePlugin.Models;
using StandardOfflinePlugin.Resources;
using StandardOfflinePlugin.ViewModels;
using Newtonsoft.Json;
using StandardOfflinePlugin.Search;
using StandardOfflinePlugin.Services;
using StandardOfflinePlugin.Translations.Repository;
using Landeno.Tests.UpdateDetection;
using Structure.RalneRen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Landeno.Tests.OfflinePlugin;

public class OfflinePluginTests
{
	/// <summary>
	/// The program's start as App runs it, once: RalneRen asks for German. The configuration is read
	/// from the program's resource as ReadConfiguration reads it (that method also holds a WPF message
	/// box, which Mono cannot compile).
	/// </summary>
	static readonly Lazy<string> Started = new(() =>
	{
		var folder = SampleCatalogue.Install("Indoor");
		ReadConfiguration();
		// The catalogue is installed and the configuration read before Load runs. Load receives
		// the host arguments, here the language code 1031.
		CatalogueStart.Load(["1031"]);
		return folder;
	});

	/// <summary>
	/// Replaces the whole configuration with a fresh object deserialised from the embedded
	/// resource, which discards any earlier changes.
	/// </summary>
	static void ReadConfiguration() => ControllerLocator.ConfigurationController.Configuration =
		JsonConvert.DeserializeObject<ConfigurationModel>(Encoding.UTF8.GetString(Resource.configuration));

	static ConfigurationModel Config => ControllerLocator.ConfigurationController.Configuration;

	[Fact]
	public void J58_StartReadsTheConfigurationChoosesTheLanguageAndLoadsDatabasesAndProducts()
	{
		var folder = Started.Value;
		var dataAccess = ControllerLocator.DataAccessController.DataBaseAccess;

		Assert.Equal("Example Vendor", Config.ManufacturerName);
		Assert.Equal(["Article_DCMountingPlace", "Article_DCMountingType", "Article_DCControlable", "Lamp_Power", "Equipment_NrLamps"], Config.SearchCriteria);
		Assert.Equal(1031, ControllerLocator.LanguageController.Lcid);
		Assert.Equal("de-DE", CultureInfo.CurrentUICulture.Name);
		Assert.Equal("Gefunden", ResourceRepository.FoundText);
		Assert.Equal("Indoor", Assert.Single(dataAccess.Databases).Label);
		Assert.Equal(folder, dataAccess.CurrentDatabase.FolderPath);
		Assert.Equal(new DateTime(2026, 3, 1), dataAccess.CurrentDatabase.TimeStamp);
		Assert.Equal("http://127.0.0.1:1/CatalogueUpdateInformation.bin", dataAccess.CatalogueInfo.CatalogueUpdateInfo);
		// The products come from the language-neutral search table (no SearchTable(1031).zip).
		Assert.Equal(["Downlight", "Downlight 2"], dataAccess.Articles.Values.OrderBy(a => a.NodeId).Select(a => a.Name));
		Assert.Equal(["Downlights", "Spots"], dataAccess.Groups["Group1"].Elements.Values.Select(e => e.Name).OrderBy(n => n));
	}

	[Fact]
	public void J58_BadConfigurationsAreRejected()
	{
		_ = Started.Value;
		// Keeps the configuration in use so the finally block can put it back after the rejected
		// variants.
		var good = Config;
		try
		{
			// Each call reloads a fresh configuration and applies one change, so changes never
			// accumulate between cases.
			ConfigurationModel With(Action<ConfigurationModel> change)
			{
				ReadConfiguration();
				change(Config);
				return Config;
			}
			// Expects InvalidConfigException with a message containing the given text; an empty
			// text only checks that it throws.
			void Rejected(Action<ConfigurationModel> change, string message)
			{
				With(change);
				Assert.Contains(message, Assert.Throws<InvalidConfigException>(() => ControllerLocator.ConfigurationController.ValidateConfiguration()).Message);
			}

			// The unchanged configuration must validate, which shows that each rejection below
			// comes from its single change.
			With(c => { });
			ControllerLocator.ConfigurationController.ValidateConfiguration();
			Rejected(c => c.EnableRegions = true, "");
			Rejected(c => c.DefaultLanguage = 1036, "1036");
			Rejected(c => c.SearchCriteria.Add("Article_Colour"), "Article_Colour");
			Rejected(c => c.ResultListOutput.Add("Lamp_Beam"), "Lamp_Beam");
			Rejected(c => c.ResultListOrderedBy = "Lamp_Flux", "Lamp_Flux");
			Rejected(c => c.Languages.Clear(), "");
		}
		finally
		{
			ControllerLocator.ConfigurationController.Configuration = good;
		}
	}

	[Fact]
	public void J58_LanguageFromTheHostIfConfiguredElseEnglish()
	{
		_ = Started.Value;
		var saved = (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
		var language = ControllerLocator.LanguageController;
		try
		{
			language.ChooseLanguage(["2057"]);
			Assert.Equal("en-GB", CultureInfo.CurrentCulture.Name);
			// An unsupported code (1036) leaves the previous choice of 2057 in place.
			language.ChooseLanguage(["1036"]);
			Assert.Equal(2057, language.Lcid);
			// With no argument, the language is taken from the current culture, here 1031.
			CultureInfo.CurrentCulture = new CultureInfo(1031);
			language.ChooseLanguage([]);
			Assert.Equal(1031, language.Lcid);
			// An argument that is not a number falls back to 2057.
			language.ChooseLanguage(["de"]);
			Assert.Equal(2057, language.Lcid);
		}
		finally
		{
			// Lcid goes back to 1031, the start-up choice, so other tests keep the German texts.
			language.Lcid = 1031;
			(CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = saved;
		}
	}

	static DatabaseAccess DataAccess => ControllerLocator.DataAccessController.DataBaseAccess;

	static List<Article> Articles => DataAccess.Articles.Values.OrderBy(a => a.NodeId).ToList();

	[Fact]
	public void J58_SearchValuesFilterTheArticlesIntoTheResultTable()
	{
		_ = Started.Value;
		var engine = new SearchEngine(enableRegions: true);

		// The boxes of the search page: the configured criteria with "*" first, numbers sorted as numbers.
		var values = CatalogueCache.GetDefaultSearchValues(engine, Articles);
		Assert.Equal(["*", "Ceiling", "Wall"], values["Article_DCMountingPlace"]);
		Assert.Equal(["*", "DALI"], values["Article_DCControlable"]);
		Assert.Equal(["*", "10", "25"], values["Lamp_Power"]);
		Assert.Equal(["*", "1", "2"], values["Equipment_NrLamps"]);

		// With every criterion at "*", both articles match. Narrowing Lamp_Power to 25 leaves one,
		// and adding Ceiling as mounting place leaves none.
		var selected = Config.SearchCriteria.ToDictionary(c => c, c => "*");
		Assert.Equal(2, engine.FilterArticles(Articles, selected).Count);
		selected["Lamp_Power"] = "25";
		var found = engine.FilterArticles(Articles, selected);
		Assert.Equal("Downlight 2", Assert.Single(found).Name);
		selected["Article_DCMountingPlace"] = "Ceiling";
		Assert.Empty(engine.FilterArticles(Articles, selected));

		var builder = new ResultListBuilder(ControllerLocator.LoggingController.Factory);
		// Each row starts with the article id (1 and 50 here), followed by the configured output
		// columns. DefaultView applies the sort string built from ResultListOrderedBy in ascending
		// order.
		var table = builder.BuildDataTable(Articles, Config.ResultListOutput, builder.BuildSortageString(Config.ResultListOrderedBy, "asc"));
		Assert.Equal(6, table.Columns.Count);
		var rows = table.DefaultView.Cast<DataRowView>().Select(r => r.Row.ItemArray.Select(v => v.ToString())).ToList();
		Assert.Equal(["1", "Downlight", "DL-1", "10", "1", "Downlights"], rows[0]);
		Assert.Equal(["50", "Downlight 2", "DL-2"], rows[1].Take(3));
	}

	[Fact]
	public void J58_ArticleDetailsComeFromTheStructureAndTheDatabase()
	{
		_ = Started.Value;
		var spot = DataAccess.Articles[50];

		Assert.Equal([10.0, 25.0], spot.Lamps.Select(l => l.Power));
		// A lamp used by two articles is the same object in both, not a copy per article.
		Assert.Same(DataAccess.Articles[1].Lamps[0], spot.Lamps[0]);
		Assert.Equal(2, spot.Equipments.Single().NrLamps);
		Assert.Equal("IP44", spot.AdditionalInfos["AdditionalText1"]);
		// Article 50's description is detected as rich text and article 1's as HTML, so both text
		// kinds are covered.
		Assert.Equal(TextValidator.TextType.Richtext, new TextValidator().DetectTextType(spot.DescriptionText));
		Assert.Equal(TextValidator.TextType.Html, new TextValidator().DetectTextType(DataAccess.Articles[1].DescriptionText));

		// The picture and light distribution ids name files of the catalogue database.
		DataAccess.Dba.OpenDBConnection();
		Assert.True(DataAccess.DoesFileExistInDb(spot.Ldc));
		Assert.False(DataAccess.DoesFileExistInDb(999));
		DataAccess.Dba.CloseDBConnection();
	}

	[Fact]
	public void J58_ExportsPhotometryPdfAndSendsToRalneren()
	{
		_ = Started.Value;
		var exporter = new Exporter(DataAccess.Dba, ControllerLocator.LoggingController.Factory);

		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		// The configured pattern yields names made of a fixed prefix and the article number.
		// ExportPhotometry returns the number of files written, one LDT per article.
		var pattern = exporter.BuildPhotometryFileNamePattern(Config.FileNamePatternPhotometryExport);
		Assert.Equal(2, exporter.ExportPhotometry(Articles, 1031, Config.ManufacturerName, pattern, folder, PhotometryExport.PhotometryType.LDT));
		Assert.Equal(["Landeno_DL-1.ldt", "Landeno_DL-2.ldt"], Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));

		// Old PDFs are deleted first, so the file checked below is the one this call wrote. They
		// are deleted again afterwards to show the cleanup removes it.
		exporter.DeleteOldPdfFiles(Config.ManufacturerName);
		exporter.ExportPdf(Articles, 1031, Config.ManufacturerName, ResourceRepository.ManufacturerEmail, ResourceRepository.ManufacturerWebsite,
			ResourceRepository.ManufacturerPDFInformation, ResourceRepository.VersionText, ManufacturerPictures.PDFLogoSVG, "Arial");
		var pdf = Path.Combine(Path.GetTempPath(), "TmpPdfOutput", "Example Vendor.pdf");
		Assert.StartsWith("%PDF", File.ReadAllText(pdf));
		exporter.DeleteOldPdfFiles(Config.ManufacturerName);
		Assert.False(File.Exists(pdf));

		// Sending article 1 leaves one luminaire file named after the article in the host project.
		exporter.SendToRalneren(1);
		Assert.Equal(["Downlight.uld"], RalneRenHost.ProjectLuminaires().Select(Path.GetFileName));
	}

	[Fact]
	public void J58_UpdatePageStartsItsCheckAndKeepsTheGuiWithoutAnUpdater()
	{
		_ = Started.Value;
		var page = new UpdatePageViewModel();
		var toggles = 0;
		// Counts loading toggles: one when the page disables itself for the check, and one when it
		// enables itself again.
		page.LoadingToggled += () => toggles++;

		Assert.True(page.IsGuiEnabled);
		Assert.Equal(ResourceRepository.NoUpdateAvailable, page.DatabaseUpdateLinkLabel);
		page.DatabaseUpdateCommand.Execute(new UpdateInfo { Path = DataAccess.CurrentDatabase.FilePath, UpdateIndexUrl = DataAccess.CurrentDatabase.UpdateIndexUrl });
		// The updater is not installed: the page is disabled and enabled again.
		Assert.Equal(2, toggles);
		Assert.True(page.IsGuiEnabled);
		page.AbortUpdateCheck();
	}

	[Fact]
	public void J58_UpdateCheckRunsWithTheVersionTheBuiltPluginReports()
	{
		// Application.ProductVersion of the running plug-in is its informational version.
		var version = typeof(UpdatePageViewModel).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
		using var server = new IndexServer();
		var index = new CatalogueDatabaseUpdateIndex();
		// The index offers one update needing catalogue version 1.0 or later, and the release file
		// announces 99.0.
		index.Updates.Add(new CatalogueDatabaseUpdateInformation { Timestamp = 2, MinimumCatalogueVersion = "1.0" });
		server.Add("/index.bin", index);
		server.Add("/release.bin", new CatalogueUpdateReleaseInformation { Version = "99.0" });

		var detector = new UriBasedUpdateDetector(server.Uri + "index.bin", server.Uri + "release.bin", new DxbMetadataReader(IndexServer.Catalogue(1)), version);
		// Every check result is true, meaning an update is reported. The next assertion confirms
		// 99.0 is above the built version, so the expectation holds.
		Assert.Equal(new bool?[] { true }, IndexServer.Check(detector).Distinct());
		Assert.True(new Version("99.0") > new Version(version));
	}
}
