/*
 * Builds an ArticleStructureGenerator from a search-table zip written from raw rows. It then
 * checks how articles, regions, control options and groups are linked, and that a missing zip
 * surfaces as an IOException.
 */
using Landeno.PlugInComponents;
using Xunit;

namespace Landeno.Tests.OfflinePlugin;

public class ArticleStructureTests
{
	static ArticleStructureGenerator Read(params object[][] rows)
	{
		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		// The rows go into a search table for language 1031, and ReadArticles must raise
		// StructureCreated exactly once for the read.
		var generator = new ArticleStructureGenerator(SampleCatalogue.WriteSearchTableZip(folder, 1031, rows));
		var created = 0;
		generator.StructureCreated += () => created++;
		generator.ReadArticles(false);
		Assert.Equal(1, created);
		return generator;
	}

	[Fact]
	public void PartsWithoutRowsAreEmptyListsAndRegionsAndGroupsAreShared()
	{
		// Articles 2 and 3 both list region 5, so both must point to one shared Region object.
		// Article 1 has no parts and must still get empty, non-null collections.
		var generator = Read([1, "Article", "Name", "Bare", null, null, 1], [2, "Region", "Name", "Europe", null, null, 5],
			[3, "Region", "Name", "Europe", null, null, 5], [3, "Article", "DCControllable", "DALI", null, 4, 3], [3, "Group2", "SortNo", null, 2.0, null, 7]);

		var bare = generator.Articles[1];
		Assert.Empty(bare.Lamps);
		Assert.Empty(bare.DCControlable);
		Assert.Empty(bare.Regions);
		Assert.Empty(bare.Groups);
		Assert.NotNull(bare.AdditionalInfos);
		Assert.Equal([2, 3], generator.Regions[5].UsedInArticles.Select(a => a.NodeId));
		Assert.Same(generator.Regions[5], generator.Articles[3].Regions.Single());
		Assert.Equal(4, generator.Articles[3].DCControlable.Single().Id);
		Assert.Equal(2, generator.Groups["Group2"].Elements[7].SortNo);
	}

	[Fact]
	public void AMissingSearchTableIsReported()
	{
		var generator = new ArticleStructureGenerator(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip"));
		Assert.ThrowsAny<IOException>(() => generator.ReadArticles(false));
	}
}
