using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace Landeno.Data.OleDatabases;

/// <summary>
///     Presents an SQL statement or a stored procedure to be executed
///     against a MS Access database.
/// </summary>
public sealed class OleDatabaseCommand : IDisposable
{
    private readonly OleDbCommand _oleDbCommand;
    private readonly string _commandString;
    private readonly CommandStringType _commandStringType;
    private OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>? _commandParameterCollection;
    private DataSet? _dataSet;

    //======================================================================

    /// <summary>
    ///     Creates an instance of the class. Requires a valid OleDatabaseConnection connection,
    ///     the SQL statement text is not empty, and the connection must be either opened or assigned to a transaction.
    /// </summary>
    /// <remarks>
    ///     Both the 'connection' and 'commandString' parameters cannot be null,
    ///     otherwise an exception will be thrown. In addition, when a command
    ///     string is empty, an exception will also be thrown.
    /// </remarks>
    public OleDatabaseCommand(OleDbConnection connection, string commandString)
    {
        // A connection is required because every execution checks its state first.
        if (connection is null)
            throw new ArgumentNullException();

        // A whitespace-only statement counts as empty.
        if (string.IsNullOrEmpty(commandString.Trim()))
            throw new ArgumentNullException();

        // The trimmed text is stored so that the leading keyword starts at position 0 when the
        // command kind is detected.
        _commandString = commandString.Trim();
        // The kind is fixed once here. It must come after _commandString is assigned because
        // detection reads that field.
        _commandStringType = DetermineCommandStringType();
        _oleDbCommand = new OleDbCommand(_commandString, connection);
    }

    /// <summary>
    ///     Creates an instance of the class. Requires a valid OleDbConnection connection,
    ///     the SQL statement text is not empty, and the transaction parameter defines
    ///     the transaction the command is assigned to.
    /// </summary>
    /// <remarks>
    ///     Both the 'connection' and 'commandString' parameters cannot be null,
    ///     otherwise an exception will be thrown. In addition, when a command
    ///     string is empty, an exception will also be thrown.
    /// </remarks>
    public OleDatabaseCommand(OleDbConnection connection, string commandString, OleDbTransaction transaction)
    {
        // Use this overload while the connection has a pending transaction. OleDb rejects commands
        // that are not attached to it.
        if (connection is null)
            throw new ArgumentNullException();

        if (string.IsNullOrEmpty(commandString.Trim()))
            throw new ArgumentNullException();

        _commandString = commandString.Trim();
        _commandStringType = DetermineCommandStringType();
        // The command is enlisted in the given transaction, so its changes commit or roll back
        // with it.
        _oleDbCommand = new OleDbCommand(_commandString, connection, transaction);
    }

    /// <summary>
    ///     Creates an instance of the class. Requires a valid OleDbConnection connection,
    ///     valid SQL statement text, and the 'commandParameterCollection' parameter
    ///     that provides the input command variables.
    /// </summary>
    /// <remarks>
    ///     Both the 'connection' and 'commandString' parameters cannot be null,
    ///     otherwise an exception will be thrown. In addition, when a command
    ///     string is empty, an exception will also be thrown.
    /// </remarks>
    public OleDatabaseCommand(OleDbConnection connection, string commandString,
        OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameterCollection)
    {
        if (connection is null)
            throw new ArgumentNullException();

        if (string.IsNullOrEmpty(commandString.Trim()))
            throw new ArgumentNullException();

        _commandString = commandString.Trim();
        _commandStringType = DetermineCommandStringType();
        // The collection is kept by reference. Its items are copied into the OleDb command only at
        // Execute, so later edits to the collection still take effect.
        _commandParameterCollection = commandParameterCollection;
        _oleDbCommand = new OleDbCommand(_commandString, connection);
    }

