/*
 * A named group of articles whose elements are stored in a ConcurrentDictionary keyed by int.
 */
using System.Collections.Concurrent;

namespace Landeno.PlugInComponents.Model;

public class Group : BaseAttributes
{
    public string? Name { get; set; }
    public ConcurrentDictionary<int, GroupElement>? Elements { get; set; }
}
