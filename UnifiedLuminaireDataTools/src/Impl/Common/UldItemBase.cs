/*
 * Base for ULD items that load through ContainerBase. PrepareLoad reads the VersionInfo stream
 * before any entry is visited, so a subclass's LoadContents can branch on Version. Subclasses
 * override SaveContents and LoadContents and call the base first, so the class id GUID always
 * leads CONTENTS. The picture and photometric helpers save children as numbered or fixed-name
 * storages and load them back from visited entries.
 */
using OblaNix.Abstract.CompoundFile;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Impl.Photometry;
using UnifiedLuminaireDataTools.Impl.Picture;

namespace UnifiedLuminaireDataTools.Impl.Common;

/// <summary>
/// A ULD item: a storage with a VersionInfo stream and a CONTENTS stream whose 16-byte header is
/// the class id, followed by child storages.
/// </summary>
public abstract class UldItemBase : ContainerBase, IUldItem
{
    private const string ContentsName = "CONTENTS";
    private const string VersionInfoName = "VersionInfo";
    private const string PhotometricObjName = "PhotometricObj";
    private const string PictureName = "Picture";

    /// <summary>
    /// Items stored without a VersionInfo stream are read as version 1.0.
    /// </summary>
    private static readonly IUldVersion UnversionedVersion = new UldVersion(1, 0);

    protected UldItemBase(Guid clsid, IUldVersion defaultVersion)
    {
        Clsid = clsid;
        // A copy is stored because UldVersion.Load mutates in place and would otherwise change the
        // shared default instance.
        Version = new UldVersion(defaultVersion);
    }

    public Guid Clsid { get; set; }

    public IUldVersion Version { get; private set; }

    /// <summary>
    /// Raises the version to the given one; a higher version is kept.
    /// </summary>
    public void UpdateVersionTo(IUldVersion version)
    {
        // Example: a version of 1.5 updated to 1.18 becomes 1.18 (5 < 18), while a version of 2.0
        // updated to 1.18 stays 2.0.
        if (Version.IsLower(version)) Version = new UldVersion(version);
    }

    protected override void PrepareLoad(ICFStorage storage)
    {
        // This starts as a copy of 1.0 and is overwritten only if a VersionInfo stream exists, so
        // loading never alters UnversionedVersion.
        var version = new UldVersion(UnversionedVersion);
        if (storage.TryGetStream(VersionInfoName, out _)) version.Load(storage);
        Version = version;
    }

    protected void SaveContents(ICFStorage storage)
    {
        using var stream = storage.CreateStream(ContentsName);
        // The writer is disposed before the stream, so its data is flushed before the stream is
        // closed.
        using var writer = new BinaryWriter(stream.BaseStream);
        SaveContents(writer);
    }

    protected virtual void SaveContents(BinaryWriter writer)
    {
        writer.WriteGuid(Clsid);
    }

    /// <summary>
    /// Reads only the 16-byte GUID; a subclass calls this first and then reads its own fields in
    /// the order it writes them.
    /// </summary>
    protected override void LoadContents(BinaryReader reader)
    {
        Clsid = reader.ReadGuid();
    }

    protected void SavePictureItems(ICFStorage storage, List<IUldPicture> pictures)
    {
        // Storages are named by list index, giving Picture0, Picture1 and so on.
        for (var i = 0; i < pictures.Count; i++)
        {
            pictures[i].Save(storage.CreateStorage(PictureName + i));
        }
    }

    protected IUldPicture LoadPictureItem(ICFItem item)
    {
        var picture = new UldPicture();
        picture.Load(item.AsStorage);
        return picture;
    }

    protected void SavePhotometricObject(ICFStorage storage, IUldPhotometricObject? photometricObject)
    {
        // A null object writes no PhotometricObj storage at all.
        if (photometricObject == null) return;
        photometricObject.Save(storage.CreateStorage(PhotometricObjName));
    }

    protected IUldPhotometricObject LoadPhotometricObject(ICFItem item)
    {
        var photometricObject = new UldPhotometricObject();
        photometricObject.Load(item.AsStorage);
        return photometricObject;
    }
}
