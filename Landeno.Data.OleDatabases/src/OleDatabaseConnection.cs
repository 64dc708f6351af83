using System;
using System.Data;
using System.Data.OleDb;
using System.Threading;
using Dial.Exceptions;

namespace Landeno.Data.OleDatabases;

/// <summary>
///     Manages a database connection and database file.
///     <para />
///     It provides a way to operate a database file through the OLE DB provider.
///     Class interface provides the ability to access database file
///     including SQL command execution initiation.
/// </summary>
public sealed class OleDatabaseConnection : IDisposable
{
    //====================== Private static constant ======================

    private static readonly object Lock = new();

    /// <summary>
    /// The Jet 4.0 provider exists only for 32-bit processes, so 64-bit processes use ACE.
    /// %Database and %Password are replaced as plain text.
    /// </summary>
    private static readonly string DefaultConnectionString = Environment.Is64BitProcess
        ? "Provider=Microsoft.ACE.OLEDB.16.0; Data Source=%Database; Jet OLEDB:Database Password=%Password;"
        : "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=%Database; Jet OLEDB:Database Password=%Password;";

    /// <summary>
    /// Substituted whenever no password, or an empty one, is given.
    /// </summary>
    private const string DefaultPassword = "''";

    //======================= Private Fields =======================

    private string? _databaseFileName;

    //======================= Connection fields ====================

    private OleDbTransaction? _oleDbTransaction;

    //====================== Private methods =======================

    private string GetConnectionStringPropertyValue(string connectionString, string propertyName)
    {
        // A match at index 0 counts as not found, so the property must not start the string.
        // "Password=" also matches inside "Jet OLEDB:Database Password=".
        var index = connectionString.IndexOf(propertyName, 0, StringComparison.CurrentCulture);

        if (index is -1 or 0)
            return "";

        index += propertyName.Length;

        // The value runs to the next ';' or to the end of the string, with no trimming. For
        // example, "Provider=P; Data Source=C:\db.accdb; ..." gives "C:\db.accdb".
        var separatorIndex = connectionString.IndexOf(";", index, StringComparison.CurrentCulture);

        if (separatorIndex == -1)
            separatorIndex = connectionString.Length;

        return connectionString.Substring(index, separatorIndex - index);
    }

    /// <summary>
    /// One provider connection is used for the object's whole lifetime. The property setters
    /// rewrite its connection string in place.
    /// </summary>
    private readonly OleDbConnection _innerConnection = new();
    private string _databasePassword = DefaultPassword;


    //======================================================================

    /// <summary>Default constructor. Creates a database connection object.</summary>
    /// <remarks>
    ///     Does not connect to database, only initializes an internal
    ///     connection object.
    /// </remarks>
    public OleDatabaseConnection(string connectionString)
    {
        if (string.IsNullOrEmpty(connectionString))
            throw new ArgumentNullException(nameof(connectionString));

        if (!connectionString.Contains("Provider=") || !connectionString.Contains("Data Source="))
            throw new ArgumentException(
                "Invalid connection string.");
        _innerConnection.ConnectionString = connectionString;
        _databaseFileName = GetConnectionStringPropertyValue(connectionString, "Data Source=");
        // Counted at construction, not at Open, and released in Dispose. Open and close cycles
        // therefore never change the count. The key is the Data Source text as written, so
        // different spellings of one path are counted separately.
        ConnectionTracker.Open(_databaseFileName);
        _databasePassword = GetConnectionStringPropertyValue(connectionString, "Password=");
    }

    /// <summary>Creates a database connection object using database properties.</summary>
    /// <param name="databaseFileName">Database file path.</param>
    /// <param name="password">
    ///     Database connection password. Leave empty ("") for the old DBs which are not password protected or a password does not contain any
    ///     characters.
    /// </param>
    /// <remarks>
    ///     Does not connect to database, only initializes an internal
    ///     connection object.
    /// </remarks>
    public OleDatabaseConnection(string databaseFileName, string password)
    {
        if (string.IsNullOrEmpty(databaseFileName))
            throw new ArgumentNullException(nameof(databaseFileName));

        _databaseFileName = databaseFileName;
        ConnectionTracker.Open(_databaseFileName);
        // Null or empty keeps DefaultPassword.
        if (!string.IsNullOrEmpty(password)) _databasePassword = password;

        _innerConnection.ConnectionString = DefaultConnectionString.Replace("%Database", _databaseFileName)
            .Replace("%Password", _databasePassword);
    }

    /// <summary>Opens database connection.</summary>
    /// <remarks>Fails when connection properties are not set.</remarks>
    public ConnectionState Open()
    {
        // Returns early without taking the lock.
        if (_innerConnection.State == ConnectionState.Open) return ConnectionState.Open;

        try
        {
            // The static lock serializes Open and Close across all instances in the process. Only
            // OleDbException is translated, and other failures propagate unchanged.
            lock (Lock) _innerConnection.Open();
        }
        catch (OleDbException e)
        {
            throw new OleDatabaseException(e.Message, e);
        }

        return ConnectionState.Open;
    }

