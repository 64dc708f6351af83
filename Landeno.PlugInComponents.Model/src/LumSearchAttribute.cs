/*
 * A search attribute value with a numeric id. Constructors without an id leave Id at 0, and the
 * parameterless one also leaves Value null.
 */
namespace Landeno.PlugInComponents.Model;

public class LumSearchAttribute
{
    public string? Value { get; set; }
    public int Id { get; set; }

    public LumSearchAttribute()
    {
    }

    public LumSearchAttribute(string value)
    {
        Value = value;
    }

    public LumSearchAttribute(string value, int id)
    {
        Value = value;
        Id = id;
    }
}
