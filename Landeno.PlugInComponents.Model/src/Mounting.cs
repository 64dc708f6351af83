/*
 * A mounting option with its type text and id, a default distance and a mounting height.
 */
namespace Landeno.PlugInComponents.Model;

public class Mounting : BaseAttributes
{
    public string? MountingType { get; set; }
    public int MountingTypeId { get; set; }
    public double DefaultDistance { get; set; }
    public double MountingHeight { get; set; }
}
