/*
 * Reads and writes an SLD compound file: a root storage holding a contents stream plus one
 * sub-storage per ULD product. Save stamps the class id, removes old contents streams, writes
 * CONTENTS_46 and then stores each product under its article id. PrepareLoad empties the
 * collections, and LoadItem sends contents streams to LoadContents and hex-named storages to
 * UldProduct. The file and byte-array entry points wrap OpenMcdf compound files around these
 * storage methods. IsFileReadable checks child names only and loads nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using OblaNix.Abstract.CompoundFile;
using OblaNix.CompoundFile;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Sld;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.Uld;

namespace UnifiedLuminaireDataTools.Impl.Sld;

public sealed class SldProduct : ContainerBase, ISldProduct
{
    #region Consts

    /// <summary>
    /// This default class id is written into new files, and loading replaces Clsid with the value
    /// stored in the contents stream.
    /// </summary>
    private static readonly Guid DefaultClsid = new("3e10cfea-3bf2-441f-b948-4e87290e58fc");

    #endregion

    #region Properties

    #region ISldProduct

    public Guid Clsid { get; set; }

    public List<IUldProduct> Products { get; } = [];

    public ISldVersion Version { get; set; } = new SldVersion();

    public ISldAttributes Attributes { get; set; } = new SldAttributes();

    public List<ISldOperation> Operations { get; } = [];

    public string FileName { get; set; } = string.Empty;

    #endregion

    #endregion

    #region Constructor

    public SldProduct()
    {
        Clsid = DefaultClsid;
    }

    #endregion

    #region Methods

    #region Overrides

    public override void Save(ICFStorage storage)
    {
        storage.Clsid = Clsid;
        // Both contents names are removed, so rewriting an existing storage leaves only the
        // freshly written CONTENTS_46.
        if (!storage.IsEmpty())
        {
            storage.DeleteSafely("CONTENTS");
            storage.DeleteSafely("CONTENTS_46");
        }

        SaveContents(storage);
        SaveProducts(storage);
    }

    #endregion

    #region IO

    private void SaveContents(ICFStorage storage)
    {
        using var stream = storage.CreateStream("CONTENTS_46");
        SaveContents(stream.BaseStream);
    }

    private void SaveContents(Stream stream)
    {
        using var writer = new BinaryWriter(stream);
        SaveContents(writer);
    }

    /// <summary>
    /// The field order must mirror LoadContents: class id, version, attributes, then the operation
    /// count followed by each operation.
    /// </summary>
    private void SaveContents(BinaryWriter writer)
    {
        writer.WriteGuid(Clsid);
        ((IItem)Version).Save(writer);
        ((IItem)Attributes).Save(writer);
        writer.Write(Operations.Count);
        foreach (var item in Operations) ((IItem)item).Save(writer);
    }

    private void SaveProducts(ICFStorage storage)
    {
        foreach (var item in Products)
        {
            // The sub-storage name is the article id as eight lowercase hex digits, so 255 becomes
            // "000000ff", which IsItemArticleNumber accepts on load.
            var name = item.ArticleId.ToString("x8", CultureInfo.InvariantCulture);
            var storageLocal = storage.CreateStorage(name);
            item.Save(storageLocal);
        }
    }

    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        switch (item)
        {
            case { Name: "CONTENTS" or "CONTENTS_46" }:
                LoadContents(item.AsStream.BaseStream);
                return;

            // If the name is not hex or UldProduct fails to load, this case does not match and
            // control falls to default, so a broken product storage raises
            // UnknownStorageItemException.
            case ICFStorage storage when IsItemArticleNumber(item.Name) && TryToLoadProduct(storage, out var prod):
            {
                Products.Add(prod);
                return;
            }

            default:
                throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(SldProduct)}.");
        }
    }

    /// <summary>
    /// Any exception from UldProduct.Load is swallowed and turned into false.
    /// </summary>
    private static bool TryToLoadProduct(ICFStorage storage, out UldProduct uldProduct)
    {
        try
        {
            uldProduct = new UldProduct();
            uldProduct.Load(storage);
            return true;
        }
        catch
        {
            uldProduct = null!;
            return false;
        }
    }

    /// <summary>
    /// Clearing the collections first keeps a second Load from appending to the data of the
    /// previous one.
    /// </summary>
    protected override void PrepareLoad(ICFStorage storage)
    {
        base.PrepareLoad(storage);
        Products.Clear();
        Operations.Clear();
        Attributes.Clear();
    }

    protected override void LoadContents(BinaryReader reader)
    {
        Clsid = reader.ReadGuid();
        ((IItem)Version).Load(reader);
        ((IItem)Attributes).Load(reader);
        var opCount = reader.ReadInt32();
        for (var i = 0; i < opCount; ++i)
        {
            var op = new SldOperation(this);
            op.Load(reader);
            Operations.Add(op);
        }
    }

    public void LoadFile(string fileName)
    {
        FileName = fileName;
        using var cf = CompoundFile.OpenFile(fileName);
        Load(cf.RootStorage);
    }

    /// <summary>
    /// Unlike the file-name overload, this one leaves FileName unchanged.
    /// </summary>
    public void LoadFile(byte[] data)
    {
        using var stream = new MemoryStream(data, false);
        using var cf = CompoundFile.OpenStream(stream);
        Load(cf.RootStorage);
    }

    public byte[] SaveToArray()
    {
        using var stream = new MemoryStream();
        using var cf = CompoundFile.Create(stream, OpenMcdf.Version.V3);
        Save(cf.RootStorage);
        // cf.Save writes the compound file into the memory stream, so it has to run before
        // ToArray.
        cf.Save();
        return stream.ToArray();
    }

    public void SaveFile(string fileName)
    {
        FileName = fileName;
        using (var cf = CompoundFile.Create(FileName, OpenMcdf.Version.V3))
        {
            Save(cf.RootStorage);
            cf.Save();
        }
    }

    #endregion

    #region Check IO

    /// <summary>
    /// Any name that parses as a hexadecimal int counts, such as "000000ff"; "CONTENTS" fails
    /// because it contains non-hex letters.
    /// </summary>
    private static bool IsItemArticleNumber(string item)
        => int.TryParse(item, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out _);

    private static bool AreItemsCorrect(string[] items)
    {
        // A readable file needs at least one of the two contents names, and every other child name
        // must be hexadecimal.
        if (!items.Contains("CONTENTS") && !items.Contains("CONTENTS_46")) return false;
        return items.Except(["CONTENTS", "CONTENTS_46"]).All(IsItemArticleNumber);
    }

    public bool IsFileReadable(string fileName)
    {
        return CompoundFileHelpers.IsFileReadable(fileName, AreItemsCorrect);
    }

    public bool IsFileReadable(byte[] data)
    {
        return CompoundFileHelpers.IsFileReadable(data, AreItemsCorrect);
    }

    #endregion

    #endregion
}
