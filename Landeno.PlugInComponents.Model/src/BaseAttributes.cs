/*
 * Gives every model node a NodeId and makes equality and hashing depend only on it, so instances
 * with the same NodeId match as keys in dictionaries and sets.
 */
namespace Landeno.PlugInComponents.Model;

public class BaseAttributes
{
    public int NodeId { get; set; }

    public bool Equals(BaseAttributes? other)
    {
        if (other is null) return false;
        if (ReferenceEquals(this, other)) return true;
        return other.NodeId == NodeId;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Requires the exact same runtime type, so an Article and a Lamp with equal NodeId are
        // unequal here, while the typed overload above ignores type.
        if (obj.GetType() != GetType()) return false;
        return Equals((BaseAttributes)obj);
    }

    public override int GetHashCode() => NodeId.GetHashCode();
}
