/*
 * A text value paired with a numeric id. Without an id Id stays 0, and the parameterless
 * constructor also leaves Value null.
 */
namespace Landeno.PlugInComponents.Model;

public class DcItem
{
    public string? Value { get; set; }
    public int Id { get; set; }

    public DcItem()
    {
    }

    public DcItem(string value)
    {
        Value = value;
    }

    public DcItem(string value, int id)
    {
        Value = value;
        Id = id;
    }
}
