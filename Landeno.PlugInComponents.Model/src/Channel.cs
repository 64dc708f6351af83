/*
 * A module channel holding a name, a display name, its lamp, the lamp count and an Ldc id.
 */
namespace Landeno.PlugInComponents.Model;

public class Channel : BaseAttributes
{
    public string? Name { get; set; }
    public string? DisplayName { get; set; }
    public Lamp? Lamp { get; set; }
    public double NrLamps { get; set; }
    public int Ldc { get; set; }
}
