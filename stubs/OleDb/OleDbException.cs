// Stands in for System.Data.OleDb.OleDbException (the Access OLE DB provider's error), raised by the
// SQLite-backed OleDb stand-in with the SQLite message; the SQLite exception is its InnerException.
using System.Data.Common;

namespace System.Data.OleDb;

public sealed class OleDbException : DbException
{
    internal OleDbException(string message, Exception? innerException) : base(message, innerException)
    {
    }

    internal OleDbException(Exception innerException) : this(innerException.Message, innerException)
    {
    }
}
