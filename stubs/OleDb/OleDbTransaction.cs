// Stands in for System.Data.OleDb.OleDbTransaction: a local transaction of the SQLite-backed OleDb
// stand-in. Disposing a transaction that is still pending rolls it back.
using Mono.Data.Sqlite;

namespace System.Data.OleDb;

public sealed class OleDbTransaction : IDisposable
{
    private readonly OleDbConnection _connection;
    private SqliteTransaction? _transaction;

    internal OleDbTransaction(OleDbConnection connection, SqliteTransaction transaction, IsolationLevel isolationLevel)
    {
        _connection = connection;
        _transaction = transaction;
        IsolationLevel = isolationLevel;
    }

    public IsolationLevel IsolationLevel { get; }

    internal SqliteTransaction? Inner => _transaction;

    public void Commit() => End(true);

    public void Rollback() => End(false);

    public void Dispose()
    {
        if (_transaction != null) Rollback();
    }

    private void End(bool commit)
    {
        var transaction = _transaction ?? throw new InvalidOperationException("This OleDbTransaction has completed; it is no longer usable.");
        try
        {
            if (commit) transaction.Commit();
            else transaction.Rollback();
        }
        catch (SqliteException e)
        {
            throw new OleDbException(e);
        }
        finally
        {
            transaction.Dispose();
            _transaction = null;
            _connection.TransactionEnded(this, commit);
        }
    }
}
