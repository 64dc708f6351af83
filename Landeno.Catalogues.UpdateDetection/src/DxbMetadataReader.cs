/*
 * Reads a database update timestamp from the _DatabaseStatus table of the file at the given path,
 * opening a new connection for each call and always closing it afterwards. The Value of the row
 * whose Property is DBTimestamp is parsed as a long.
 */
using System.Data;
using Landeno.Data.OleDatabases;
using System.Data.OleDb;

namespace Landeno.Catalogues.UpdateDetection
{
    public class DxbMetadataReader : IDatabaseMetadataReader
    {
        private readonly string _path;

        public DxbMetadataReader(string path)
        {
            _path = path;
        }

        public long GetTimestamp()
        {
            // Stays 0 when the query returns no row or more than one.
            long result = 0;

            // Open connection to .dxb db
            var connection = new OleDatabaseConnection(_path, "");

            try
            {
                connection.Open();

                // Get update timestamp
                OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> timestampParameters =
                    new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                // Binds the property name to the [PropertyName:] placeholder in the query text
                // below.
                timestampParameters.Add(new OleDatabaseCommandParameter("PropertyName:", OleDbType.VarChar, "DBTimestamp"));

                using (
                    OleDatabaseCommand timestampCommand =
                        new OleDatabaseCommand(connection.Reference,
                            @"SELECT [Value] FROM [_DatabaseStatus] WHERE ([_DatabaseStatus].[Property] = [PropertyName:]);",
                            timestampParameters))
                {
                    // Get database timestamp
                    DataTable results = (DataTable) timestampCommand.Execute();

                    if (results.Rows.Count == 1)
                    {
                        // long.Parse throws FormatException or OverflowException for a non-numeric
                        // or out-of-range Value, and the finally block still runs.
                        result = long.Parse(results.Rows[0]["Value"].ToString());
                    }
                }
            }
            finally
            {
                // Closes only a connection that is not already closed, which covers failures in
                // Open or in the query.
                if (connection.State != ConnectionState.Closed)
                    connection.Close();
            }

            return result;
        }
    }
}
