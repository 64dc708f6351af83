using System.IO;
using System.Linq;

namespace Landeno.Data.OleDatabases;

/// <summary>
/// Makes a new, empty catalogue database file from the schema that ships with this assembly
/// (schema/catalogue.sql): the tables and columns the catalogue code queries.
/// </summary>
public static class CatalogueDatabaseTemplate
{
    /// <summary>Creates the database file, replacing a file of that name.</summary>
    public static void CreateDatabase(string databaseFileName)
    {
        // An empty file is an empty database to the SQLite-backed OleDb stand-in (stubs/OleDb).
        File.WriteAllBytes(databaseFileName, []);

        using var stream = typeof(CatalogueDatabaseTemplate).Assembly.GetManifestResourceStream("Landeno.Data.OleDatabases.catalogue.sql")!;
        using var reader = new StreamReader(stream);
        var lines = reader.ReadToEnd().Split('\n').Where(line => !line.TrimStart().StartsWith("--"));
        var statements = string.Join("\n", lines).Split(';').Select(statement => statement.Trim()).Where(statement => statement.Length > 0);

        using var connection = new OleDatabaseConnection(databaseFileName, "");
        connection.Open();
        foreach (var statement in statements)
        {
            using var command = new OleDatabaseCommand(connection.Reference, statement);
            command.Execute();
        }

        connection.Close();
    }
}