    /// <summary>
    ///     Creates an instance of the class. Requires a valid OleDbConnection connection,
    ///     valid SQL statement text, and the 'transaction' parameter that defines the
    ///     transaction the command is assigned to. The 'commandParameterCollection' argument
    ///     provides the ability to add input command variables.
    /// </summary>
    /// <remarks>
    ///     Both the 'connection' and 'commandString' parameters cannot be null,
    ///     otherwise an exception will be thrown. In addition, when a command
    ///     string is empty, an exception will also be thrown.
    /// </remarks>
    public OleDatabaseCommand(OleDbConnection connection, string commandString,
        OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> commandParameterCollection, OleDbTransaction transaction)
    {
        if (connection is null)
            throw new ArgumentNullException();

        if (string.IsNullOrEmpty(commandString.Trim()))
            throw new ArgumentNullException();

        _commandString = commandString.Trim();
        _commandStringType = DetermineCommandStringType();
        _commandParameterCollection = commandParameterCollection;
        _oleDbCommand = new OleDbCommand(_commandString, connection, transaction);
    }

    /// <summary>
    /// Classifies by prefix only, on the invariant lower-case text. For example, "INSERT INTO t
    /// ..." gives Insert. "insert  into" with two spaces and "(select ...)" both give Unknown. The
    /// text after the prefix is not checked.
    /// </summary>
    private CommandStringType DetermineCommandStringType()
    {
        var lowerCommandString = _commandString.ToLowerInvariant();

        if (lowerCommandString.StartsWith("select"))
            return CommandStringType.Select;
        if (lowerCommandString.StartsWith("insert into"))
            return CommandStringType.Insert;
        if (lowerCommandString.StartsWith("update"))
            return CommandStringType.Update;
        if (lowerCommandString.StartsWith("delete"))
            return CommandStringType.Delete;
        if (lowerCommandString.StartsWith("create"))
            return CommandStringType.Create;
        if (lowerCommandString.StartsWith("drop"))
            return CommandStringType.Drop;
        if (lowerCommandString.StartsWith("alter"))
            return CommandStringType.Alter;

        // Access crosstab queries start with TRANSFORM. They return rows and are handled like a
        // select.
        return lowerCommandString.StartsWith("transform") ? CommandStringType.Transform : CommandStringType.Unknown;
    }

    /// <summary>
    /// Private, and used only to choose an Execute branch.
    /// </summary>
    private enum CommandStringType
    {
        Unknown = 0,
        Select = 1,
        Insert = 2,
        Update = 3,
        Delete = 4,
        Create = 5,
        Drop = 6,
        Alter = 7,
        Transform = 8
    }

    /// <summary> Gets and sets a collection of command parameters. </summary>
    public OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>? ParameterCollection
    {
        // Setting null makes later executions keep whatever parameters the OleDb command already
        // holds.
        get => _commandParameterCollection;
        set => _commandParameterCollection = value;
    }

    /// <summary>Gets a variable that informs for how many records 'update' or 'delete' query had changed.</summary>
    public int EffectedRecords => _effectedRecords;

    /// <summary>
    ///     Gets a variable that informs about identifier of a record inserted
    ///     by SQL 'insert' statement.
    /// </summary>
    public int InsertedRecordId => _insertedRecordId;

    /// <summary>
    /// Reused across executions. The DDL branches replace it with a fresh adapter.
    /// </summary>
    private OleDbDataAdapter _dataAdapter = new();
    /// <summary>
    /// Stays -1 until an execution sets it. DDL statements also leave it at -1.
    /// </summary>
    private int _effectedRecords = -1;
    /// <summary>
    /// Set only by an insert. Every other kind resets it to -1.
    /// </summary>
    private int _insertedRecordId = -1;

    /// <summary> Adds command parameter.</summary>
    /// <param name="commandParameter">Instance of OleDatabaseCommandParameter.</param>
    public void AddParameter(OleDatabaseCommandParameter commandParameter)
    {
        _commandParameterCollection ??= [];

        // The collection silently ignores null items and names that are already present.
        _commandParameterCollection.Add(commandParameter);
    }

