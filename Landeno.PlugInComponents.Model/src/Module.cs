/*
 * A module with total load, size, shape, a list of channels, a name and an Ldc id.
 */
using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

public class Module : BaseAttributes
{
    public double TotalLoad { get; set; }
    public List<Channel>? Channels { get; set; }
    public double SizeX { get; set; }
    public double SizeY { get; set; }
    public int Shape { get; set; }

    // Name + Ldc to avoid unnessecary LDCs
    public string? Name { get; set; }
    /// <summary>
    /// Equality still comes only from the inherited NodeId, not from Name and Ldc.
    /// </summary>
    public int Ldc { get; set; }
}
