/*
 * Creates a fresh catalogue database from its template for each use, and drives it through
 * OleDatabaseAccess and through OleDatabaseConnection with OleDatabaseCommand. Statements use
 * bracketed placeholders such as [Value:], which are filled from a parameter collection. The tests
 * cover update-then-insert, transactions that commit or roll back, inserted record IDs, column
 * types, schema changes and how failures are reported.
 */
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using Dial.Exceptions;
using Landeno.Data.OleDatabases;
using Xunit;

namespace Landeno.Tests.Data;

public class OleDatabaseTests
{
	/// <summary>
	/// A new GUID file name on every call, so no two tests share a database.
	/// </summary>
	private static string NewCatalogue()
	{
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dxb");
		CatalogueDatabaseTemplate.CreateDatabase(path);
		return path;
	}

	/// <summary>
	/// The names p0, p1 … match no placeholder in the SQL, so values are bound in the order given.
	/// </summary>
	private static OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> Parameters(params (OleDbType Type, object Value)[] values)
	{
		var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
		for (var i = 0; i < values.Length; i++) parameters.Add(new OleDatabaseCommandParameter("p" + i, values[i].Type, values[i].Value));
		return parameters;
	}

	[Fact]
	public void J50_CatalogueDatabaseThroughOleDatabaseAccess()
	{
		using var access = new OleDatabaseAccess(NewCatalogue());
		access.OpenDBConnection();

		// SearchTableManager.SetDatabaseStatus: the update finds no row, so the row is inserted.
		var ticks = DateTime.UtcNow.Ticks;
		var status = Parameters((OleDbType.BigInt, ticks), (OleDbType.VarWChar, "DBTimeStamp"));
		Assert.Equal(0, access.ExecuteDBNonQuery("UPDATE _DatabaseStatus SET [Value]=[Value:] WHERE Property=[Property:]", status, false));
		Assert.Equal(1, access.ExecuteDBNonQuery("INSERT INTO _DatabaseStatus ([Value], [Property]) VALUES ([Value:], [Property:])", status, false));
		// DxbMetadataReader's query; Jet compares text case-insensitively.
		var read = access.ExecuteDBQuery("SELECT [Value] FROM [_DatabaseStatus] WHERE ([_DatabaseStatus].[Property] = [PropertyName:]);",
			Parameters((OleDbType.VarChar, "DBTimestamp")), false);
		// The Value column comes back as text, hence long.Parse.
		Assert.Equal(ticks, long.Parse((string)read.Rows[0]["Value"]));

		const string insert = "INSERT INTO FileName (Label, FileContentID) VALUES ([Label:], [FileContentID:])";
		access.BeginTransaction();
		// The final true attaches the command to the transaction begun above. This row is
		// committed by EndTransaction, while the next one is undone by RollBackTransaction.
		access.ExecuteDBNonQuery(insert, Parameters((OleDbType.VarChar, "kept.png"), (OleDbType.Integer, 7)), true);
		access.EndTransaction();
		access.BeginTransaction();
		access.ExecuteDBNonQuery(insert, Parameters((OleDbType.VarChar, "dropped.png"), (OleDbType.Integer, 8)), true);
		access.RollBackTransaction();
		var files = access.ExecuteDBQuery("SELECT ID, Label, FileContentID FROM FileName", null, false);
		Assert.Equal("kept.png", Assert.Single(files.Rows.Cast<DataRow>())["Label"]);
		// FileContentID, bound as OleDbType.Integer, is read back as Int32.
		Assert.Equal(typeof(int), files.Columns["FileContentID"].DataType);
		// Jet returns COUNT as Int32; SearchTableManager.IsLangIdInDatabase relies on it.
		Assert.Equal(1, access.ExecuteScalarDBQuery("SELECT COUNT(ID) AS CountID FROM FileName", null, false));
		access.CloseDBConnection();

		using var connection = new OleDatabaseConnection(NewCatalogue(), "");
		connection.Open();
		using var command = new OleDatabaseCommand(connection.Reference, insert, Parameters((OleDbType.VarChar, "a.ldt"), (OleDbType.Integer, 1)));
		command.Execute();
		// InsertedRecordId is the ID of the row the insert created, and ? is a plain positional
		// placeholder.
		using var select = new OleDatabaseCommand(connection.Reference, "SELECT Label FROM FileName WHERE ID = ?", Parameters((OleDbType.Integer, command.InsertedRecordId)));
		Assert.Equal("a.ldt", ((DataTable)select.Execute()).Rows[0][0]);

		// Every execution failure comes back as InvalidOperationException around the provider's error.
		var error = Assert.Throws<InvalidOperationException>(() => connection.ExecuteDbQuery("SELECT Id FROM NoSuchTable", null, false));
		Assert.IsAssignableFrom<DbException>(error.InnerException);
		// Opening a file that is not a database fails at Open with OleDatabaseException, not with
		// InvalidOperationException.
		var notADatabase = Path.GetTempFileName();
		File.WriteAllText(notADatabase, "EULUMDAT file, not a catalogue database");
		Assert.Throws<OleDatabaseException>(() => new OleDatabaseConnection(notADatabase, "").Open());
	}

