// Stands in for JRO.JetEngine (Microsoft Jet and Replication Objects, a Windows COM library) and its
// CompactDatabase, the Jet engine's repair and compaction: the source database, opened by its OLE DB
// connection string, is written compacted into the destination file, which must not exist yet. Over
// the SQLite-backed OleDb stand-in this is SQLite's VACUUM INTO.
using System.Data.OleDb;
using Mono.Data.Sqlite;

namespace JRO;

public class JetEngine
{
    public void CompactDatabase(string SourceConnection, string Destconnection)
    {
        var destination = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = Destconnection }["Data Source"];
        using var source = new OleDbConnection { ConnectionString = SourceConnection };
        source.Open();
        using var command = new SqliteCommand("VACUUM INTO @destination", source.OpenConnection());
        command.Parameters.AddWithValue("@destination", destination);
        try
        {
            command.ExecuteNonQuery();
        }
        catch (SqliteException e)
        {
            throw new OleDbException(e);
        }
    }
}
