// Stands in for System.Data.OleDb.OleDbDataAdapter: Fill reads the SelectCommand's rows into a
// DataSet table as DbDataAdapter does (a repeated column name gets 1, 2, ... appended; the rows are
// accepted). The insert, update and delete commands are only kept.
namespace System.Data.OleDb;

public sealed class OleDbDataAdapter : IDisposable
{
    public OleDbCommand? SelectCommand { get; set; }

    public OleDbCommand? InsertCommand { get; set; }

    public OleDbCommand? UpdateCommand { get; set; }

    public OleDbCommand? DeleteCommand { get; set; }

    public int Fill(DataSet dataSet, string srcTable)
    {
        using var reader = (SelectCommand ?? throw new InvalidOperationException("The SelectCommand property has not been initialized.")).ExecuteReader();
        var table = dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
        var hasRow = reader.Read();
        if (table.Columns.Count == 0)
            for (var i = 0; i < reader.FieldCount; i++)
            {
                var name = reader.GetName(i);
                var unique = name;
                for (var n = 1; table.Columns.Contains(unique); n++) unique = name + n;
                table.Columns.Add(unique, reader.GetFieldType(i));
            }

        var count = 0;
        for (; hasRow; hasRow = reader.Read(), count++)
        {
            var values = new object[reader.FieldCount];
            for (var i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
            table.LoadDataRow(values, true);
        }

        return count;
    }

    public void Dispose()
    {
    }
}
