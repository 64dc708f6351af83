/*
 * Holds one photometric data set stored in a compound file storage. Scalar fields such as
 * efficiencies, names and URL sit on the object itself, while the angle grid, intensities,
 * luminances and their derived values are kept in an owned LightDistribution and exposed through
 * pass-through properties. LoadItem dispatches on storage item names: the CONTENTS stream is
 * parsed by LoadContents, VersionInfo is skipped, and any other name throws. SaveContents writes
 * the fields in the same order LoadContents reads them, followed by the photometry block and the
 * luminance tail of version 1.1. Save raises the version to 1.1 before writing, so saved data
 * always carries the luminance tail.
 */
using System.Diagnostics.CodeAnalysis;
using OblaNix.Abstract.CompoundFile;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Photometry;
/// <inheritdoc/>
public class UldPhotometricObject : UldItemBase, IUldPhotometricObject
{
    /// <summary>
    /// DirectRatios always holds exactly this many values: the setter enforces the length and
    /// LoadPhotometry reads this count.
    /// </summary>
    private const int DrrLength = 10;
    private static readonly Guid DefaultClsid         = new ("1CB11149-62C6-11D4-A254-0060086E6D73");
    /// <summary>
    /// Save upgrades every object to this version before writing.
    /// </summary>
    private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_1_1);

    /// <inheritdoc/>
    public double MeasureTilt { get; set; }

    /// <inheritdoc/>
    public double EtaBelow { get; set; }

    /// <inheritdoc/>
    public double EtaAbove { get; set; }

    /// <inheritdoc/>
    public double Eta { get; set; }

    /// <inheritdoc/>
    public double[] DirectRatios
    {
        get => _directRatios;
        set
        {
            if (value.Length != DrrLength)
            {
                throw new ArgumentException($"Drr must have a size of {DrrLength}");
            }

            _directRatios = value;
        }
    }
    private double[] _directRatios = new double[DrrLength];

    /// <inheritdoc/>
    public string Url { get; set; } = string.Empty;

    /// <inheritdoc/>
    public string MeasureProtocol { get; set; } = string.Empty;

    /// <inheritdoc/>
    public string Name { get; set; } = string.Empty;

    /// <inheritdoc/>
    public string Manufacturer { get; set; } = string.Empty;

    /// <inheritdoc/>
    public IUldLightEmittingObject UldLightEmittingObject { get; set; }

    /// <inheritdoc/>
    public double CutoffBelow
    {
        // These derived values live in the distribution, so a value set here is replaced the next
        // time IntensityValues is assigned.
        get => _lightDistribution.CutoffBelow;
        set => _lightDistribution.CutoffBelow = value;
    }

    /// <inheritdoc/>
    public double CutoffAbove
    {
        get => _lightDistribution.CutoffAbove;
        set => _lightDistribution.CutoffAbove = value;
    }

    /// <inheritdoc/>
    public double IMax
    {
        get => _lightDistribution.IMax;
        set => _lightDistribution.IMax = value;
    }

    /// <inheritdoc/>
    public double CIMax
    {
        get => _lightDistribution.CIMax;
        set => _lightDistribution.CIMax = value;
    }

    /// <inheritdoc/>
    public double GIMax
    {
        get => _lightDistribution.GIMax;
        set => _lightDistribution.GIMax = value;
    }

    /// <inheritdoc/>
    public int C90Index
    {
        get => _lightDistribution.C90Index;
        set => _lightDistribution.C90Index = value;
    }

    /// <inheritdoc/>
    public int C180Index
    {
        get => _lightDistribution.C180Index;
        set => _lightDistribution.C180Index = value;
    }

    /// <inheritdoc/>
    public int C270Index
    {
        get => _lightDistribution.C270Index;
        set => _lightDistribution.C270Index = value;
    }

    /// <inheritdoc/>
    public double GIncrement
    {
        get => _lightDistribution.GIncrement;
        set => _lightDistribution.GIncrement = value;
    }

    /// <inheritdoc/>
    public double CIncrement
    {
        get => _lightDistribution.CIncrement;
        set => _lightDistribution.CIncrement = value;
    }

    /// <inheritdoc/>
    public LdtSymmetry Symmetry
    {
        get => _lightDistribution.Symmetry;
        set => _lightDistribution.Symmetry = value;
    }

    /// <inheritdoc/>
    public double[] CAngles
    {
        get => _lightDistribution.CAngles;
        set => _lightDistribution.CAngles = value;
    }

    /// <inheritdoc/>
    public double[] GAngles
    {
        get => _lightDistribution.GAngles;
        set => _lightDistribution.GAngles = value;
    }

    /// <inheritdoc/>
    public double[] IntensityValues
    {
        get => _lightDistribution.IntensityValues;
        // Assigning through here triggers the distribution's intensity recalculation with the
        // current angle arrays.
        set => _lightDistribution.IntensityValues = value;
    }

    /// <inheritdoc/>
    public double[] LuminanceValues
    {
        get => _lightDistribution.LuminanceValues;
        set => _lightDistribution.LuminanceValues = value;
    }
    
    /// <inheritdoc/>
    public double LuminanceMax
    {
        get => _lightDistribution.LuminanceMax;
        set => _lightDistribution.LuminanceMax = value;
    }

    /// <inheritdoc/>
    public double CLuminanceMax
    {
        get => _lightDistribution.CLuminanceMax;
        set => _lightDistribution.CLuminanceMax = value;
    }

    /// <inheritdoc/>
    public double GLuminanceMax
    {
        get => _lightDistribution.GLuminanceMax;
        set => _lightDistribution.GLuminanceMax = value;
    }
    
    /// <inheritdoc/>
    public double CorrectionFactor { get; set; } = 1D;

    /// <inheritdoc/>
    public double[] HalfValueAngles { get; set; } = [];
    
    /// <summary>
    /// The distribution is created once per object and never replaced, so all pass-through
    /// properties act on the same instance.
    /// </summary>
    private readonly ILightDistribution _lightDistribution = new LightDistribution();

    /// <inheritdoc/>
    public UldPhotometricObject() : base(DefaultClsid, DefaultVersion)
    { 
    }
    
    /// <inheritdoc/>
    public UldPhotometricObject(IUldLightEmittingObject leo) : this()
    {
        // Chaining to the default constructor sets the default class id and version before the
        // light emitting object is stored.
        UldLightEmittingObject = leo;
    }
    
    /// <inheritdoc/>
    [SuppressMessage("ReSharper", "UnusedVariable")]
    protected override void LoadItem(ICFStorage baseStorage, ICFItem item)
    {
        const string versionItemName = "VersionInfo";
        const string photometricItemName = "CONTENTS";
        string itemName = item.Name;
        switch (itemName)
        {
            case versionItemName:
                // Nothing is read from the VersionInfo item here.
                break;
                 
            case photometricItemName:
                // All photometric fields come from this single CONTENTS stream.
                LoadContents(item.AsStream.BaseStream);
                break;
            default:
                throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(UldPhotometricObject)}.");
        }
    }
    
    /// <inheritdoc/>
    protected override void SaveContents(BinaryWriter writer)
    {
        // The stream is sized up front to the current position plus the calculated size of this
        // object, before any field is written.
        writer.BaseStream.SetLength(writer.BaseStream.Position + UldSizeCalculator.SizeOfStream(this));
        // The base fields come first, matching the base.LoadContents call that starts reading.
        base.SaveContents(writer);

        writer.Write(CutoffBelow);
        writer.Write(CutoffAbove);
        writer.Write(IMax);
        writer.Write(CIMax);
        writer.Write(GIMax);

        writer.Write(C90Index);
        writer.Write(C180Index);
        writer.Write(C270Index);

        writer.Write(MeasureTilt);
        writer.Write(CorrectionFactor);

        writer.Write(GIncrement);
        writer.Write(CIncrement);

        // The field order from here on must match LoadContents exactly, since the format has no
        // field names.
        writer.WriteEnum(Symmetry);

        writer.Write(EtaBelow);
        writer.Write(EtaAbove);
        writer.Write(Eta);

        writer.WriteUldString(Url);
        writer.WriteUldString(MeasureProtocol);
        writer.WriteUldString(Name);
        writer.WriteUldString(Manufacturer);

        // Photometry
        SavePhotometry(writer);
        
        // 1.1
        writer.WriteArrayWithCount(LuminanceValues);
        // The three luminance maxima are written as stored values, after the count-prefixed
        // luminance array.
        writer.Write(LuminanceMax);
        writer.Write(CLuminanceMax);
        writer.Write(GLuminanceMax);
    }

    /// <inheritdoc/>
    public override void Save(ICFStorage storage)
    {
        storage.Clsid = Clsid;

        // In this case the version has to be saved first so that the size in the measurement Data section is correct.
        UpdateVersionTo(DefaultVersion);
        Version.Save(storage);

        // The version is already saved at this point, and the contents stream follows it.
        SaveContents(storage);
    }
    
    /// <inheritdoc/>
    protected override void LoadContents(BinaryReader reader)
    {
        // The base class reads its own fields first, and the stream position then moves on to the
        // fields below.
        base.LoadContents(reader);
        
        // These stored values are read first, but assigning IntensityValues in LoadPhotometry
        // recalculates them: C-plane indices are replaced by those found in CAngles, increments
        // drop to 0 for uneven angles, and cutoffs and IMax are replaced by the values found in the
        // data.
        CutoffBelow         = reader.ReadDouble();
        CutoffAbove         = reader.ReadDouble();
        IMax                = reader.ReadDouble();
        CIMax               = reader.ReadDouble();
        GIMax               = reader.ReadDouble();
        C90Index            = reader.ReadInt32();
        C180Index           = reader.ReadInt32();
        C270Index           = reader.ReadInt32();
        MeasureTilt         = reader.ReadDouble();
        CorrectionFactor    = reader.ReadDouble();
        GIncrement          = reader.ReadDouble();
        CIncrement          = reader.ReadDouble();
        Symmetry            = reader.ReadEnum<LdtSymmetry>();
        EtaBelow            = reader.ReadDouble();
        EtaAbove            = reader.ReadDouble();
        Eta                 = reader.ReadDouble();

        Url                = reader.ReadUldString();
        MeasureProtocol    = reader.ReadUldString();
        Name               = reader.ReadUldString();
        Manufacturer       = reader.ReadUldString();

        // Photometry
        LoadPhotometry(reader);

        
        // 1.1
        if (Version.IsLower(ConstantValues.UldVersion_1_1))
        {
            // Files below version 1.1 end after the photometry block, so LuminanceValues and the
            // three luminance maxima keep the values they had before loading.
            return;
        }

        // This assignment recomputes the luminance maxima, but the three reads that follow replace
        // them with the stored values.
        LuminanceValues = reader.ReadDoubleArrayWithCount();
        LuminanceMax = reader.ReadDouble();
        CLuminanceMax = reader.ReadDouble();
        GLuminanceMax = reader.ReadDouble();
    }

    private void LoadPhotometry(BinaryReader reader)
    {
        // The layout is three counts, then ten direct ratios, then the C angles, gamma angles,
        // intensities and half value angles.
        var nCAngles = reader.ReadInt32();
        var nGAngles = reader.ReadInt32();
        var nHalfValueAngles = reader.ReadInt32();
        DirectRatios      = reader.ReadDoubleArray(DrrLength);
        // Each count is checked before its array is read, so a bad header fails with
        // InvalidDataException instead of a huge allocation.
        EnsureDoublesAvailable(reader, nCAngles);
        // The angles are assigned before IntensityValues, so the recalculation on that assignment
        // uses the grid just read.
        CAngles           = reader.ReadDoubleArray(nCAngles);
        EnsureDoublesAvailable(reader, nGAngles);
        GAngles           = reader.ReadDoubleArray(nGAngles);
        // The product is taken in long so it cannot overflow, e.g. 50000 by 50000 gives 2.5
        // billion, which the check then rejects as above int.MaxValue.
        var photoMetricC0 = (long)nCAngles * nGAngles;
        EnsureDoublesAvailable(reader, photoMetricC0);
        IntensityValues   = reader.ReadDoubleArray((int)photoMetricC0);
        EnsureDoublesAvailable(reader, nHalfValueAngles);
        HalfValueAngles   = reader.ReadDoubleArray(nHalfValueAngles);
    }

    private static void EnsureDoublesAvailable(BinaryReader reader, long count)
    {
        var stream = reader.BaseStream;
        // A seekable stream also needs 8 bytes per double left, e.g. 100 values need 800 bytes, so
        // 500 remaining bytes throw; a non-seekable stream only gets the sign and size checks.
        if (count < 0 || count > int.MaxValue ||
            (stream.CanSeek && count * sizeof(double) > stream.Length - stream.Position))
        {
            throw new InvalidDataException($"Invalid photometry array size {count} for {nameof(UldPhotometricObject)}.");
        }
    }
    private void SavePhotometry(BinaryWriter writer)
    {
        // The counts are taken from the arrays, so they always match the arrays written after
        // them.
        writer.Write(CAngles.Length);
        writer.Write(GAngles.Length);
        writer.Write(HalfValueAngles.Length);
        writer.WriteArray(DirectRatios);
        writer.WriteArray(CAngles);
        writer.WriteArray(GAngles);
        // The intensity count passed is the grid size, GAngles.Length * CAngles.Length, which is
        // the same product the loader uses.
        writer.WriteArray(IntensityValues, GAngles.Length * CAngles.Length);
        writer.WriteArray(HalfValueAngles);
    }

    /// <inheritdoc/>
    public void CalculateIntensitiesDependentParameters()
    {
        // This runs the recalculation without reassigning the intensity array.
        _lightDistribution.CalculateIntensitiesDependentParameters();
    }

    /// <inheritdoc/>
    public void CalculateLuminanceDependentParameters()
    {
        _lightDistribution.CalculateLuminanceDependentParameters();
    }
}