    /// <summary>
    /// The OleDb provider binds parameters by position, not by name. Collection order must
    /// therefore match the order of the ? placeholders in the statement.
    /// </summary>
    private void AssignCommandParameter()
    {
        // With no parameters, the earlier bindings on the command are not cleared. Parameters from
        // a previous Execute stay attached.
        if (_commandParameterCollection is null || _commandParameterCollection.Count() <= 0) return;

        // Clearing first keeps repeated executions from adding the same parameters twice.
        _oleDbCommand.Parameters.Clear();

        foreach (OleDatabaseCommandParameter commandParameter in _commandParameterCollection)
            _oleDbCommand.Parameters.Add(commandParameter.Name, commandParameter.Type).Value = commandParameter.Value;
    }

    /// <summary>
    ///     Executes an SQL statement.
    ///     <list type="bullet">
    ///         <item>
    ///             <term>Select</term>
    ///             <description>Executed via the Fill() method of the data adapter. Returns a DataTable.</description>
    ///         </item>
    ///         <item>
    ///             <term>Insert</term>
    ///             <description>Executed right away without the Update() method of the data adapter. Returns an integer.</description>
    ///         </item>
    ///         <item>
    ///             <term>Update</term>
    ///             <description>Executed right away without the Update() method of the data adapter. Returns an integer.</description>
    ///         </item>
    ///         <item>
    ///             <term>Delete</term>
    ///             <description>Executed right away without the Update() method of the data adapter. Returns an integer.</description>
    ///         </item>
    ///         <item>
    ///             <term>Create</term>
    ///             <description>Executed right away without the Update() method of the data adapter. Returns -1.</description>
    ///         </item>
    ///         <item>
    ///             <term>Drop</term>
    ///             <description>Executed right away without the Update() method of the data adapter. Returns -1.</description>
    ///         </item>
    ///         <item>
    ///             <term>Alter</term>
    ///             <description>Executed right away without the Update() method of the data adapter. Returns -1.</description>
    ///         </item>
    ///         <item>
    ///             <term>Transform</term>
    ///             <description>Executed via the Fill() method of the data adapter. Returns a DataTable.</description>
    ///         </item>
    ///         <item>
    ///             <term>Unknown</term>
    ///             <description>Query is not recognized as the SQL command! Invalid operation exception is thrown.</description>
    ///         </item>
    ///     </list>
    /// </summary>
    /// <remarks>
    ///     Command objects cannot be executed on a connection that is in the "closed" state.
    /// </remarks>
    public object Execute()
    {
        // This check runs outside the try block, so its exception is not wrapped.
        if (_oleDbCommand.Connection!.State != ConnectionState.Open)
            throw new InvalidOperationException(
                "Database connection has to be open.");

        AssignCommandParameter();

        object result;

