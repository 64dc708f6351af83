namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// Raw bytes that fill a whole stream.
/// </summary>
public interface IBinaryDataContainer : IItem
{
    byte[] Data { get; }

    bool Valid { get; }

    void Load(Stream stream);

    void Save(Stream stream);
}
