namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// A record stored inline in a contents stream.
/// </summary>
public interface IItem
{
    void Load(BinaryReader reader);

    void Save(BinaryWriter writer);
}

/// <summary>
/// A record with a second, extended part that is stored after the base records.
/// </summary>
public interface IItemExtended : IItem
{
    void LoadExtended(BinaryReader reader);

    void SaveExtended(BinaryWriter writer);
}
