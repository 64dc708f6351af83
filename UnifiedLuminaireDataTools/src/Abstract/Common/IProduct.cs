namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// A product kept in a file of its own.
/// </summary>
public interface IProduct
{
    string FileName { get; set; }

    void LoadFile(string fileName);

    void LoadFile(byte[] data);

    void SaveFile(string fileName);

    byte[] SaveToArray();
}
