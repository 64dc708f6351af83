using Landeno.Catalogues.Update;
using Landeno.Catalogues.UpdateDetection;
using Xunit;

namespace Landeno.Tests.UpdateDetection;

public class UpdateDetectionTests : IDisposable
{
	private static readonly long Published = new DateTime(2026, 6, 1).Ticks;
	private readonly IndexServer _server = new IndexServer();

	public UpdateDetectionTests()
	{
		// One database update for catalogue 9.0 and later, and a newer one that needs catalogue 11.0.
		var index = new CatalogueDatabaseUpdateIndex();
		index.Updates.Add(new CatalogueDatabaseUpdateInformation { Timestamp = Published, MinimumCatalogueVersion = "9.0", UpdateFiles = { new CatalogueDatabaseUpdateFile { OriginFileSize = 4096 } } });
		index.Updates.Add(new CatalogueDatabaseUpdateInformation { Timestamp = Published + TimeSpan.TicksPerDay * 2, MinimumCatalogueVersion = "11.0" });
		_server.Add("/Opk/CatalogueDatabaseUpdateIndex.bin", index);
		_server.Add("/Opk/CatalogueUpdateInformation.bin", new CatalogueUpdateReleaseInformation { Version = "10.0.1" });
	}

	public void Dispose() => _server.Dispose();

	private static string Database(int daysAfterPublished) => IndexServer.Catalogue(Published + TimeSpan.TicksPerDay * daysAfterPublished);

	private UriBasedUpdateDetector Detector(string catalogueVersion, string database) =>
		new UriBasedUpdateDetector(_server.Uri + "Opk/CatalogueDatabaseUpdateIndex.bin", _server.Uri + "Opk/CatalogueUpdateInformation.bin",
			new DxbMetadataReader(database), catalogueVersion);

	[Fact]
	public void J60_UpdateChecksFromIndexFiles()
	{
		// The database is older than the published update: database update.
		Assert.Equal(new bool?[] { true }, IndexServer.Check(Detector("10.0.1", Database(-1))));
		// Newer database, same release (the update for catalogue 11.0 does not count): nothing.
		Assert.Equal(new bool?[] { false }, IndexServer.Check(Detector("10.0.1", Database(1))));
		// Release 10.0.1 is newer than 9.10 (compared by number, not text): catalogue update.
		Assert.Contains(true, IndexServer.Check(Detector("9.10", Database(1))));

		// The composite reports an update when one of its detectors does.
		var composite = new CompositeUpdateDetector(new List<IUpdateDetector> { Detector("10.0.1", Database(1)), Detector("10.0.1", Database(-1)) });
		Assert.Contains(true, IndexServer.Check(composite));
	}

	[Fact]
	public void J60_UpdateDetectorTellsTheKindOfUpdate()
	{
		UpdateDetector.UpdateServerUri = _server.Uri;
		var database = new UpdateDetector("Opk", Database(-1), "10.0.1");
		Assert.Contains(true, IndexServer.Check(database));
		Assert.Equal(UpdateType.Database, database.GetUpdateType());

		var catalogue = new UpdateDetector("Opk", Database(1), "9.10");
		Assert.Contains(true, IndexServer.Check(catalogue));
		Assert.Equal(UpdateType.Catalogue, catalogue.GetUpdateType());

		var none = new UpdateDetector("Opk", Database(1), "10.0.1");
		Assert.Equal(new bool?[] { false }, IndexServer.Check(none));
		Assert.Equal(UpdateType.None, none.GetUpdateType());
	}

	[Fact]
	public void J60_AFileOfOtherDataIsNotRead()
	{
		// The release file holds something else: none of it is built, and there is no catalogue update.
		_server.Add("/Opk/CatalogueUpdateInformation.bin", new OtherData());
		Assert.Equal(new bool?[] { false }, IndexServer.Check(Detector("9.10", Database(1))));
		UpdateDetector.UpdateServerUri = _server.Uri;
		Assert.Equal(new bool?[] { false }, IndexServer.Check(new UpdateDetector("Opk", Database(1), "9.10")));
		Assert.False(OtherData.Built);
	}
}

[Serializable]
public class OtherData
{
	public static bool Built;

	[System.Runtime.Serialization.OnDeserialized]
	private void OnBuilt(System.Runtime.Serialization.StreamingContext context) => Built = true;
}

public class FailedUpdateCheckTests
{
	[Fact]
	public void FailedDownloadsAreReportedAsCheckNotPossible()
	{
		using var server = new IndexServer();
		var detector = new UriBasedUpdateDetector(server.Uri + "missing.bin", server.Uri + "missing.bin", new DxbMetadataReader(IndexServer.Catalogue(0)), "1.0");
		Assert.Equal(new bool?[] { null }, IndexServer.Check(detector, 0).Take(1));
	}
}
