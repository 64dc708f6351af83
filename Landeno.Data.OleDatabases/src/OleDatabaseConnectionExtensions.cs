using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace Landeno.Data.OleDatabases;

/// <summary>
/// Convenience calls that build a one-off OleDatabaseCommand and dispose it after each call.
/// </summary>
public static class OleDatabaseConnectionExtensions
{
    public static IList<string> GetTables(this OleDatabaseConnection connection) => connection.Reference.GetTables();

    /// <summary>Executes select SQL statement using connection extension method.</summary>
    /// <param name="connection">Connection extends with the method.</param>
    /// <param name="sqlQuery">SQL statement to execute.</param>
    /// <param name="parameters">Optional sql parameters.</param>
    /// <param name="hasTransaction">True if the connection has open database transaction.</param>
    /// <returns>Executed query result as an object.</returns>
    public static object? ExecuteScalarDbQuery(this OleDatabaseConnection connection, string sqlQuery,
        OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>? parameters, bool hasTransaction)
    {
        // hasTransaction must be true exactly when a transaction is pending. OleDb refuses
        // commands on such a connection unless they are enlisted.
        using var command = hasTransaction
            ? new OleDatabaseCommand(connection.Reference, sqlQuery, parameters!, connection.Transaction!)
            : new OleDatabaseCommand(connection.Reference, sqlQuery, parameters!);
        // The cast holds only for select and transform statements. The table is disposed once the
        // first cell has been read.
        using var dataSet = (DataTable)command.Execute();

        // Returns null when there are no rows or no columns. A database NULL in that cell comes
        // back as DBNull, not null.
        return dataSet.Rows.Count > 0 && dataSet.Rows[0].ItemArray.Length > 0 ? dataSet.Rows[0].ItemArray[0] : null;
    }

    /// <summary>Executes select SQL statement using connection extension method.</summary>
    /// <param name="connection">Connection extends with the method.</param>
    /// <param name="sqlQuery">SQL statement to execute.</param>
    /// <param name="parameters">Optional sql parameters.</param>
    /// <param name="hasTransaction">True if the connection has open database transaction.</param>
    /// <returns>Executed query result as DataTable.</returns>
    public static DataTable ExecuteDbQuery(this OleDatabaseConnection connection, string sqlQuery,
        OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>? parameters, bool hasTransaction)
    {
        using var command = hasTransaction
            ? new OleDatabaseCommand(connection.Reference, sqlQuery, parameters!, connection.Transaction!)
            : new OleDatabaseCommand(connection.Reference, sqlQuery, parameters!);
        // The returned table is a copy, so it stays usable after the command is disposed.
        return (DataTable)command.Execute();
    }

    /// <summary>Executes insert, update or delete SQL statement using connection extension method.</summary>
    /// <param name="connection">Extended connection.</param>
    /// <param name="sqlQuery">Insert update or delete SQL statement.</param>
    /// <param name="parameters">Command's parameters collection.</param>
    /// <param name="hasTransaction">True if the connection has open database transaction.</param>
    /// <returns>Number of effected records.</returns>
    public static int ExecuteDbNonQuery(this OleDatabaseConnection connection, string sqlQuery,
        OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>? parameters, bool hasTransaction)
    {
        using var command = hasTransaction
            ? new OleDatabaseCommand(connection.Reference, sqlQuery, parameters!, connection.Transaction!)
            : new OleDatabaseCommand(connection.Reference, sqlQuery, parameters!);
        // Unboxing needs an int result. A select returns a DataTable, and the cast throws here.
        // DDL returns -1.
        return (int)command.Execute();
    }

    /// <summary>Gets database table column names list.</summary>
    /// <param name="connection">Database connection.</param>
    /// <param name="table">Table name which schema (columns) is required.</param>
    /// <param name="hasTransaction">True if the connection has open database transaction.</param>
    /// <returns>List of table column names.</returns>
    public static IList<string> GetColumnNames(this OleDatabaseConnection connection, string table, bool hasTransaction)
    {
        // Brackets are stripped so the name cannot end the bracketed identifier early. "[Order
        // Details]" and "Order Details" both become [Order Details].
        var tableName = table?.Replace("[", "").Replace("]", "");
        var columnsData = connection.ExecuteDbQuery($"SELECT * FROM [{tableName}]", null, hasTransaction).Columns
            .Cast<DataColumn>();
        // Column names are returned in the order the query returns them.
        return columnsData.Select(column => column.ColumnName).ToList();
    }
}

public static class OleDbConnectionExtensions
{
    public static IList<string> GetTables(this OleDbConnection connection)
    {
        // The restrictions are catalog, schema, table name and table type. Only rows of type
        // "TABLE" are returned, so views and system tables are excluded.
        var tables = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, [null, null, null, "TABLE"]);
        // Column 2 of the schema table is TABLE_NAME. A null schema table gives an empty list.
        return tables?.Rows.Cast<DataRow>().Select(row => row[2].ToString()!).ToList() ?? [];
    }
}
