// Stands in for System.Data.OleDb.OleDbCommand: runs Access (Jet) SQL on the SQLite-backed OleDb
// stand-in, translated by JetSql, with the parameters bound by position. As with the provider, a
// command on a connection with a pending transaction must carry that transaction.
using Mono.Data.Sqlite;

namespace System.Data.OleDb;

public sealed class OleDbCommand(string cmdText, OleDbConnection connection) : IDisposable
{
    public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction) : this(cmdText, connection) =>
        Transaction = transaction;

    public string CommandText { get; set; } = cmdText;

    public OleDbConnection Connection { get; set; } = connection;

    public OleDbTransaction? Transaction { get; set; }

    public OleDbParameterCollection Parameters { get; } = new();

    public int ExecuteNonQuery()
    {
        using var command = CreateCommand(out var changesSchema);
        try
        {
            return command.ExecuteNonQuery();
        }
        catch (SqliteException e)
        {
            throw new OleDbException(e);
        }
        finally
        {
            if (changesSchema) Connection.SchemaChanged();
        }
    }

    /// <summary>The first column of the first row, or null when there is no row.</summary>
    public object? ExecuteScalar()
    {
        using var reader = ExecuteReader();
        return reader.Read() ? reader.GetValue(0) : null;
    }

    public OleDbDataReader ExecuteReader()
    {
        var command = CreateCommand(out _);
        try
        {
            return new OleDbDataReader(command, command.ExecuteReader());
        }
        catch (SqliteException e)
        {
            command.Dispose();
            throw new OleDbException(e);
        }
    }

    public void Dispose()
    {
    }

    private SqliteCommand CreateCommand(out bool changesSchema)
    {
        if (Connection?.State != ConnectionState.Open)
            throw new InvalidOperationException("The command requires an open connection. The connection's current state is closed.");
        if (Connection.PendingTransaction != null && Transaction is null)
            throw new InvalidOperationException(
                "Execute requires the command to have a transaction object when the connection assigned to the command is in a pending local transaction.");

        string sql;
        int parameterCount;
        try
        {
            sql = JetSql.Translate(CommandText, Connection.KnownNames, out parameterCount, out changesSchema);
        }
        catch (SqliteException e)
        {
            throw new OleDbException(e);
        }

        if (Parameters.Count < parameterCount)
            throw new OleDbException("No value given for one or more required parameters.", null);

        var command = new SqliteCommand(sql, Connection.OpenConnection(), Transaction?.Inner);
        for (var i = 0; i < parameterCount; i++)
            command.Parameters.Add(new SqliteParameter("@p" + i, Parameters[i].BoundValue));
        return command;
    }
}
