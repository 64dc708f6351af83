/*
 * Represents one node of a luminaire data tree stored in a compound file. Its own fields go in a
 * CONTENTS stream, while light-emitting objects, emergency light-emitting objects, child data
 * items and an optional 3D model each go in substorages named by a prefix and an index. The
 * collections use callbacks: adding a light-emitting object sets its parent and emergency flag and
 * marks this item as a luminaire, and removing the last one from both lists resets Type to None.
 * Adding a child data item links its parent and product and turns on advanced joint mode.
 * PrepareLoad clears every collection before LoadItem dispatches each storage entry by name, and
 * Save always writes the current version with every field.
 */
using OblaNix.Abstract;
using OblaNix.Abstract.CompoundFile;
using OblaNix.Abstract.RalneRen;
using OblaNix.Common;
using OblaNix.Extensions;
using OblaNix.Impl;
using OblaNix.Impl.RalneRen;
using OblaNix.Impl.TalsalioHeaders;
using OblaNix.Impl.MathTypes;

using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

using UnifiedLuminaireDataTools.Impl.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj.Diagram;
using UnifiedLuminaireDataTools.Impl.LightEmittingObj.Measurement;
using UnifiedLuminaireDataTools.Impl.MathTypes;
using UnifiedLuminaireDataTools.Impl.UserProperty;
using static UnifiedLuminaireDataTools.Abstract.ConstantValues;


namespace UnifiedLuminaireDataTools.Impl.DataItem;

public sealed class UldDataItem : UldItemBase, IUldDataItem
{
    /// <summary>
    /// This class id and version are passed to the base; Save writes the class id to the storage
    /// and raises the item's version to the current one.
    /// </summary>
    private static readonly Guid DefaultClsid = Guid.Parse("1CB11144-62C6-11D4-A254-0060086E6D73");
    private static readonly IUldVersion DefaultVersion = new UldVersion(UldVersion_Current);

    private IUldProduct? _product;
    private IUldDataItem? _parent;
    private bool _useAdvancedJointMode;

    /// <summary>
    /// Assigning a product that uses advanced joint mode turns the mode on for this item as well;
    /// assigning a different product never turns it off.
    /// </summary>
    public IUldProduct? Product
    {
        get => _product;
        set
        {
            _product = value;
            if (_product?.UseAdvancedJointMode ?? false)
                UseAdvancedJointMode = true;
        }
    }

    /// <summary>
    /// A non-null parent turns advanced joint mode on, because nested items always need it.
    /// </summary>
    public IUldDataItem? Parent
    {
        get => _parent;
        set
        {
            _parent = value;
            if (_parent != null) UseAdvancedJointMode = true;
        }
    }

    public int ArticleId { get; set; }
    public DataItemType Type { get; set; }
    public Shape3dCodes Shape { get; set; }
    public bool IsRotatable { get; set; }

    public IList<IUldLightEmittingObject> LightEmittingObjs { get; }
    public IList<IUldLightEmittingObject> EmergencyLightEmittingObjs { get; }
    public IList<IUldDataItem> DataItems { get; }
    public IM3dDescr? Model3D { get; set; }

    // Auto-enables when any of these are set:
    public bool UseAdvancedJointMode
    {
        // The mode reads as on if the product has it, if this item has children, if it has a
        // parent, or if the flag is set. Assigning false is ignored, so once on, the mode cannot
        // be switched off here. Assigning true also pushes it to the product and to every current
        // child.
        get => Product?.UseAdvancedJointMode == true || DataItems.Count > 0 || Parent != null || _useAdvancedJointMode;
        set
        {
            if (!value) return;

            _useAdvancedJointMode = true;

            if (Product != null) Product.UseAdvancedJointMode = true;

            foreach (var child in DataItems) child.UseAdvancedJointMode = true;
        }
    }

    public string Manufacturer { get; set; } = string.Empty;
    public IRgbColor Color { get; set; } = new RgbColor(8421504);
    public Vector3D Size { get; set; } = new Vector3D(0, 0, 0);
    public Vector3D Rotation { get; set; } = new Vector3D(0, 0, 0);
    public Vector3D Position { get; set; } = new Vector3D(0, 0, 0);
    public bool IsIncludedInMeasurement { get; set; } = true;
    public Vector3D SizeTALSALIO { get; set; } = new Vector3D(0, 0, 0);
    public Vector3D RotationTALSALIO { get; set; } = new Vector3D(0, 0, 0);
    public Vector3D PositionTALSALIO { get; set; } = new Vector3D(0, 0, 0);
    public string TALSALIOName { get; set; } = string.Empty;
    public JointRotationOrder RotationOrder { get; set; }=JointRotationOrder.ZXY;
    public IDataItemTexts Texts { get; } = new DataItemTexts();
    public IUserProperties UserProperties { get; } = new UserProperties();
    /// <summary>
    /// These defaults replace the ones from the parameterless constructor, using a step of 0
    /// instead of 0.1.
    /// </summary>
    public IDataItemRotateParams RotateParams { get; } = new DataItemRotateParams()
    {
        AxisParams =
                [
                    new AxisData(){ IsRotatable = false, Min = -180, Max = 180, Step = 0, Default = 0},
                    new AxisData(){ IsRotatable = false, Min = -180, Max = 180, Step = 0, Default = 0},
                    new AxisData(){ IsRotatable = false, Min = -180, Max = 180, Step = 0, Default = 0},
                ]
    };

