/*
 * Tests SearchTableManager, SearchDataTable and SearchTableProfile against catalogues made by
 * SampleCatalogue. A profile is saved to a file and read back. The manager then builds or updates
 * the SearchTable on its BackgroundWorker, and Wait blocks until that work ends. Results are read
 * back through OleDatabaseAccess, and the tests also cover the zip cache per language, cancelling,
 * a comma-decimal culture and the refusal of a profile file holding another serialized type.
 */
using System.ComponentModel;
using System.Data;
using Landeno.Data.OleDatabases;
using SearchTableWorks;
using SearchTableWorks.Model;
using SearchTableWorksEnums;
using Xunit;

namespace Landeno.Tests.SearchTable;

public class SearchTableTests
{
	/// <summary>
	/// The three part and category pairs used for the profile, the update and the wide info table.
	/// </summary>
	static readonly List<KeyValuePair<ProductParts, SearchCategories>> Criteria = new()
	{
		new(ProductParts.Luminaire, SearchCategories.CategoryMasterLight),
		new(ProductParts.Luminaire, SearchCategories.LuminaireImage),
		new(ProductParts.Luminaire, SearchCategories.LDProductType),
	};

	/// <summary>
	/// Starts the work and waits until the manager has finished with the database: its own
	/// completed handler (OnFinished, then closing and compacting) runs before this one.
	/// </summary>
	static RunWorkerCompletedEventArgs Wait(SearchTableManager manager, Func<SearchTableManager, NonQueryResult> start, bool cancel = false)
	{
		RunWorkerCompletedEventArgs finished = null;
		// A ManualResetEventSlim stays set once set, so a worker that finishes before Wait is
		// called is not missed. The 60 second limit fails the test with the start result as its
		// message.
		using var done = new ManualResetEventSlim();
		manager.OnFinished += (_, e) => finished = e;
		manager.BackgroundWorker.RunWorkerCompleted += (_, _) => done.Set();
		var started = start(manager);
		// Cancel is requested straight after the start, while the worker is running.
		if (cancel) manager.CancelSearchTableCreation();
		Assert.True(done.Wait(TimeSpan.FromSeconds(60)), started.ToString());
		return finished;
	}

	/// <summary>
	/// The manager takes the profile's table type, and the build takes the profile's languages,
	/// criteria and settings.
	/// </summary>
	static RunWorkerCompletedEventArgs Build(string path, SearchTableProfile profile, bool cancel = false) =>
		Wait(new SearchTableManager(path, "", profile.SearchTableType),
			manager => manager.BuildSearchTableInDb(profile.Languages, profile.Criteria, profile.Settings, true, false), cancel);

	static string[] Values(string path, int langId, SearchCategories category)
	{
		var access = new OleDatabaseAccess(path);
		access.OpenDBConnection();
		// [L:] and [C:] are the parameter markers that SampleCatalogue.Parameters fills. Ordering
		// by ArticleNodeId makes the arrays comparable, and a non-text value comes back as null.
		var table = access.ExecuteDBQuery("SELECT [Value] FROM SearchTable WHERE LanguageId = [L:] AND Category = [C:] ORDER BY ArticleNodeId",
			SampleCatalogue.Parameters(langId, category.ToString()));
		access.CloseDBConnection();
		return table.Rows.Cast<DataRow>().Select(row => row[0] as string).ToArray();
	}

	static SearchTableProfile Profile(string directory)
	{
		var profile = new SearchTableProfile { Languages = new List<int> { 1031 }, Criteria = Criteria };
		// UseSearchTablesDxb is turned off for the builds in these tests.
		profile.Settings["UseSearchTablesDxb"] = new SettingValue(false, false, false);
		var file = Path.Combine(directory, "profile.stp");
		// The profile is written and read back, so the tests use only what the file keeps. With
		// only 1031 set, the reloaded profile lists 1031 and 0.
		profile.SaveToFile(file, false);
		return SearchTableProfile.CreateFromFile(file);
	}

