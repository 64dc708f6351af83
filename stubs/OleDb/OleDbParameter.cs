// Stands in for System.Data.OleDb.OleDbParameter and OleDbParameterCollection: values bound by
// position, converted to the given OleDbType as the provider does before binding.
using System.Collections.Generic;
using System.Globalization;

namespace System.Data.OleDb;

public sealed class OleDbParameter(string parameterName, OleDbType oleDbType)
{
    public string ParameterName { get; set; } = parameterName;

    public OleDbType OleDbType { get; set; } = oleDbType;

    public object? Value { get; set; }

    /// <summary>The value as the provider hands it on; DBNull stays DBNull, a null value is an error.</summary>
    internal object BoundValue
    {
        get
        {
            if (Value is null) throw new OleDbException($"Parameter {ParameterName} has no default value.", null);
            if (Value is DBNull) return Value;
            return OleDbType switch
            {
                OleDbType.Integer => Convert.ToInt32(Value, CultureInfo.InvariantCulture),
                OleDbType.BigInt => Convert.ToInt64(Value, CultureInfo.InvariantCulture),
                OleDbType.Double => Convert.ToDouble(Value, CultureInfo.InvariantCulture),
                OleDbType.VarChar or OleDbType.VarWChar => Convert.ToString(Value, CultureInfo.InvariantCulture)!,
                _ => Value
            };
        }
    }
}

public sealed class OleDbParameterCollection
{
    private readonly List<OleDbParameter> _parameters = [];

    public int Count => _parameters.Count;

    public OleDbParameter this[int index] => _parameters[index];

    public OleDbParameter Add(string parameterName, OleDbType oleDbType)
    {
        var parameter = new OleDbParameter(parameterName, oleDbType);
        _parameters.Add(parameter);
        return parameter;
    }

    public void Clear() => _parameters.Clear();
}
