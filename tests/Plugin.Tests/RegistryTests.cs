using System.Data.OleDb;
using Landeno.Data.OleDatabases;
using Landeno.PlugInComponents.RegistryManager;
using Microsoft.Win32;
using Structure;
using Xunit;

namespace Landeno.Tests.Plugin;

public class RegistryTests
{
	private const string SetupGuid = "6f1c2a9e-3b7d-4e25-9a0c-5d8e1f2b7c41";

	static RegistryTests()
	{
		// Mono keeps the machine's registry in files under MONO_REGISTRY_PATH; a folder of its own keeps
		// the tests off the machine's registry. It is read on the first registry access.
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "PluginTestsRegistry-" + Guid.NewGuid()));
	}

	/// <summary>A catalogue database made from the schema, with its timestamp, in a folder of its own.</summary>
	private static string CreateDatabaseFolder(long timestamp)
	{
		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		var path = Path.Combine(folder, "Catalogue.dxb");
		CatalogueDatabaseTemplate.CreateDatabase(path);
		var dba = new DBA(path);
		dba.OpenDBConnection();
		var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> { new OleDatabaseCommandParameter("Value", OleDbType.VarWChar, timestamp.ToString()) };
		dba.ExecuteDBNonQuery("INSERT INTO _DatabaseStatus ([Property], [Value]) VALUES ('DBTimeStamp', [Value:])", parameters);
		dba.CloseDBConnection();
		return folder;
	}

	/// <summary>Writes what the catalogue's setup registers.</summary>
	private static void Register(string setupGuid, params (string Name, string Label, string Folder)[] databases)
	{
		using var setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\RalneRen PlugIns\{" + setupGuid + "}");
		setup.SetValue("CatalogueUpdateInfo", "https://updates.example/catalogue/CatalogueUpdateInformation.bin");
		foreach (var database in databases)
		{
			using var key = setup.CreateSubKey(@"Databases\" + database.Name);
			key.SetValue("Label", database.Label);
			key.SetValue("DatabasePath", database.Folder);
			key.SetValue("DatabaseUpdateIndex", "https://updates.example/" + database.Label + "/CatalogueDatabaseUpdateIndex.bin");
		}
	}

	[Fact]
	public void J58_DatabaseListFromTheRegistry()
	{
		var published = new DateTime(2026, 3, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
		Register(SetupGuid, ("2", "Outdoor", CreateDatabaseFolder(published + 1)), ("1", "Indoor", CreateDatabaseFolder(published)));

		var info = new RegistryManager(SetupGuid.ToUpperInvariant()).GetCatalogueInfo();

		Assert.Equal("https://updates.example/catalogue/CatalogueUpdateInformation.bin", info.CatalogueUpdateInfo);
		Assert.Equal(["Indoor", "Outdoor"], info.Databases.Select(d => d.Label));
		Assert.Equal("https://updates.example/Indoor/CatalogueDatabaseUpdateIndex.bin", info.Databases[0].DatabaseUpdateIndex);
		// Each registered folder holds the catalogue database the program opens, with its timestamp.
		var dba = new DBA(Path.Combine(info.Databases[0].DatabasePath, "Catalogue.dxb"));
		dba.OpenDBConnection();
		Assert.Equal(published, long.Parse(dba.GetDatabaseStatus("DBTimestamp")));
		dba.CloseDBConnection();
	}

	[Fact]
	public void J58_UnregisteredSetupsAreRefused()
	{
		var withoutDatabases = Guid.NewGuid().ToString();
		Register(withoutDatabases);

		Assert.Throws<ArgumentException>(() => new RegistryManager(Guid.NewGuid().ToString()).GetCatalogueInfo());
		Assert.Throws<ArgumentException>(() => new RegistryManager(withoutDatabases).GetCatalogueInfo());
	}
}