	[Fact]
	public void J50_AccessSqlOfTheSearchTableCode()
	{
		using var access = new OleDatabaseAccess(NewCatalogue());
		access.OpenDBConnection();
		// Eight values in the column order of the insert, where DBNull stores NULL in NumericValue
		// and Id.
		var entry = Parameters((OleDbType.Integer, 42), (OleDbType.Integer, 1031), (OleDbType.VarChar, "Article"), (OleDbType.VarChar, "Name"),
			(OleDbType.VarChar, "Downlight"), (OleDbType.Double, DBNull.Value), (OleDbType.Integer, DBNull.Value), (OleDbType.Integer, -1));
		const string insert = "INSERT INTO {0} ( ArticleNodeId, LanguageId, ProductPart, Category, [Value], NumericValue, Id, ParentId ) VALUES ( [ArtId:], [LangId:], [ProdPart:], [Cat:], [Val:], [NumVal:], [IdVal:], [Parent:] );";
		// The same values go into both search tables, with the format placeholder choosing the
		// table.
		access.ExecuteDBNonQuery(string.Format(insert, "SearchTable"), entry);
		access.ExecuteDBNonQuery(string.Format(insert, "LampSearchTable"), entry);

		var rows = access.ExecuteDBQuery("SELECT ArticleNodeId, ProductPart, Category, [Value], NumericValue, Id, ParentId FROM SearchTable WHERE LanguageId = [LangId:]",
			Parameters((OleDbType.Integer, 1031)), false);
		// Null columns come back as DBNull.Value in ItemArray.
		Assert.Equal(new object[] { 42, "Article", "Name", "Downlight", DBNull.Value, DBNull.Value, -1 }, rows.Rows[0].ItemArray);
		// [langId] names no column, so it is a parameter; [Value] is a column.
		var language = Parameters((OleDbType.Integer, 1031));
		Assert.Single(access.ExecuteDBQuery("SELECT DISTINCT LanguageID FROM LampSearchTable WHERE LanguageID=[langId]", language, false).Rows);
		// The row stored as Downlight is found by the upper-case literal.
		Assert.Equal("Downlight", access.ExecuteScalarDBQuery("SELECT TOP 1 [Value] FROM SearchTable WHERE [Value] = 'DOWNLIGHT'", null, false));
		Assert.Throws<InvalidOperationException>(() => access.ExecuteDBQuery("SELECT Content FROM LumDistType WHERE ID=[LumDistTypeId:] AND LanguageID=[LangId:]", language, false));

		access.BeginTransaction();
		// A command outside the pending transaction is refused, as by the provider.
		Assert.Throws<InvalidOperationException>(() => access.ExecuteDBNonQuery("Delete * FROM SearchTable WHERE ArticleNodeId = [ArtID:];", language, false));
		// With the transaction flag set, the same delete is accepted and removes the one row for
		// article 42.
		Assert.Equal(1, access.ExecuteDBNonQuery("Delete * FROM SearchTable WHERE ArticleNodeId = [ArtID:];", Parameters((OleDbType.Integer, 42)), true));
		// A schema change inside the transaction; after EndTransaction the new column is listed.
		access.ExecuteDBNonQuery("ALTER TABLE FileContent ADD Thumbnail OleObject;", null, true);
		access.EndTransaction();
		Assert.Empty(access.ExecuteDBQuery("SELECT * FROM SearchTable", null, false).Rows);
		Assert.Contains("Thumbnail", access.GetColumnNames("FileContent", false));
		Assert.Contains("LampSearchTable", access.GetTables());
	}

	[Fact]
	public void J50_InsertCommandExecutedAgainInsertsAgain()
	{
		using var connection = new OleDatabaseConnection(NewCatalogue(), "");
		connection.Open();
		const string insert = "INSERT INTO FileName (Label, FileContentID) VALUES ([Label:], [FileContentID:])";
		using var command = new OleDatabaseCommand(connection.Reference, insert, Parameters((OleDbType.VarChar, "a.ldt"), (OleDbType.Integer, 1)));
		Assert.Equal(1, command.Execute());
		var firstId = command.InsertedRecordId;

		// Replacing ParameterCollection and executing again inserts a second row with its own ID.
		command.ParameterCollection = Parameters((OleDbType.VarChar, "b.ldt"), (OleDbType.Integer, 2));
		Assert.Equal(1, command.Execute());
		Assert.NotEqual(firstId, command.InsertedRecordId);

		using var select = new OleDatabaseCommand(connection.Reference, "SELECT Label FROM FileName ORDER BY ID");
		Assert.Equal(new[] { "a.ldt", "b.ldt" }, ((DataTable)select.Execute()).Rows.Cast<DataRow>().Select(r => (string)r[0]));
	}
}