        try
        {
            switch (_commandStringType)
            {
                case CommandStringType.Select:
                    {
                        // The previous result set is released. DataStorage afterwards reflects
                        // only the latest select.
                        _dataSet?.Dispose();
                        _dataSet = new DataSet("CommandExecutionResult");
                        _dataAdapter.SelectCommand = _oleDbCommand;
                        _dataAdapter.Fill(_dataSet, "QueryResult");

                        // A copy is returned because _dataSet is disposed on the next Execute or
                        // on Dispose.
                        result = _dataSet.Tables[0].Copy();

                        _insertedRecordId = -1;
                        // For selects, EffectedRecords holds the number of rows returned.
                        _effectedRecords = _dataSet.Tables[0].Rows.Count;
                        break;
                    }

                case CommandStringType.Insert:
                    {
                        _dataAdapter.InsertCommand = _oleDbCommand;
                        _dataSet?.Dispose();
                        _dataSet = null;
                        _effectedRecords = _oleDbCommand.ExecuteNonQuery();
                        result = _effectedRecords;

                        // The identity is read through the same command, so it uses the same
                        // connection and transaction. @@IDENTITY is scoped to the connection that
                        // performed the insert.
                        _oleDbCommand.CommandText = "SELECT @@IDENTITY";
                        try
                        {
                            // The unboxing succeeds only for a boxed Int32. Any other type throws
                            // InvalidCastException, which the catch below wraps.
                            _insertedRecordId = (int)_oleDbCommand.ExecuteScalar()!;
                        }
                        finally
                        {
                            _oleDbCommand.CommandText = _commandString;
                        }
                        break;
                    }

                case CommandStringType.Update:
                    {
                        _dataAdapter.UpdateCommand = _oleDbCommand;
                        _dataSet?.Dispose();
                        _dataSet = null;
                        _effectedRecords = _oleDbCommand.ExecuteNonQuery();
                        result = _effectedRecords;
                        _insertedRecordId = -1;
                        break;
                    }

                case CommandStringType.Delete:
                    {
                        _dataAdapter.DeleteCommand = _oleDbCommand;
                        _dataSet?.Dispose();
                        _dataSet = null;
                        _effectedRecords = _oleDbCommand.ExecuteNonQuery();
                        result = _effectedRecords;
                        _insertedRecordId = -1;
                        break;
                    }

                case CommandStringType.Create:
                    {
                        // DDL discards the adapter. This drops the select, insert, update and
                        // delete command references set by earlier executions.
                        _dataAdapter?.Dispose();
                        _dataAdapter = new OleDbDataAdapter();
                        _dataSet?.Dispose();
                        _dataSet = null;
                        _effectedRecords = -1;
                        result = _effectedRecords;
                        _insertedRecordId = -1;
                        // The row count from ExecuteNonQuery is ignored, so DDL always returns -1.
                        _oleDbCommand.ExecuteNonQuery();
                        break;
                    }

                case CommandStringType.Drop:
                    {
                        _dataAdapter?.Dispose();
                        _dataAdapter = new OleDbDataAdapter();
                        _dataSet?.Dispose();
                        _dataSet = null;
                        _effectedRecords = -1;
                        result = _effectedRecords;
                        _insertedRecordId = -1;
                        _oleDbCommand.ExecuteNonQuery();
                        break;
                    }

                case CommandStringType.Alter:
                    {
                        _dataAdapter?.Dispose();
                        _dataAdapter = new OleDbDataAdapter();
                        _dataSet?.Dispose();
                        _dataSet = null;
                        _effectedRecords = -1;
                        result = _effectedRecords;
                        _insertedRecordId = -1;
                        _oleDbCommand.ExecuteNonQuery();
                        break;
                    }

                // Crosstab output is read exactly like a select. The row count goes to
                // EffectedRecords.
                case CommandStringType.Transform:
                    {
                        _dataSet?.Dispose();
                        _dataSet = new DataSet("CommandExecutionResult");
                        _dataAdapter.SelectCommand = _oleDbCommand;
                        _dataAdapter.Fill(_dataSet, "QueryResult");

                        result = _dataSet.Tables[0].Copy();

                        _insertedRecordId = -1;
                        _effectedRecords = _dataSet.Tables[0].Rows.Count;
                        break;
                    }

                default:
                    // This is thrown inside the try block. The caller therefore gets an
                    // InvalidOperationException wrapping another one with the same message.
                    throw new InvalidOperationException(
                        "Unknown command string type.");
            }
        }
        catch (Exception e)
        {
            // Every execution failure, including OleDbException, reaches the caller as
            // InvalidOperationException. The message is copied and the original is kept as
            // InnerException.
            throw new InvalidOperationException(e.Message, e);
        }

        return result;
    }

    /// <summary> Releases unmanaged resources of OleDatabaseCommand. </summary>
    public void Dispose()
    {
        // The result set and adapter are released before the command they reference.
        _dataSet?.Dispose();
        _dataAdapter?.Dispose();
        _oleDbCommand?.Dispose();
    }

    /// <summary>
    ///     Get a copy of DataSet storage for data returned by SQL 'select' or
    ///     Access 'transform' queries.
    /// </summary>
    public DataSet? DataStorage => _dataSet?.Copy();
}
