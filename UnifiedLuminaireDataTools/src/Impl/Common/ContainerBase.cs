/*
 * Drives loading of a compound-file storage: Load runs PrepareLoad, then LoadItem once for every
 * entry visited, then FinishLoad. Subclasses supply LoadItem, Save and the binary LoadContents.
 */
using OblaNix.Abstract.CompoundFile;
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Impl.Common;

/// <summary>
/// An object stored as a storage: loading visits every item of the storage once.
/// </summary>
public abstract class ContainerBase : IContainer
{
    public void Load(ICFStorage storage)
    {
        PrepareLoad(storage);
        storage.VisitEntriesSafe(item => LoadItem(storage, item));
        FinishLoad();
    }

    public abstract void Save(ICFStorage storage);

    protected virtual void PrepareLoad(ICFStorage storage)
    {
    }

    protected abstract void LoadItem(ICFStorage baseStorage, ICFItem item);

    protected virtual void FinishLoad()
    {
    }

    protected void LoadContents(Stream stream)
    {
        // Disposing the BinaryReader also closes the stream passed in.
        using var reader = new BinaryReader(stream);
        LoadContents(reader);
    }

    protected abstract void LoadContents(BinaryReader reader);
}