	[Fact]
	public void J54_SearchDataTableFindsSelectsAndRemovesItsRows()
	{
		SearchDataTable Table()
		{
			var table = new SearchDataTable(1031);
			foreach (var (name, type) in new[] { ("ArticleNodeId", typeof(int)), ("ProductPart", typeof(string)), ("Category", typeof(string)), ("Value", typeof(string)), ("NumericValue", typeof(double)), ("IdValue", typeof(int)) })
				table.Columns.Add(name, type);
			table.Add(new object[] { 1, "Luminaire", "CategoryMasterLight", "Downlight", 0d, 0 });
			table.Add(new object[] { 2, "Luminaire", "CategoryMasterLight", "Spotlight", 0d, 0 });
			return table;
		}
		var table = Table();

		// Contains and Equals compare by content: a second table built from the same rows equals
		// the first.
		Assert.True(table.Contains(table.Rows[1]));
		Assert.True(table.Equals(Table()));
		Assert.Equal(QueryResult.QE_OK, table.Select(ProductParts.Luminaire, SearchCategories.CategoryMasterLight, "Spotlight", out var found));
		Assert.Equal(new object[] { 2, "Luminaire", "CategoryMasterLight", "Spotlight", 0d, 0 }, found.Rows.Cast<DataRow>().Single().ItemArray);
		// With no value, every row of the part and category is selected; a copy holds the same rows.
		Assert.Equal(QueryResult.QE_OK, table.Select(ProductParts.Luminaire, SearchCategories.CategoryMasterLight, out var all));
		Assert.Equal(2, all.Rows.Count);
		Assert.True(new SearchDataTable(1031, table).Equals(table));
		Assert.True(table.Remove(table.Rows[0]));
		Assert.Equal("Spotlight", table.Rows.Cast<DataRow>().Single()["Value"]);

		// A row with neither a text nor a number gives its Id to the info table.
		var ids = new SearchDataTable(1031);
		foreach (var (name, type) in new[] { ("ArticleNodeId", typeof(int)), ("Id", typeof(int)), ("ProductPart", typeof(string)), ("Category", typeof(string)), ("Value", typeof(string)), ("NumericValue", typeof(double)) })
			ids.Columns.Add(name, type);
		ids.Add(new object[] { 1, 7, "Luminaire", "CategoryMasterLight", "", DBNull.Value });
		Assert.Equal(QueryResult.QE_OK, ids.GetArticleInfoTable(null, out var info));
		// The info table has one column per part and category, named Part_Category, and here holds
		// the Id as text.
		Assert.Equal("7", info.Rows[0]["Luminaire_CategoryMasterLight"]);
	}

