using System.Data.OleDb;

namespace Landeno.Data.OleDatabases;

/// <summary>Serves as a container of command parameters passed to the database to execute SQL statement.</summary>
public class OleDatabaseCommandParameter
{
    /// <summary>Creates instance of the class with empty initial field values.</summary>
    public OleDatabaseCommandParameter()
    {
        // The collection matches names exactly and case-sensitively.
        Name = "";
        Type = OleDbType.Empty;
        Value = null;
    }

    /// <summary>Creates instance of the class.</summary>
    /// <param name="parameterName">Parameter name defined by SQL statement.</param>
    /// <param name="parameterType">Access database data type.</param>
    /// <param name="parameterValue">Value to assign to the SQL command parameter.</param>
    public OleDatabaseCommandParameter(string parameterName, OleDbType parameterType, object parameterValue)
    {
        // Nothing is validated here. The value is copied to the OleDb parameter at execution. Pass
        // DBNull.Value, not null, to send a database NULL.
        Name = parameterName;
        Type = parameterType;
        Value = parameterValue;
    }

    /// <summary>Property to define and get SQL command parameter name.</summary>
    public string Name { get; set; }

    /// <summary>Property to define and get Access database type for the command parameter.</summary>
    public OleDbType Type { get; set; }

    /// <summary>Property to define and get value assigned to the command parameter.</summary>
    public object? Value { get; set; }
}