    /// <summary>Closes database connection.</summary>
    public ConnectionState Close()
    {
        // Closing an already closed connection does nothing.
        if (_innerConnection.State == ConnectionState.Closed) return ConnectionState.Closed;

        lock (Lock) _innerConnection.Close();
        return ConnectionState.Closed;
    }

    /// <summary> Gets connection state.</summary>
    public ConnectionState State => _innerConnection.State;

    /// <summary> Gets connection object.</summary>
    public OleDbConnection Reference => _innerConnection;

    /// <summary>Gets database transaction when is initiated. Null if the transaction is not yet initiated.</summary>
    public OleDbTransaction? Transaction => _oleDbTransaction;

    /// <summary>Gets a transaction isolation level. May cause exception if transaction is not initiated yet.</summary>
    public IsolationLevel TransactionIsolationLevel => _oleDbTransaction!.IsolationLevel;

    /// <summary>Initiates a transaction. After complete all data activities call commit or rollback transaction.</summary>
    /// <remarks>Invoke CommitTransaction() or RollbackTransaction() after this initialization.</remarks>
    /// <returns>Opened OleDb transaction.</returns>
    public OleDbTransaction BeginTransaction()
    {
        // Opens the connection implicitly, so a transaction can begin on a closed connection.
        if (_innerConnection.State != ConnectionState.Open) Open();

        // The previous transaction is disposed without being committed.
        _oleDbTransaction?.Dispose();
        _oleDbTransaction = _innerConnection.BeginTransaction();
        return _oleDbTransaction;
    }

    /// <summary>
    ///     Initiates a transaction. After complete all data activities call CommitTransaction()
    ///     or RollbackTransaction() method.
    /// </summary>
    /// <param name="isolationLevel">Database transaction isolation level.</param>
    /// <returns>Opened MS Access transaction.</returns>
    public OleDbTransaction BeginTransaction(IsolationLevel isolationLevel)
    {
        if (_innerConnection.State != ConnectionState.Open) Open();

        _oleDbTransaction?.Dispose();
        _oleDbTransaction = _innerConnection.BeginTransaction(isolationLevel);
        return _oleDbTransaction;
    }

    /// <summary> Writes transaction database updates. </summary>
    public void CommitTransaction()
    {
        // Requires an open connection and a pending transaction. Afterwards Transaction returns
        // null.
        if (_innerConnection.State != ConnectionState.Open)
            throw new InvalidOperationException("Database connection has to be open.");

        _oleDbTransaction!.Commit();
        _oleDbTransaction.Dispose();
        _oleDbTransaction = null;
    }

    /// <summary> Drops database transaction without applying any updates to the database. </summary>
    public void RollbackTransaction()
    {
        if (_innerConnection.State != ConnectionState.Open)
            throw new InvalidOperationException("Database connection has to be open.");

        _oleDbTransaction!.Rollback();
        _oleDbTransaction.Dispose();
        _oleDbTransaction = null;
    }

    /// <summary> Gets and sets path to database connect.</summary>
    /// <exception cref="InvalidOperationException">
    ///     Database connection has to be closed before changing any of the
    ///     sql connection dependent properties.
    /// </exception>
    public string? DatabaseFileName
    {
        set
        {
            // Both setters work only while the connection is closed.
            if (_innerConnection.State != ConnectionState.Closed)
                throw new InvalidOperationException();

            // ConnectionTracker is not told of the change. Dispose releases the count under
            // whatever name this property holds at that time.
            _databaseFileName = value;
            // The connection string is rebuilt from the default template. A custom string given to
            // the first constructor is replaced, provider included.
            _innerConnection.ConnectionString = DefaultConnectionString.Replace("%Database", value)
                .Replace("%Password", _databasePassword);
        }

        get => _databaseFileName;
    }

    /// <summary> Gets and sets connecting to database password.</summary>
    /// <exception cref="InvalidOperationException">
    ///     Database connection has to be closed before changing any of the
    ///     sql connection dependent properties.
    /// </exception>
    public string? Password
    {
        set
        {
            if (_innerConnection.State != ConnectionState.Closed)
                throw new InvalidOperationException();

            // Resets first, so null or empty restores DefaultPassword.
            _databasePassword = DefaultPassword;
            if (!string.IsNullOrEmpty(value)) _databasePassword = value;

            _innerConnection.ConnectionString = DefaultConnectionString.Replace("%Database", _databaseFileName)
                .Replace("%Password", _databasePassword);
        }
        get => _databasePassword;
    }

    public void Dispose()
    {
        _oleDbTransaction?.Dispose();
        _innerConnection?.Dispose();
        // Each call lowers the tracker count once, floored at zero. Null or empty names are
        // ignored there.
        ConnectionTracker.Close(_databaseFileName!);
    }
}