	[Fact]
	public void J54_AProfileFileOfOtherDataIsRefused()
	{
		var file = Path.GetTempFileName();
		using (var stream = File.Create(file))
			new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, new OtherData());
		Assert.Throws<System.Runtime.Serialization.SerializationException>(() => SearchTableProfile.CreateFromFile(file));
		// Built stays false, so the OnDeserialized callback never ran and no OtherData was built.
		Assert.False(OtherData.Built);
	}

	[Fact]
	public void J54_BuildsTheSearchTableForTwoLanguagesFromAProfile()
	{
		var path = SampleCatalogue.Create();
		var directory = Path.GetDirectoryName(path);
		var profile = Profile(directory);
		Assert.Equal(new[] { 1031, 0 }, profile.Languages);
		Assert.Equal(SearchTableType.Article, profile.SearchTableType);

		var finished = Build(path, profile);

		Assert.Null(finished.Error);
		Assert.Equal(NonQueryResult.Success, finished.Result);
		// Language 1031 gets the German texts and language 0 the English ones.
		Assert.Equal(new[] { "Einbauleuchte", "Strahler" }, Values(path, 1031, SearchCategories.CategoryMasterLight));
		Assert.Equal(new[] { "Downlight", "Spotlight" }, Values(path, 0, SearchCategories.CategoryMasterLight));
		Assert.Equal(new[] { "Innenleuchte" }, Values(path, 1031, SearchCategories.LDProductType));
		Assert.Equal(new[] { "Indoor luminaire" }, Values(path, 0, SearchCategories.LDProductType));
		// The build leaves one zip per language, named SearchTable(language).zip, beside the
		// database.
		Assert.True(File.Exists(Path.Combine(directory, "SearchTable(0).zip")));
		Assert.True(File.Exists(Path.Combine(directory, "SearchTable(1031).zip")));
	}

	[Fact]
	public void J54_QueriesArticleIdsWithAFilterAndTheWideArticleTable()
	{
		var path = SampleCatalogue.Create();
		Build(path, Profile(Path.GetDirectoryName(path)));
		var manager = new SearchTableManager(path, "");

		Assert.Equal(QueryResult.Success, manager.GetArticleNodeIdList(1031,
			new SearchTableEntry(0, 1031, ProductParts.Luminaire, SearchCategories.CategoryMasterLight, "Strahler", 0), out var ids));
		Assert.Equal(new[] { 2 }, ids);
		// An int entry filters the Id column.
		Assert.Equal(QueryResult.Success, manager.GetArticleNodeIdList(1031,
			new SearchTableEntry(0, 1031, ProductParts.Luminaire, SearchCategories.LuminaireImage, (int?)-1, 0), out ids));
		Assert.Equal(new[] { 1, 2 }, ids.OrderBy(id => id));

		Assert.Equal(QueryResult.Success, manager.GetArticleInfoTable(1031, out var table, null, true, Criteria, "Luminaire_CategoryMasterLight"));
		// One row per article, sorted by the category name column. Article 2 has no product type,
		// so that field is empty.
		Assert.Equal(new[] { "Einbauleuchte|Innenleuchte|1", "Strahler||2" }, table.Rows.Cast<DataRow>()
			.Select(row => $"{row["Luminaire_CategoryMasterLight"]}|{row["Luminaire_LDProductType"]}|{row["ArticleNodeId"]}"));
	}

	[Fact]
	public void J54_UpdatesAChangedArticleAndRewritesTheZipCache()
	{
		var path = SampleCatalogue.Create();
		Build(path, Profile(Path.GetDirectoryName(path)));
		// The German text of article 2 is changed only in the source table, so the search table is
		// stale until the update.
		SampleCatalogue.Sql(path, "UPDATE LanguageDependentInfo SET Content = 'Fluter' WHERE NodeID = 2 AND LanguageID = 1031");

		var finished = Wait(new SearchTableManager(path, ""),
			manager => manager.UpdateSearchTableInDB(new List<int> { 1031, 0 }, Criteria, new List<int>(), new List<int> { 2 }, new List<int>()));

		Assert.Equal(NonQueryResult.Success, finished.Result);
		Assert.Equal(new[] { "Einbauleuchte", "Fluter" }, Values(path, 1031, SearchCategories.CategoryMasterLight));
		// With the rows gone from the database, the table comes back from the zip.
		SampleCatalogue.Sql(path, "DELETE FROM SearchTable");
		// With the SearchTable rows deleted, the values still read "Fluter", so the update rewrote
		// the zip as well.
		var cached = new SearchTableManager(path, "").GetSearchTableFromDb(1031);
		Assert.Equal(new[] { "Einbauleuchte", "Fluter" }, cached.Select("Category = 'CategoryMasterLight'", "ArticleNodeId")
			.Select(row => row["Value"]));
	}

	[Fact]
	public void J54_CancelStopsTheBuildBeforeAllArticlesAreWritten()
	{
		var path = SampleCatalogue.Create(100);
		var finished = Build(path, Profile(Path.GetDirectoryName(path)), cancel: true);

		Assert.True(finished.Cancelled);
		// 102 complete luminaires: the work stops before the last one.
		Assert.InRange(Values(path, 1031, SearchCategories.CategoryMasterLight).Length, 0, 101);
	}

	[Fact]
	public void J54_QueriesANumericValueInACommaDecimalCulture()
	{
		var path = SampleCatalogue.Create();
		Build(path, Profile(Path.GetDirectoryName(path)));
		// A numeric row is inserted straight into the search table for article 2.
		SampleCatalogue.Sql(path, "INSERT INTO SearchTable (ArticleNodeId, LanguageId, ProductPart, Category, NumericValue, Id, ParentId) VALUES (2, 1031, 'Luminaire', 'Flux', 1.5, 0, 0)");
		var culture = Thread.CurrentThread.CurrentCulture;
		// In de-DE the decimal separator is a comma, yet a query for 1.5 must still find article
		// 2.
		Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			Assert.Equal(QueryResult.Success, new SearchTableManager(path, "").GetArticleNodeIdList(1031,
				new SearchTableEntry(0, 1031, ProductParts.Luminaire, SearchCategories.Flux, (double?)1.5, 0), out var ids));
			Assert.Equal(new[] { 2 }, ids);
		}
		finally
		{
			// Restored in finally, so later tests on this thread keep their culture even if an
			// assertion fails.
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}

/// <summary>
/// A serializable type that is no profile. Its OnDeserialized callback sets the static Built, which
/// shows whether any instance was ever built from a stream.
/// </summary>
[Serializable]
public class OtherData
{
	public static bool Built;

	[System.Runtime.Serialization.OnDeserialized]
	private void OnBuilt(System.Runtime.Serialization.StreamingContext context) => Built = true;
}
