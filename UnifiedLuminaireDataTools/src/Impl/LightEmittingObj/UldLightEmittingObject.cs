/*
 * Models one light-emitting object of a data item and stores it in a compound-file storage. Save
 * writes the class id and current version, then the contents stream, one LampData sub-storage per
 * lamp and the photometric object. Loading runs PrepareLoad, which empties the lamp lists, then
 * LoadItem, which dispatches each stored item by name. LoadContents reads fields in the order
 * SaveContents writes them, but stops at the first field newer than the stored version. Adding a
 * lamp to LampDatas or setting PhotometricObject links that child back to this object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OblaNix.Abstract.CompoundFile;
using OblaNix.Extensions;
using OblaNix.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Products;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.LampData;

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj;

public class UldLightEmittingObject : UldItemBase, IUldLightEmittingObject
{
    private static readonly Guid DefaultClsid = Guid.Parse("1CB11147-62C6-11D4-A254-0060086E6D73");

    private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_Current);

    private IUldPhotometricObject? _photometricObject;

    public UldLightEmittingObject(bool isEmergency) : base(DefaultClsid, DefaultVersion)
    {
        IsEmergency = isEmergency;
        // The add callback sets each added lamp's LightEmittingObj to this object, so lamps added
        // by callers and by LoadItem both get the back link.
        LampDatas = new ListWithCallbacks<IUldLampData>(LampAdded);
    }

    public UldLightEmittingObject(bool isEmergency, IUldDataItem dataItem) : this(isEmergency)
    {
        Parent = dataItem;
    }

    public IUldDataItem? Parent { get; set; }

    /// <summary>
    /// Only the assembly can set this through the class; the explicit interface implementation
    /// below lets holders of the interface set it too.
    /// </summary>
    public bool IsEmergency { get; internal set; }

    /// <summary>
    /// Check better: <see cref="Products.IUldProduct.IsEmergency"/>
    /// </summary>
    bool IUldLightEmittingObject.IsEmergency
    {
        get => IsEmergency;
        set => IsEmergency = value;
    }

    public List<ILampSelectionData> LampSelectionDatas { get; } = [];

    public IList<IUldLampData> LampDatas { get; }

    public IUldPhotometricObject? PhotometricObject
    {
        get => _photometricObject;
        // A non-null photometric object is linked back to this object; setting null only clears
        // the field.
        set
        {
            _photometricObject = value;
            if (_photometricObject != null)
            {
                _photometricObject.UldLightEmittingObject = this;
            }
        }
    }

    /// <summary>
    /// Defaults to true and is streamed as an int of 1 or 0. Loading a file older than 1.4 leaves
    /// the current value.
    /// </summary>
    public bool LampCanOverridePhotometry { get; set; } = true;


    public LumDistType DistType { get; set; }

    public double LvkRotation { get; set; }

    public double RotDist { get; set; }

    public double RotMax { get; set; }


    public double RotMin { get; set; }

    public double TiltDist { get; set; }

    public double TiltMax { get; set; }


    public double TiltMin { get; set; }

    public LightEmittingPartShape Shape2D { get; set; }

    public Vector3D Size { get; set; } = new(0, 0, 0);


    public Vector3D Rotation { get; set; } = new(0, 0, 0);

    public Vector3D Position { get; set; } = new(0, 0, 0);

    public double DimValue { get; set; } = 100;

    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Recomputed on every read from the parent and the lamps; the value stored in the stream plays
    /// no part.
    /// </summary>
    public MissingValues MissingValues => GetMissingValues();

    public double HeightC0 { get; set; }

    public double HeightC90 { get; set; }

    public double HeightC180 { get; set; }


    public double HeightC270 { get; set; }

    public ILeoMaintenanceFactors MaintenanceFactors { get; set; } = new LeoMaintenanceFactors();

    public MaintenanceLuminaireType MaintenanceType { get; set; }

    /// <summary>
    /// Represents 'Stand-by' power
    /// </summary>
    public double ParasiticPower { get; set; }

    public double StandbyPower { get; set; }

    public double ChargingPower { get; set; }
    public LampUpdate LampUpdate { get; set; } = LampUpdate.Replace;
    public ILeoTexts Texts { get; } = new LeoTexts();

    public int Id { get; set; }

    public bool IsAbsolutePhotometry { get; set; }

    public override void Save(ICFStorage storage)
    {
        storage.Clsid = Clsid;
        // The version must be current before it is written. SaveContents always writes every field
        // up to the newest, and LoadContents decides from the stored version how many to read, so
        // an older stored version would make the reader stop early.
        UpdateVersionTo(DefaultVersion);

        ((IContainer)Version).Save(storage);

        SaveContents(storage);
        SaveLampDatas(storage);
        SavePhotometricObject(storage, PhotometricObject);
    }

    /// <summary>
    /// Each access builds a new delegate that sets the added lamp's LightEmittingObj to this
    /// object.
    /// </summary>
    private ListWithCallbacks<IUldLampData>.AddDelegate LampAdded => lamp => { lamp.LightEmittingObj = this; };

    /// <summary>
    /// Returns a single flag when the parent or its product is missing, and None for the listed
    /// creator flags. Otherwise it combines SizeLeo when this object's X or Y size is near zero,
    /// SizeGeometry when the parent's is, and Lamp when there are no lamps. Flux is added instead
    /// of Lamp when the first lamp's TotalFlux is exactly zero. For example, a size of 0 by 0.5, a
    /// parent with non-zero size and a first lamp with zero flux give SizeLeo combined with Flux.
    /// </summary>
    private MissingValues GetMissingValues()
    {
        if (Parent == null)
            return MissingValues.DataItem;

        if (Parent.Product == null)
            return MissingValues.Product;

        if (Parent.Product.CreatorFlag is UldCreatorFlag.TalsalioCatalog or UldCreatorFlag.ULD
            or UldCreatorFlag.ALDuo or UldCreatorFlag.TalsalioSample
            or UldCreatorFlag.Melvera)
            return MissingValues.None;

        var missingValues = MissingValues.None;

        if (Size.X.ApproxZero() || Size.Y.ApproxZero())
            missingValues |= MissingValues.SizeLeo;

        if ((Parent?.Size?.X).ApproxZero() || (Parent?.Size?.Y).ApproxZero())
            missingValues |= MissingValues.SizeGeometry;

        if (LampDatas.Count == 0)
        {
            missingValues |= MissingValues.Lamp;
        }
        else if (LampDatas[0].TotalFlux == 0)
        {
            missingValues |= MissingValues.Flux;
        }
        

        return missingValues;
    }

    private void SaveLampDatas(ICFStorage rootStorage)
    {
        for (var i = 0; i < LampDatas.Count; i++)
        {
            // Storages are named by list index, such as LampData0 and LampData1 for two lamps,
            // which LoadItem matches by prefix.
            var lampStorage = rootStorage.CreateStorage("LampData" + i);
            LampDatas[i].Save(lampStorage);
        }
    }

    protected override void SaveContents(BinaryWriter writer)
    {
        // Sets the stream's length to the current position plus the size UldSizeCalculator
        // computes for this object, before any field is written.
        writer.BaseStream.SetLength(writer.BaseStream.Position + UldSizeCalculator.SizeOfStream((IUldLightEmittingObject)this));
        base.SaveContents(writer);

        writer.WriteEnum(DistType);
        writer.Write(LvkRotation);
        writer.Write(RotDist);
        writer.Write(RotMax);
        writer.Write(RotMin);
        writer.Write(TiltDist);
        writer.Write(TiltMax);
        writer.Write(TiltMin);
        writer.WriteEnum(Shape2D);
        writer.Write(Size);
        writer.Write(Rotation);
        writer.Write(Position);
        writer.Write(DimValue);
        writer.WriteUldString(Name);
        // The missing-values slot is always written as None, and the loader reads and discards it.
        writer.WriteEnum(MissingValues.None);
        writer.Write(HeightC0);
        writer.Write(HeightC90);
        writer.Write(HeightC180);
        writer.Write(HeightC270);

        Texts.Save(writer);
        MaintenanceFactors.Save(writer);

        // Writes the maintenance type as an int through the mapping below, not as the raw enum
        // value.
        SaveMaintenanceLuminaireType(writer);

        // Belongs to the 1.3 block, while StandbyPower is written later in the 1.5 block after
        // LampUpdate.
        writer.Write(ParasiticPower); // Stand-by
        SaveLampSelectionData(writer);
        writer.Write(LampCanOverridePhotometry ? 1 : 0);
        writer.WriteEnum(LampUpdate);

        writer.Write(StandbyPower);
        writer.Write(ChargingPower);

        writer.Write(Id);

        // Written as a single byte, unlike LampCanOverridePhotometry, which takes four.
        writer.Write((byte)(IsAbsolutePhotometry ? 1 : 0));
    }


    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        // CONTENTS is loaded from its stream. Any name starting with LampData (ordinal,
        // case-sensitive) becomes a new lamp, VersionInfo is skipped here, and PhotometricObj goes
        // through the linking setter. Any other name throws UnknownStorageItemException.
        switch (item.Name)
        {
            case "CONTENTS":
                LoadContents(item.AsStream.BaseStream);
                break;
            default:
                {
                    if (item.Name != null && item.Name.StartsWith("LampData", StringComparison.Ordinal))
                    {
                        var lampData = new UldLampData(this);
                        // The lamp is added before loading, so the list callback has linked it to
                        // this object by the time its own Load runs.
                        LampDatas.Add(lampData);
                        lampData.Load(item.AsStorage);
                    }
                    else
                    {
                        switch (item.Name)
                        {
                            case "VersionInfo":
                                break;
                            case "PhotometricObj":
                                PhotometricObject = LoadPhotometricObject(item);
                                break;
                            default:
                                throw new
                                    UnknownStorageItemException(
                                        $"'{item.Name}' is an unknown item for {nameof(UldLightEmittingObject)}.");
                        }
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// Empties both lamp lists first, because LoadItem and LoadLampSelectionData only append;
    /// reloading the same object would otherwise duplicate entries.
    /// </summary>
    protected override void PrepareLoad(ICFStorage storage)
    {
        base.PrepareLoad(storage);

        LampDatas.Clear();
        LampSelectionDatas.Clear();
    }

    /// <summary>
    /// Each version check returns early and leaves later fields at their current values. For
    /// example, a 1.2 file reads the heights, Texts and MaintenanceFactors, then stops before
    /// MaintenanceType.
    /// </summary>
    protected override void LoadContents(BinaryReader reader)
    {
        base.LoadContents(reader);

        DistType = reader.ReadEnum<LumDistType>();
        LvkRotation = reader.ReadDouble();
        RotDist = reader.ReadDouble();
        RotMax = reader.ReadDouble();
        RotMin = reader.ReadDouble();
        TiltDist = reader.ReadDouble();
        TiltMax = reader.ReadDouble();
        TiltMin = reader.ReadDouble();
        Shape2D = reader.ReadEnum<LightEmittingPartShape>();
        Size = reader.ReadVector3D();
        Rotation = reader.ReadVector3D();
        Position = reader.ReadVector3D();
        DimValue = reader.ReadDouble();
        Name = reader.ReadUldString();
        reader.ReadEnum<MissingValues>();

        if (Version.IsLower(ConstantValues.UldVersion_1_1))
            return;

        HeightC0 = reader.ReadDouble();
        HeightC90 = reader.ReadDouble();
        HeightC180 = reader.ReadDouble();
        HeightC270 = reader.ReadDouble();

        if (Version.IsLower(ConstantValues.UldVersion_1_2))
            return;

        Texts.Load(reader);
        MaintenanceFactors.Load(reader);

        if (Version.IsLower(ConstantValues.UldVersion_1_3))
            return;

        MaintenanceType = LoadMaintenanceLuminaireType(reader);
        ParasiticPower = reader.ReadDouble();
        LoadLampSelectionData(reader);

        if (Version.IsLower(ConstantValues.UldVersion_1_4))
            return;

        LampCanOverridePhotometry = reader.ReadInt32() != 0;

        LampUpdate = reader.ReadEnum<LampUpdate>();

        if (Version.IsLower(ConstantValues.UldVersion_1_5))
            return;

        StandbyPower = reader.ReadDouble();
        ChargingPower = reader.ReadDouble();

        // A file with no separate stand-by or charging power but a non-zero ParasiticPower copies
        // that value into StandbyPower; stored values of 0, 0 and 1.5 give a StandbyPower of 1.5.
        if (StandbyPower.ApproxZero() && ChargingPower.ApproxZero() && !ParasiticPower.ApproxZero())
        {
            StandbyPower = ParasiticPower;
        }

        // Files older than 1.10 store no Id, so -1 is set rather than keeping a previous value.
        if (Version.IsLower(ConstantValues.UldVersion_1_10))
        {
            Id = -1;
            return;
        }

        Id = reader.ReadInt32();

        if (Version.IsLower(ConstantValues.UldVersion_1_13))
            return;

        IsAbsolutePhotometry = reader.ReadByte() != 0;
    }

    /// <summary>
    /// Maps stored codes 0 to 6 onto the named types. Any other code, including the -1 that
    /// SaveMaintenanceLuminaireType writes for Undefined, becomes Undefined.
    /// </summary>
    private static MaintenanceLuminaireType LoadMaintenanceLuminaireType(BinaryReader reader)
    {
        var maintType = reader.ReadInt32();

        return maintType switch
        {
            0 => MaintenanceLuminaireType.ManufacturerDefined,
            1 => MaintenanceLuminaireType.BareBatten,
            2 => MaintenanceLuminaireType.OpenTopHousing,
            3 => MaintenanceLuminaireType.ClosedTopHousing,
            4 => MaintenanceLuminaireType.EnclosedIP2X,
            5 => MaintenanceLuminaireType.DustProofIP5X,
            6 => MaintenanceLuminaireType.IndirectUplight,
            _ => MaintenanceLuminaireType.Undefined
        };
    }

    /// <summary>
    /// Inverse of the load mapping: Undefined becomes -1 and the seven named types become 0 to 6.
    /// Any other enum value is written as 0 and loads back as ManufacturerDefined.
    /// </summary>
    private void SaveMaintenanceLuminaireType(BinaryWriter writer)
    {
        switch (MaintenanceType)
        {
            case MaintenanceLuminaireType.Undefined:
                writer.Write(-1);
                break;
            case MaintenanceLuminaireType.ManufacturerDefined:
                writer.Write(0);
                break;
            case MaintenanceLuminaireType.BareBatten:
                writer.Write(1);
                break;
            case MaintenanceLuminaireType.OpenTopHousing:
                writer.Write(2);
                break;
            case MaintenanceLuminaireType.ClosedTopHousing:
                writer.Write(3);
                break;
            case MaintenanceLuminaireType.EnclosedIP2X:
                writer.Write(4);
                break;
            case MaintenanceLuminaireType.DustProofIP5X:
                writer.Write(5);
                break;
            case MaintenanceLuminaireType.IndirectUplight:
                writer.Write(6);
                break;
            default:
                writer.Write(0);
                break;
        }
    }

    /// <summary>
    /// Appends one record per count; a zero or negative count adds none.
    /// </summary>
    private void LoadLampSelectionData(BinaryReader reader)
    {
        var count = reader.ReadInt32();

        for (var i = 0; i < count; i++)
        {
            var lampData = new LampSelectionData();
            lampData.Load(reader);

            LampSelectionDatas.Add(lampData);
        }
    }

    private void SaveLampSelectionData(BinaryWriter writer)
    {
        writer.Write(LampSelectionDatas.Count);

        foreach (var lampData in LampSelectionDatas)
        {
            lampData.Save(writer);
        }
    }
}
