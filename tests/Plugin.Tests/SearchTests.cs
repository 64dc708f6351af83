/*
 * Tests run the offline plug-in's SearchEngine and ResultListBuilder over the three in-memory
 * sample articles. GetSearchValues lists the choices for each criterion, and FilterArticles
 * narrows the articles by the chosen values. BuildDataTable then turns the found articles into a
 * table with translated headers and an optional sort. xUnit creates a new class instance for every
 * test, so the constructor sets the culture to 2057 and loads its translations before each test.
 */
using System.Data;
using System.Globalization;
using Landeno.Infrastructure.Logging.Impl;
using StandardOfflinePlugin.Search;
using StandardOfflinePlugin.Translations.Repository;
using Xunit;

namespace Landeno.Tests.Plugin;

public class SearchTests
{
	public SearchTests()
	{
		// The catalogue sets the thread cultures to the chosen language before it searches.
		Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(2057);
		ResourceRepository.LoadTranslations(2057);
	}

	[Fact]
	public void J58_SearchValuesFilterAndResultTable()
	{
		var articles = SampleArticles.Create();
		var engine = new SearchEngine(enableRegions: true);
		// Criteria spelled as the configuration validator and the translations spell them.
		var values = engine.GetSearchValues(articles, ["Lamp_Power", "Group1_Name", "Article_DCControlable"]);

		// Every list starts with the wildcard "*". Powers follow article order (7.5, 25, 100).
		// Groups list Spots before Downlights, matching Spots' lower SortNo of 1. DALI is shared
		// by two articles but appears only once.
		Assert.Equal(["*", "7.5", "25", "100"], values["Lamp_Power"]);
		Assert.Equal(["*", "Spots", "Downlights"], values["Group1_Name"]);
		Assert.Equal(["*", "DALI", "Switch"], values["Article_DCControlable"]);

		// "*" leaves lamp power open. Downlights together with DALI keeps articles 1 and 3 and
		// drops the spot, article 2.
		var found = engine.FilterArticles(articles, new Dictionary<string, string> { ["Lamp_Power"] = "*", ["Group1_Name"] = "Downlights", ["Article_DCControlable"] = "DALI" });
		Assert.Equal([1, 3], found.Select(a => a.NodeId));

		var builder = new ResultListBuilder(new DevNullLoggerFactory());
		// A descending sort on article_name places the high-bay before the downlight.
		var table = builder.BuildDataTable(found, ["Article_Name", "Article_DCMountingPlace", "Article_DCMountingType", "Lamp_Power", "Equipment_NrLamps", "Equipment_NrLampsAndName", "Article_DCControlable"],
			builder.BuildSortageString("article_name", "desc"));

		// An ID column comes before the requested columns. The two equipment headers come out as
		// the format strings "{0}" and "{0}x {1}".
		Assert.Equal(["ID", "Name", "AREA OF USE", "INSTALLATION", "Power consumption", "{0}", "{0}x {1}", "CONTROL OPTIONS"], table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
		// Rows are read through DefaultView, not table.Rows, so the sort string takes effect.
		var rows = table.DefaultView.Cast<DataRowView>().Select(r => string.Join("|", r.Row.ItemArray)).ToList();
		Assert.Equal(["3|Highbay HB-3|Hall|Pendant|100|4|4x LED|DALI", "1|Downlight DL-1|Ceiling|Recessed|7.5|1|1x LED|DALI"], rows);

		// Total power stands under its own header beside the power.
		var power = new ResultListBuilder(new DevNullLoggerFactory()).BuildDataTable(found, ["Article_Power", "Article_TotalPower"]);
		Assert.Equal(["ID", "Power consumption", "Total system power"], power.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
	}

	[Fact]
	public void J58_RegionsListedOnceAfterTheWildcard()
	{
		// Articles 1 and 2 both carry Europe with NodeId 5, yet it is listed once, after "*" with
		// 0. The high-bay has no regions and adds nothing.
		var regions = new SearchEngine(enableRegions: true).GetRegions(SampleArticles.Create());

		Assert.Equal(["*|0", "Europe|5"], regions.Select(r => r.Name + "|" + r.NodeId));
	}

	[Fact]
	public void J58_MissingInputAndUnknownCriteriaAreRefused()
	{
		var engine = new SearchEngine(logging: false);
		var articles = SampleArticles.Create();

		Assert.Equal("no articles or search criteria given in Json, one is required",
			Assert.Throws<ArgumentException>(() => engine.GetSearchValues([], ["Lamp_Power"])).Message);
		Assert.Throws<SearchEngine.SearchCriteriaNotImplementedException>(() => engine.GetSearchValues(articles, ["Article_Colour"]));
		Assert.Throws<SearchEngine.SearchCriteriaNotImplementedException>(() => engine.FilterArticles(articles, new Dictionary<string, string> { ["Article_Colour"] = "*" }));
		// A null filter dictionary is refused instead of being treated as an empty filter.
		Assert.Throws<ArgumentNullException>(() => engine.FilterArticles(articles, null));
	}

	[Fact]
	public void J58_UnknownResultColumnIsLoggedAndLeftOut()
	{
		var logged = new List<string>();
		// The unknown column is logged through the factory's callback and left out, and Name is
		// still filled. No sort is given, so Rows[0] is the first article, the downlight.
		var table = new ResultListBuilder(new CallbackLoggerFactory(logged.Add)).BuildDataTable(SampleArticles.Create(), ["Article_Colour", "Article_Name"]);

		Assert.Equal(["ID", "Name"], table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
		Assert.Equal("Downlight DL-1", table.Rows[0]["Name"]);
		Assert.Contains(logged, line => line.Contains("Could not determine the region for the given catagory Article_Colour"));
	}

	[Fact]
	public void J58_ArticleWithoutLampsKeepsTheValuesOfTheOthers()
	{
		var articles = SampleArticles.Create();
		// Removing the high-bay's lamps and control options drops its 100 from the power list.
		// DALI stays because the downlight still has it.
		articles[2].Lamps = null;
		articles[2].DCControlable = null;

		var values = new SearchEngine(logging: false).GetSearchValues(articles, ["Lamp_Power", "Article_DCControlable"]);

		Assert.Equal(["*", "7.5", "25"], values["Lamp_Power"]);
		Assert.Equal(["*", "DALI", "Switch"], values["Article_DCControlable"]);
	}
}
