// Stands in for System.Data.OleDb.OleDbConnection with the Jet 4.0 / ACE OLE DB providers (Windows
// only; Mono's OleDb throws "not implemented"): opens the Data Source file as a SQLite database
// through Mono.Data.Sqlite. A missing file or one that is no database fails to open, as with Jet.
// SQLite files carry no password, so "Jet OLEDB:Database Password" is accepted and not used.
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb;

public sealed class OleDbConnection : IDisposable
{
    private SqliteConnection? _connection;
    private HashSet<string>? _knownNames;

    public string ConnectionString { get; set; } = "";

    public ConnectionState State => _connection is null ? ConnectionState.Closed : ConnectionState.Open;

    /// <summary>The transaction begun on this connection and not yet committed or rolled back.</summary>
    internal OleDbTransaction? PendingTransaction { get; private set; }

    public void Open()
    {
        if (_connection != null)
            throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");

        var settings = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
        var provider = settings.TryGetValue("Provider", out var value) ? value as string : null;
        if (string.IsNullOrEmpty(provider))
            throw new ArgumentException("An OLE DB Provider was not specified in the ConnectionString.");
        if (!provider!.StartsWith("Microsoft.Jet.OLEDB.", StringComparison.OrdinalIgnoreCase)
            && !provider.StartsWith("Microsoft.ACE.OLEDB.", StringComparison.OrdinalIgnoreCase))
            throw new InvalidOperationException($"The '{provider}' provider is not registered on the local machine.");

        var file = settings.TryGetValue("Data Source", out value) ? value as string : null;
        var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, FailIfMissing = true }.ConnectionString);
        try
        {
            connection.Open();
        }
        catch (SqliteException e)
        {
            connection.Dispose();
            throw new OleDbException($"Could not open database file '{file}'. {e.Message}", e);
        }

        _connection = connection;
    }

    public void Close()
    {
        PendingTransaction?.Dispose();
        _connection?.Dispose();
        _connection = null;
        _knownNames = null;
    }

    public void Dispose() => Close();

    public OleDbTransaction BeginTransaction() => BeginTransaction(IsolationLevel.ReadCommitted);

    public OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
    {
        var connection = OpenConnection();
        if (PendingTransaction != null)
            throw new InvalidOperationException("OleDbConnection does not support parallel transactions.");

        try
        {
            PendingTransaction = new OleDbTransaction(this, connection.BeginTransaction(isolationLevel), isolationLevel);
        }
        catch (SqliteException e)
        {
            throw new OleDbException(e);
        }

        return PendingTransaction;
    }

    /// <summary>
    /// Lists the database's tables for <see cref="OleDbSchemaGuid.Tables"/>, the one schema the
    /// code asks for. Restrictions are catalog, schema, table name and table type ("TABLE",
    /// "VIEW", "SYSTEM TABLE"); null matches everything.
    /// </summary>
    public DataTable GetOleDbSchemaTable(Guid schema, object?[]? restrictions)
    {
        var connection = OpenConnection();
        if (schema != OleDbSchemaGuid.Tables)
            throw new ArgumentException("The stand-in lists only OleDbSchemaGuid.Tables.", nameof(schema));

        var name = restrictions?.Length > 2 ? restrictions[2] as string : null;
        var type = restrictions?.Length > 3 ? restrictions[3] as string : null;
        var tables = new DataTable("Tables");
        tables.Columns.Add("TABLE_CATALOG", typeof(string));
        tables.Columns.Add("TABLE_SCHEMA", typeof(string));
        tables.Columns.Add("TABLE_NAME", typeof(string));
        tables.Columns.Add("TABLE_TYPE", typeof(string));
        try
        {
            using var command = new SqliteCommand("SELECT name, type FROM sqlite_master WHERE type IN ('table', 'view') ORDER BY name", connection);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var tableName = reader.GetString(0);
                var tableType = reader.GetString(1) == "view" ? "VIEW"
                    : tableName.StartsWith("sqlite_", StringComparison.OrdinalIgnoreCase) ? "SYSTEM TABLE" : "TABLE";
                if ((name is null || string.Equals(name, tableName, StringComparison.OrdinalIgnoreCase)) && (type is null || type == tableType))
                    tables.Rows.Add(DBNull.Value, DBNull.Value, tableName, tableType);
            }
        }
        catch (SqliteException e)
        {
            throw new OleDbException(e);
        }

        return tables;
    }

    internal SqliteConnection OpenConnection() =>
        _connection ?? throw new InvalidOperationException("The connection is closed; it has to be open.");

    /// <summary>
    /// Names of the user tables and their columns, case-insensitive: a bracketed name among them is
    /// no parameter. SQLite's own tables (sqlite_sequence) are left out, as Jet's system tables are.
    /// </summary>
    internal ICollection<string> KnownNames()
    {
        if (_knownNames != null) return _knownNames;

        var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        using (var command = new SqliteCommand("SELECT name FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!'", OpenConnection()))
        using (var reader = command.ExecuteReader())
            while (reader.Read())
                names.Add(reader.GetString(0));

        foreach (var table in new List<string>(names))
        {
            using var command = new SqliteCommand($"PRAGMA table_info([{table}])", OpenConnection());
            using var reader = command.ExecuteReader();
            while (reader.Read()) names.Add(reader.GetString(1));
        }

        return _knownNames = names;
    }

    internal void SchemaChanged() => _knownNames = null;

    internal void TransactionEnded(OleDbTransaction transaction, bool committed)
    {
        if (PendingTransaction == transaction) PendingTransaction = null;
        // A rolled back CREATE, ALTER or DROP leaves the names as they were before.
        if (!committed) SchemaChanged();
    }
}