    public UldDataItem() : base(DefaultClsid, DefaultVersion)
    {
        // One parameterless handler serves both removal callbacks, removal by item and removal by
        // index, for both lists.
        LightEmittingObjs =
            new ListWithCallbacks<IUldLightEmittingObject>(LeoAdded(false), LeoRemoved, LeoRemoved);

        EmergencyLightEmittingObjs =
            new ListWithCallbacks<IUldLightEmittingObject>(LeoAdded(true), LeoRemoved, LeoRemoved);

        // Only an add callback is given, so removing a child changes neither its Parent nor this
        // item's advanced mode.
        DataItems = new ListWithCallbacks<IUldDataItem>(add: DataItemAdded);
    }

    public UldDataItem(IUldProduct product) : this() { Product = product; }

    public UldDataItem(IUldDataItem parent) : this() { Parent = parent; }

    private ListWithCallbacks<IUldLightEmittingObject>.AddDelegate LeoAdded(bool isEmergency)
    {
        // The closure captures isEmergency, so each list tags the objects added to it with its own
        // kind and sets this item as their parent.
        return leo =>
        {
            leo.Parent = this;
            leo.IsEmergency = isEmergency;
            Type = DataItemType.Luminaire;
        };
    }

    private void LeoRemoved(IUldLightEmittingObject a) { LeoRemoved(); }

    private void LeoRemoved(int a) { LeoRemoved(); }

    private void LeoRemoved()
    {
        // Type returns to None only when both lists are empty. For example, removing the last
        // regular object while one emergency object remains keeps Type as Luminaire.
        if (LightEmittingObjs.Count == 0 && EmergencyLightEmittingObjs.Count == 0)
            Type = DataItemType.None;
    }

    private void DataItemAdded(IUldDataItem dt)
    {
        dt.Parent = this;
        // The child receives the product this item has now; assigning a different Product later
        // does not update children that were already added.
        dt.Product = Product;
        UseAdvancedJointMode = true;
    }

    protected override void LoadContents(BinaryReader reader)
    {
        base.LoadContents(reader);
        // The rotation order is reset first, so a file that stops before that field still yields
        // ZXY rather than a value left from an earlier load.
        RotationOrder = JointRotationOrder.ZXY;
        Manufacturer = reader.ReadUldString();
        ArticleId = reader.ReadInt32();
        Color.Load(reader);
        Size = reader.ReadVector3D();
        Rotation = reader.ReadVector3D();
        Position = reader.ReadVector3D();
        Type = reader.ReadEnum<DataItemType>();
        Shape = reader.ReadEnum<Shape3dCodes>();
        Texts.Load(reader);

        // Each later block is read only when the file version is at least the one named, and an
        // early return leaves the remaining properties untouched. For example, a 1.6 file reads
        // through UserProperties and leaves the TALSALIO vectors, RotateParams, name and rotation
        // order as they were.
        if (Version.IsLower(UldVersion_1_5)) return;
        IsRotatable = reader.ReadInt32() != 0;
        IsIncludedInMeasurement = reader.ReadInt32() != 0;
        Texts.LoadExtended(reader);

        if (Version.IsLower(UldVersion_1_6)) return;
        UserProperties.Load(reader);

        if (Version.IsLower(UldVersion_1_7)) return;
        SizeTALSALIO = reader.ReadVector3D();
        RotationTALSALIO = reader.ReadVector3D();
        PositionTALSALIO = reader.ReadVector3D();

        if (Version.IsLower(UldVersion_1_8)) return;
        RotateParams.Load(reader);

        // TALSALIOName is read only if bytes remain, even in 1.8 and later. When it is absent,
        // RotationOrder is not read either.
        if (!reader.DoesStreamHaveMoreBytesToRead()) return;
        TALSALIOName = reader.ReadUldString();

        if (Version.IsLower(UldVersion_1_10)) return;
        // The rotation order is read only for version 1.10 and later, and only when the name
        // before it was present.
        RotationOrder = reader.ReadEnum<JointRotationOrder>();
    }

    protected override void FinishLoad()
    {
        base.FinishLoad();
        // An item that ends up with child data items is always treated as a luminaire, whatever
        // type it had in CONTENTS.
        if (DataItems.Count > 0 && Type != DataItemType.Luminaire)
            Type = DataItemType.Luminaire;
    }

