/*
 * Loads and saves a whole product from its compound-file storage. Loading clears every collection
 * in PrepareLoad, after the base class has read the version, then dispatches each entry by name:
 * CONTENTS fills the scalar and nested data, DataItem storages become data items and
 * FilterController loads the filters. Saving writes the class id, a version raised at least to the
 * current one, CONTENTS, one storage per data item and, only when filters or relations exist, the
 * filter storage. LoadContents must read fields in exactly the order SaveContents writes them.
 */
using OblaNix.Abstract.CompoundFile;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.Mountings;
using UnifiedLuminaireDataTools.Abstract.Products;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.DataItem;
using UnifiedLuminaireDataTools.Impl.Filter;
using UnifiedLuminaireDataTools.Impl.Mountings;
using UnifiedLuminaireDataTools.Impl.UserProperty;

namespace UnifiedLuminaireDataTools.Impl.Uld;

/// <summary>
/// A product stored as a storage: CONTENTS holds its own data, "DataItem{i}" storages its data
/// items and "FilterController" its filters.
/// </summary>
public sealed class UldProduct : UldItemBase, IUldProduct
{
    private const string FilterControllerName = "FilterController";
    /// <summary>
    /// These 32 bytes are written as zeros and skipped on load.
    /// </summary>
    private const int ReservedLength = 32;

    private static readonly Guid DefaultClsid = Guid.Parse("1CB11142-62C6-11D4-A254-0060086E6D73");
    /// <summary>
    /// The current version; Save raises any lower loaded version to it before writing.
    /// </summary>
    private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_Current);

    public UldProduct() : base(DefaultClsid, DefaultVersion)
    {
        // Data items added to the product point back at it.
        DataItems = new ListWithCallbacks<IUldDataItem>(add: item => item.Product = this);
        // The controller is built with this product as its owner, and PrepareLoad replaces it with
        // a fresh one for every load.
        FilterController = new FilterController(this);
    }

    public string GlobalId { get; set; } = string.Empty;
    public string Manufacturer { get; set; } = string.Empty;
    public string Currency { get; set; } = string.Empty;
    public int ArticleId { get; set; }
    public UldCreatorFlag CreatorFlag { get; set; }
    public bool UseAdvancedJointMode { get; set; }
    public IMountingParameters DefaultMountingParams { get; } = new MountingParameters();
    public IProductTexts Texts { get; } = new ProductTexts();
    public IUserProperties UserProperties { get; } = new UserProperties();
    public IList<IUldDataItem> DataItems { get; }
    public IFilterController FilterController { get; private set; }

    public override void Save(ICFStorage storage)
    {
        storage.Clsid = Clsid;
        // This must run before SaveContents, because the GlobalId check there reads Version; for
        // example, a product loaded as 1.10 is saved as the current version.
        UpdateVersionTo(DefaultVersion);
        Version.Save(storage);
        SaveContents(storage);
        // Storages are named DataItem0 to DataItem{Count-1} by list position.
        for (var i = 0; i < DataItems.Count; i++)
        {
            DataItems[i].Save(storage.CreateStorage("DataItem" + i));
        }

        // With no filters and no relations no storage is written, and loading such a file keeps
        // the empty controller made in PrepareLoad.
        if (FilterController.Filters.Count > 0 || FilterController.FilterRelations.Count > 0)
            FilterController.Save(storage.CreateStorage(FilterControllerName));
    }

    /// <summary>
    /// Layout as counted by <see cref="UldSizeCalculator.SizeOfStream(IUldProduct)"/>: header,
    /// link count (number of data items), 44 fixed bytes (article id, creator, joint mode and
    /// reserved bytes), 8 bytes for future use, then the variable parts; the global id follows
    /// from version 1.18 on.
    /// </summary>
    protected override void SaveContents(BinaryWriter writer)
    {
        // This presizes the stream to the length UldSizeCalculator counts for this product,
        // measured from the current position.
        writer.BaseStream.SetLength(writer.BaseStream.Position + UldSizeCalculator.SizeOfStream(this));
        base.SaveContents(writer);
        // The count is written as a 16-bit value, so more than 32767 data items would wrap to a
        // negative number.
        writer.Write((short)DataItems.Count);
        writer.Write(ArticleId);
        writer.WriteEnum(CreatorFlag);
        // Written as a 4-byte integer; loading treats any nonzero value as true.
        writer.Write(UseAdvancedJointMode ? 1 : 0);
        writer.Write(new byte[ReservedLength]);
        writer.Write(0L); // RFU
        writer.WriteUldString(Manufacturer);
        DefaultMountingParams.Save(writer);
        DefaultMountingParams.SaveExtended(writer);
        Texts.Save(writer);
        Texts.SaveExtended(writer);
        writer.WriteUldString(Currency);
        UserProperties.Save(writer);
        // Example: at version 1.17 IsLower(1.18) is true and GlobalId is left out; at 1.18 or
        // later it is written.
        if (!Version.IsLower(ConstantValues.UldVersion_1_18)) writer.WriteUldString(GlobalId);
    }

    protected override void LoadContents(BinaryReader reader)
    {
        base.LoadContents(reader);
        // The value is read only to advance past it.
        reader.ReadInt16(); // link count; the data items are found by their storage names
        ArticleId = reader.ReadInt32();
        CreatorFlag = reader.ReadEnum<UldCreatorFlag>();
        UseAdvancedJointMode = reader.ReadInt32() != 0;
        reader.ReadBytes(ReservedLength);
        reader.ReadInt64(); // RFU
        Manufacturer = reader.ReadUldString();
        DefaultMountingParams.Load(reader);
        DefaultMountingParams.LoadExtended(reader);
        Texts.Load(reader);
        Texts.LoadExtended(reader);
        Currency = reader.ReadUldString();
        UserProperties.Load(reader);
        // Files older than 1.18 end here.
        if (Version.IsLower(ConstantValues.UldVersion_1_18)) return;
        GlobalId = reader.ReadUldString();
    }

    protected override void PrepareLoad(ICFStorage storage)
    {
        // The base call sets Version before any entry is visited, and LoadContents depends on it
        // for the GlobalId rule.
        base.PrepareLoad(storage);
        // Clearing makes loading into a used product replace its contents rather than merge with
        // them.
        DataItems.Clear();
        DefaultMountingParams.Clear();
        Texts.Clear();
        UserProperties.Clear();
        FilterController = new FilterController(this);
    }

    /// <summary>
    /// Data items are appended in the order entries are visited, not by the number in their storage
    /// names.
    /// </summary>
    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        switch (item.Name)
        {
            // VersionInfo was already read in PrepareLoad.
            case "VersionInfo":
                break;
            case "CONTENTS":
                LoadContents(item.AsStream.BaseStream);
                break;
            case FilterControllerName:
                FilterController.Load(item.AsStorage);
                break;
            default:
                if (item.Name.StartsWith("DataItem", StringComparison.Ordinal))
                {
                    // The item gets this product both here and through the list's add callback.
                    var dataItem = new UldDataItem(this);
                    dataItem.Load(item.AsStorage);
                    DataItems.Add(dataItem);
                    break;
                }

                // Any entry with a name other than those above makes this throw.
                throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(UldProduct)}.");
        }
    }
}
