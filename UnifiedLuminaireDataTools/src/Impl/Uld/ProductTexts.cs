/*
 * Holds a product's texts per language. ProductTextContainer reads and writes six strings as the
 * base record and two as the extended record. ProductTexts plugs it into
 * TextDictionaryExtendedBase by creating empty containers, reading a container's base record as a
 * dictionary value and filling a container's extended part. The base and extended passes are
 * separate, so a container's strings are complete only after both Load and LoadExtended have run.
 */
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Uld;

/// <summary>
/// Texts of a product for one language. Description to ArticleName form the base record, ExtraRef
/// and TenderText the extended record.
/// </summary>
public class ProductTextContainer : ItemExtendedBase, IProductTextContainer
{
    /// <summary>
    /// Every string starts empty rather than null, so a new container saves eight empty ULD
    /// strings.
    /// </summary>
    public string Description { get; set; } = string.Empty;
    public string Family { get; set; } = string.Empty;
    public string Assortment { get; set; } = string.Empty;
    public string OrderNo { get; set; } = string.Empty;
    public string ArticleNo { get; set; } = string.Empty;
    public string ArticleName { get; set; } = string.Empty;
    public string ExtraRef { get; set; } = string.Empty;
    public string TenderText { get; set; } = string.Empty;

    /// <summary>
    /// The order must match Save exactly; ExtraRef and TenderText keep their previous values here
    /// until LoadExtended runs.
    /// </summary>
    public override void Load(BinaryReader reader)
    {
        Description = reader.ReadUldString();
        Family = reader.ReadUldString();
        Assortment = reader.ReadUldString();
        OrderNo = reader.ReadUldString();
        ArticleNo = reader.ReadUldString();
        ArticleName = reader.ReadUldString();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.WriteUldString(Description);
        writer.WriteUldString(Family);
        writer.WriteUldString(Assortment);
        writer.WriteUldString(OrderNo);
        writer.WriteUldString(ArticleNo);
        writer.WriteUldString(ArticleName);
    }

    public override void LoadExtended(BinaryReader reader)
    {
        ExtraRef = reader.ReadUldString();
        TenderText = reader.ReadUldString();
    }

    public override void SaveExtended(BinaryWriter writer)
    {
        writer.WriteUldString(ExtraRef);
        writer.WriteUldString(TenderText);
    }
}

/// <summary>
/// Language-keyed product texts.
/// </summary>
public class ProductTexts : TextDictionaryExtendedBase<IProductTextContainer>, IProductTexts
{
    protected override IProductTextContainer CreateEmpty() => new ProductTextContainer();

    /// <summary>
    /// Reads only the base record; the extended strings stay empty until ReadExtendedValue fills
    /// them.
    /// </summary>
    protected override IProductTextContainer ReadValue(BinaryReader reader)
    {
        var container = new ProductTextContainer();
        container.Load(reader);
        return container;
    }

    /// <summary>
    /// The reader is not used; the container returned has all eight strings empty.
    /// </summary>
    protected override IProductTextContainer CreateNewExtendedValue(BinaryReader reader) => CreateEmpty();

    protected override void ReadExtendedValue(IProductTextContainer container, BinaryReader reader) => container.LoadExtended(reader);
}
