using System;
using System.Collections.Generic;
using System.Data;

namespace Landeno.Data.OleDatabases;

/// <summary>
///     Operates an MS Access database via an OleDatabaseConnection object instance.
///     <para>
///         Internally, the class uses OleDatabaseConnection object for all
///         operations.
///     </para>
/// </summary>
public sealed class OleDatabaseAccess : IDisposable
{
    /// <summary>
    /// Only matters for a wrapped connection. When false, Dispose leaves that connection alive.
    /// </summary>
    private readonly bool _disposeExternal;
    private readonly string _databasePassword = string.Empty;
    private readonly string _databasePath;
    /// <summary>
    /// Set only by the constructor that wraps an existing connection. In that case the path and
    /// password fields are never used.
    /// </summary>
    private readonly bool _isExternal;
    private OleDatabaseConnection? _oleDbConnection;

    /// <summary>
    ///     Creates an instance of the class. Argument defines an access database file
    ///     path to connect and operate with.
    /// </summary>
    /// <param name="databaseFileName">Database file path.</param>
    public OleDatabaseAccess(string databaseFileName) => _databasePath = databaseFileName;

    /// <summary>
    /// Wraps a caller's connection. OpenDBConnection never replaces it and CloseDBConnection only
    /// closes it. Dispose disposes it only when disposeExternal is true, which is the default.
    /// </summary>
    public OleDatabaseAccess(OleDatabaseConnection existingConnection, bool disposeExternal = true)
    {
        _isExternal = true;
        _disposeExternal = disposeExternal;
        _oleDbConnection = existingConnection;
    }

    /// <summary>
    ///     Creates an instance of the class for the database that is defined
    ///     by the path parameter and the password value.<br/>
    ///     Please remember that the database must exist, and the password must
    ///     match the database password that is opened.
    /// </summary>
    /// <param name="databaseFileName">Database path.</param>
    /// <param name="password">Password value.</param>
    public OleDatabaseAccess(string databaseFileName, string password)
    {
        _databasePath = databaseFileName;
        _databasePassword = password;
    }

    /// <summary>
    ///     Opens a database for the OleDatabaseAccess object.
    /// </summary>
    public void OpenDBConnection()
    {
        // An owned connection is rebuilt on every open. Disposing the old one lowers its
        // ConnectionTracker count, and constructing the new one raises it again.
        if (!_isExternal)
        {
            _oleDbConnection?.Close();
            _oleDbConnection?.Dispose();
            _oleDbConnection = new OleDatabaseConnection(_databasePath, _databasePassword);
        }

        // Returns at once if the connection is already open. The wrapping constructor must have
        // been given a non-null connection.
        _oleDbConnection!.Open();
    }

    /// <summary>
    ///     Closes a database for this OleDatabaseAccess object.
    /// </summary>
    public void CloseDBConnection()
    {
        // Nothing has been created before the first open, so there is nothing to close.
        if (_oleDbConnection is null) return;

        _oleDbConnection.Close();

        // A wrapped connection stays referenced so it can be opened again. It is released only by
        // Dispose.
        if (_isExternal) return;

        _oleDbConnection?.Dispose();
        // Clearing the field makes State report Closed and makes the next open build a fresh
        // connection.
        _oleDbConnection = null;
    }

    /// <summary>
    /// Reports Closed before the first open and after CloseDBConnection.
    /// </summary>
    public ConnectionState State => _oleDbConnection?.State ?? ConnectionState.Closed;

    /// <summary>Initiate a transaction. Please remember to finish a transaction by using one of the methods.</summary>
    public void BeginTransaction() => _oleDbConnection!.BeginTransaction();

    /// <summary>Ends a transaction. Changes are applied to the database.</summary>
    public void EndTransaction() => _oleDbConnection!.CommitTransaction();

    /// <summary>Ends a transaction. Changes are dropped and will not be applied to the database.</summary>
    public void RollBackTransaction() => _oleDbConnection!.RollbackTransaction();

    /// <summary> Executes database 'select' query. </summary>
    /// <param name="sqlQuery">SQL 'select' statement.</param>
    /// <param name="parameters">Command's parameters collection.</param>
    /// <param name="hasTransaction">True if there is an active transaction started by this object.</param>
    /// <returns>Dataset stored in the query result table.</returns>
    public DataTable ExecuteDBQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters,
        bool hasTransaction = false) =>
        !sqlQuery.Trim().StartsWith("select", StringComparison.OrdinalIgnoreCase)
            ? throw new InvalidOperationException("SQL 'select' query expected.")
            : _oleDbConnection!.ExecuteDbQuery(sqlQuery, parameters, hasTransaction);

    /// <summary> Executes 'insert', 'update' or 'delete' database query.</summary>
    /// <param name="sqlQuery">SQL 'insert', 'update' or 'delete' statement.</param>
    /// <param name="parameters">Command's parameters collection.</param>
    /// <param name="hasTransaction">True if there is an active transaction started by this object.</param>
    /// <returns>Number of effected database table records.</returns>
    public int ExecuteDBNonQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters,
        bool hasTransaction = false) =>
        sqlQuery.Trim().StartsWith("select", StringComparison.OrdinalIgnoreCase)
            ? throw new InvalidOperationException("SQL 'insert', 'update' or 'delete' query expected.")
            : _oleDbConnection!.ExecuteDbNonQuery(sqlQuery, parameters, hasTransaction);

    /// <summary> Executes database 'select' query. </summary>
    /// <param name="sqlQuery">SQL 'select' statement.</param>
    /// <param name="parameters">Command's parameters collection.</param>
    /// <param name="hasTransaction">True if there is an active transaction started by this object.</param>
    /// <returns>First table cell value returned by the query.</returns>
    public object? ExecuteScalarDBQuery(string sqlQuery, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters,
        bool hasTransaction) =>
        !sqlQuery.Trim().StartsWith("select", StringComparison.OrdinalIgnoreCase)
            ? throw new InvalidOperationException("SQL 'select' query expected.")
            : _oleDbConnection!.ExecuteScalarDbQuery(sqlQuery, parameters, hasTransaction);

    /// <summary> Gets a database tables list.</summary>
    /// <returns>Database tables list as IList for type of String.</returns>
    public IList<string> GetTables() => _oleDbConnection!.GetTables();

    /// <summary> Gets list of a table column names. </summary>
    /// <param name="table">Database table name.</param>
    /// <param name="hasTransaction">True if there is an active transaction started by this object.</param>
    /// <returns>List of table column names for type of String.</returns>
    public IList<string> GetColumnNames(string table, bool hasTransaction) => _oleDbConnection!.GetColumnNames(table, hasTransaction);

    /// <summary> Releases SQL connection to the database.</summary>
    public void Dispose()
    {
        // A wrapped connection is left alone when disposeExternal is false. An owned connection is
        // always disposed here.
        if (_isExternal && !_disposeExternal) return;
        _oleDbConnection?.Dispose();
    }
}
