using OblaNix.Abstract.CompoundFile;

namespace UnifiedLuminaireDataTools.Abstract.Common;

/// <summary>
/// An object stored as a storage of a compound file.
/// </summary>
public interface IContainer
{
    void Load(ICFStorage storage);

    void Save(ICFStorage storage);
}
