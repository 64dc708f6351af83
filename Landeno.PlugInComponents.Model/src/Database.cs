/*
 * Identifies a source database by label, internal name and a timestamp string.
 */
namespace Landeno.PlugInComponents.Model;

public class Database
{
    public string? Label { get; set; }
    public string? InternalName { get; set; }
    public string? TimeStamp { get; set; }
}
