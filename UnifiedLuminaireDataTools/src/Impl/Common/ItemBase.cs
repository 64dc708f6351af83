using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common;

/// <summary>
/// A record stored inline in a stream; a whole stream can hold one record.
/// </summary>
public abstract class ItemBase : IItem
{
    public abstract void Load(BinaryReader reader);

    public abstract void Save(BinaryWriter writer);

    public void Load(Stream stream)
    {
        using var reader = new BinaryReader(stream);
        Load(reader);
    }

    public void Save(Stream stream)
    {
        using var writer = new BinaryWriter(stream);
        Save(writer);
    }
}

/// <summary>
/// A record whose extended part is stored separately, after all base records.
/// </summary>
public abstract class ItemExtendedBase : ItemBase, IItemExtended
{
    public abstract void LoadExtended(BinaryReader reader);

    public abstract void SaveExtended(BinaryWriter writer);
}
