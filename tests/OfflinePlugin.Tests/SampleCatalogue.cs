using System.Data;
using System.Data.OleDb;
using Landeno.Data.OleDatabases;
using Microsoft.Win32;
using Structure;
using ZipDeCompressor;
using File = System.IO.File;

namespace Landeno.Tests.OfflinePlugin;

/// <summary>
/// An installed catalogue as the plug-in's setup leaves it: a folder with Catalogue.dxb (the two
/// downlights of the export tests, luminaires 1 and 50 with their LDT 22 and 54) and the search table
/// zip for all languages, registered in Mono's registry under the configuration's setup GUID.
/// </summary>
internal static class SampleCatalogue
{
	public const string SetupGuid = "6f1c2a9e-3b7d-4e25-9a0c-5d8e1f2b7c41";

	static SampleCatalogue()
	{
		// Mono keeps the registry in files under MONO_REGISTRY_PATH; read on the first registry access.
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "OfflinePluginRegistry-" + Guid.NewGuid()));
		Environment.SetEnvironmentVariable("RALNEREN_PROJECT", Path.Combine(Path.GetTempPath(), "OfflinePluginProject-" + Guid.NewGuid()));
	}

	/// <summary>The search table rows: article, lamp, equipment and group values of both luminaires.</summary>
	public static readonly object[][] Rows =
	[
		[1, "Article", "Name", "Downlight", null, null, 1], [1, "Article", "Number", "DL-1", null, null, 1],
		[1, "Article", "DCMountingPlace", "Ceiling", null, 7, 1], [1, "Article", "DCMountingType", "Recessed", null, 8, 1],
		[1, "Article", "DCControlable", "DALI", null, 9, 1], [1, "Article", "Picture", null, null, 22, 1], [1, "Article", "Ldc", null, null, 22, 1],
		[1, "Article", "DescriptionText", "<html><head></head><body>Downlight</body></html>", null, null, 1],
		[1, "Lamp", "Name", "LED 1000", null, null, 23], [1, "Lamp", "Power", null, 10.0, null, 23],
		[1, "Equipment", "NrLamps", null, 1.0, null, 24], [1, "Group1", "Name", "Downlights", null, null, 300],
		[50, "Article", "Name", "Downlight 2", null, null, 50], [50, "Article", "Number", "DL-2", null, null, 50],
		[50, "Article", "DCMountingPlace", "Wall", null, 10, 50], [50, "Article", "DCMountingType", "Surface", null, 11, 50],
		[50, "Article", "DCControlable", "DALI", null, 9, 50], [50, "Article", "Ldc", null, null, 54, 50],
		[50, "Article", "AdditionalText1", "IP44", null, null, 50], [50, "Article", "DescriptionText", @"{\rtf1 Downlight 2}", null, null, 50],
		[50, "Lamp", "Name", "LED 1000", null, null, 23], [50, "Lamp", "Power", null, 10.0, null, 23], [50, "Lamp", "Name", "LED 2500", null, null, 57],
		[50, "Lamp", "Power", null, 25.0, null, 57], [50, "Equipment", "NrLamps", null, 2.0, null, 56], [50, "Group1", "Name", "Spots", null, null, 301],
	];

	/// <summary>SearchTable(lcid).zip as the search table manager writes it: schema and rows as DataTable XML.</summary>
	public static string WriteSearchTableZip(string folder, int lcid, IEnumerable<object[]> rows)
	{
		var table = new DataTable("SearchTable" + lcid);
		foreach (var (name, type) in new[] { ("ArticleNodeId", typeof(int)), ("LanguageId", typeof(int)), ("ProductPart", typeof(string)), ("Category", typeof(string)),
			("Value", typeof(string)), ("NumericValue", typeof(double)), ("Id", typeof(int)), ("ParentId", typeof(int)) })
			table.Columns.Add(name, type);
		foreach (var row in rows)
			table.Rows.Add(row[0], lcid, row[1], row[2], row[3], row[4], row[5], row[6]);
		var schema = Path.Combine(folder, $"SearchTableSchema({lcid}).xml");
		var data = Path.Combine(folder, $"SearchTable({lcid}).xml");
		table.WriteXmlSchema(schema);
		table.WriteXml(data);
		var zip = Path.Combine(folder, $"SearchTable({lcid}).zip");
		DeCompressor.CompressToFile(zip, [schema, data]);
		File.Delete(schema);
		File.Delete(data);
		return zip;
	}

	/// <summary>Installs the catalogue in a new folder and registers it with the given label.</summary>
	public static string Install(string label)
	{
		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(folder);
		var path = Path.Combine(folder, "Catalogue.dxb");
		File.Move(Export.SampleCatalogue.Create(), path);
		var dba = new DBA(path);
		dba.OpenDBConnection();
		dba.ExecuteDBNonQuery("INSERT INTO _DatabaseStatus ([Property], [Value]) VALUES ('DBTimeStamp', [Value:])",
			new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> { new("Value", OleDbType.VarWChar, new DateTime(2026, 3, 1).Ticks.ToString()) });
		dba.CloseDBConnection();
		WriteSearchTableZip(folder, 0, Rows);

		using var setup = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\RalneRen PlugIns\{" + SetupGuid + "}");
		setup.SetValue("CatalogueUpdateInfo", "http://127.0.0.1:1/CatalogueUpdateInformation.bin");
		using var key = setup.CreateSubKey(@"Databases\" + label);
		key.SetValue("Label", label);
		key.SetValue("DatabasePath", folder);
		key.SetValue("DatabaseUpdateIndex", "http://127.0.0.1:1/CatalogueDatabaseUpdateIndex.bin");
		return folder;
	}
}