    protected override void SaveContents(BinaryWriter writer)
    {
        // The stream length is set ahead of time to the current position plus the computed size,
        // so a longer existing stream is cut down. UldSizeCalculator must count exactly the fields
        // written below.
        writer.BaseStream.SetLength(writer.BaseStream.Position + UldSizeCalculator.SizeOfStream(this));
        base.SaveContents(writer);
        writer.WriteUldString(Manufacturer);
        writer.Write(ArticleId);
        Color.Save(writer);
        writer.Write(Size);
        writer.Write(Rotation);
        writer.Write(Position);
        writer.WriteEnum(Type);
        writer.WriteEnum(Shape);
        Texts.Save(writer);
        // The versioned fields are written unconditionally, which matches the current version that
        // Save stamps before calling this.
        writer.Write(IsRotatable ? 1 : 0);
        writer.Write(IsIncludedInMeasurement ? 1 : 0);
        Texts.SaveExtended(writer);
        UserProperties.Save(writer);
        writer.Write(SizeTALSALIO);
        writer.Write(RotationTALSALIO);
        writer.Write(PositionTALSALIO);
        RotateParams.Save(writer);
        writer.WriteUldString(TALSALIOName);
        writer.WriteEnum(RotationOrder);
    }

    public override void Save(ICFStorage storage)
    {
        storage.Clsid = Clsid;
        // The version is raised before it is saved so that the stored version covers every field
        // SaveContents writes.
        UpdateVersionTo(DefaultVersion);
        Version.Save(storage);
        SaveContents(storage);
        SaveLightEmittingObjs(storage);
        SaveEmergencyLightEmittingObjs(storage);
        SaveDataItems(storage);
        SaveModel3D(storage);
    }

    private void SaveLightEmittingObjs(ICFStorage rootStorage)
    {
        for (var i = 0; i < LightEmittingObjs.Count; i++)
        {
            // Substorages are named LightEmittingObj0, LightEmittingObj1 and so on; LoadItem
            // matches them by prefix, so the index only keeps the names unique.
            var leoStorage = rootStorage.CreateStorage("LightEmittingObj" + i);
            LightEmittingObjs[i].Save(leoStorage);
        }
    }

    private void SaveEmergencyLightEmittingObjs(ICFStorage rootStorage)
    {
        for (var i = 0; i < EmergencyLightEmittingObjs.Count; i++)
        {
            var leoStorage = rootStorage.CreateStorage("EmergencyLightEmittingObj" + i);
            EmergencyLightEmittingObjs[i].Save(leoStorage);
        }
    }

    private void SaveDataItems(ICFStorage rootStorage)
    {
        for (var i = 0; i < DataItems.Count; i++)
        {
            var itemStorage = rootStorage.CreateStorage("DataItem" + i);
            DataItems[i].Save(itemStorage);
        }
    }

    private void SaveModel3D(ICFStorage rootStorage)
    {
        if (Model3D == null) return;
        var storage = rootStorage.CreateStorage("Model3D");
        Model3D.SerializeData(storage);
    }

    protected override void PrepareLoad(ICFStorage storage)
    {
        base.PrepareLoad(storage);
        LightEmittingObjs.Clear();
        EmergencyLightEmittingObjs.Clear();
        Texts.Clear();
        DataItems.Clear();
        UserProperties.Clear();
    }

    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        switch (item.Name)
        {
            // The VersionInfo entry needs no work in this dispatch, and CONTENTS is parsed by
            // LoadContents.
            case "VersionInfo":
                break;
            case "CONTENTS":
                LoadContents(item.AsStream.BaseStream);
                break;
            default:
            {
                // Ordinal prefix checks keep the kinds apart: "EmergencyLightEmittingObj..." does
                // not start with "LightEmittingObj", and "DataItem" is checked only after both.
                if (item.Name.StartsWith("LightEmittingObj", StringComparison.Ordinal))
                {
                    // The object is added before it is loaded, so the add callback has already set
                    // its parent, its emergency flag and this item's Type when Load runs.
                    var leo = new UldLightEmittingObject(false, this);
                    LightEmittingObjs.Add(leo);
                    leo.Load(item.AsStorage);
                }
                else if (item.Name.StartsWith("EmergencyLightEmittingObj", StringComparison.Ordinal))
                {
                    var leoEmergency = new UldLightEmittingObject(true, this);
                    EmergencyLightEmittingObjs.Add(leoEmergency);
                    leoEmergency.Load(item.AsStorage);
                }
                else if (item.Name.StartsWith("DataItem", StringComparison.Ordinal))
                {
                    // A child data item is loaded fully before it is added; DataItemAdded then
                    // sets its Parent and Product again and turns advanced mode on.
                    var lamp = new UldDataItem(this){Product = Product};
                    lamp.Load(item.AsStorage);
                    DataItems.Add(lamp);
                    _useAdvancedJointMode = true;
                }
                else if (item.Name == "Model3D")
                {
                    Model3D = new TalsalioDescr(item.AsStorage);
                }
                else
                {
                    // Any other substorage name aborts loading with this exception instead of
                    // being skipped.
                    throw new UnknownStorageItemException(
                        $"'{item.Name}' is an unknown item for {nameof(UldDataItem)}.");
                }

                break;
            }
        }
    }
}
