// Stands in for System.Data.OleDb.OleDbDataReader: reads rows of the SQLite-backed OleDb stand-in and
// gives each column the .NET type the Jet provider gives its Access type (JetSql.ClrType).
using Mono.Data.Sqlite;

namespace System.Data.OleDb;

public sealed class OleDbDataReader : IDisposable
{
    private readonly SqliteCommand _command;
    private readonly SqliteDataReader _reader;

    internal OleDbDataReader(SqliteCommand command, SqliteDataReader reader)
    {
        _command = command;
        _reader = reader;
    }

    public int FieldCount => _reader.FieldCount;

    public bool Read()
    {
        try
        {
            return _reader.Read();
        }
        catch (SqliteException e)
        {
            throw new OleDbException(e);
        }
    }

    public string GetName(int ordinal) => _reader.GetName(ordinal);

    public Type GetFieldType(int ordinal) => JetSql.ClrType(_reader.GetDataTypeName(ordinal), _reader.GetFieldType(ordinal));

    public object GetValue(int ordinal) => JetSql.ClrValue(_reader.GetValue(ordinal), GetFieldType(ordinal));

    public void Dispose()
    {
        _reader.Dispose();
        _command.Dispose();
    }
}
