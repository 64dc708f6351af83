/*
 * Holds the luminaire data of a photometry set: product text, outer dimensions, one or more
 * luminous areas (Leos) and lamp sets (Equipments), and measurement Metadata. One list backs both
 * the mutable IList view and the read-only view, so changes through either show in the other. The
 * default constructor adds one Leo and one Equipment, so index 0 always exists for importers that
 * write straight into Leos[0] and Equipments[0]. The copy constructor rebuilds the nested objects
 * and arrays and assigns the other values directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Core.Models;

/// <summary>
/// The luminaire of a photometry data set; read and change view of the same values.
/// </summary>
public class Luminaire : ILuminaire, ILuminaireMutable
{
    /// <summary>
    /// These two lists are the only storage for both the mutable and the read-only interfaces.
    /// </summary>
    private readonly List<ILightEmittingObjectMutable> _leos = new();
    private readonly List<IEquipment> _equipments = new();

    /// <summary>
    /// The one Leo and one Equipment added here are what importers fill through index 0. Removing
    /// them would make Leos[0] and Equipments[0] throw.
    /// </summary>
    public Luminaire()
    {
        _leos.Add(new LightEmittingObject());
        _equipments.Add(new Equipment());
    }

    public Luminaire(Luminaire source)
    {
        // Each Leo and Equipment is rebuilt through its copy constructor, so editing the copy
        // leaves the source lists alone.
        _leos.AddRange(source._leos.Select(l => (ILightEmittingObjectMutable)new LightEmittingObject(l)));
        _equipments.AddRange(source._equipments.Select(e => (IEquipment)new Equipment(e)));
        // Metadata is get-only, but a constructor may still replace the initializer's instance.
        Metadata = new Metadata(source.Metadata);
        Manufacturer = source.Manufacturer;
        ProductName = source.ProductName;
        ProductNumber = source.ProductNumber;
        ProductFamily = source.ProductFamily;
        Geometry = source.Geometry;
        Length = source.Length;
        Width = source.Width;
        Height = source.Height;
        LightOutputRatio = source.LightOutputRatio;
        DownwardFluxFraction = source.DownwardFluxFraction;
        // Arrays are duplicated with ToArray, and null stays null.
        DirectRatios = source.DirectRatios?.ToArray();
        IesMaintenanceCategory = source.IesMaintenanceCategory;
        LampPosition = source.LampPosition?.ToArray();
        ColorConstant = source.ColorConstant;
        // The dictionaries are copied into new ones. Their CultureInfo keys and string values are
        // the same objects.
        DescriptionText = source.DescriptionText == null ? null : new Dictionary<CultureInfo, string>(source.DescriptionText);
        TenderText = source.TenderText == null ? null : new Dictionary<CultureInfo, string>(source.TenderText);
        DrawingFilename = source.DrawingFilename;
        ImageFilename = source.ImageFilename;
        ElxControlGear = source.ElxControlGear;
        ElxMountingPosition = source.ElxMountingPosition;
        ElxMountingMode = source.ElxMountingMode;
        ElxSchockProtection = source.ElxSchockProtection;
        ElxIngressProtection = source.ElxIngressProtection;
        ElxSafetyDefinitions = source.ElxSafetyDefinitions;
        ElxSpecificSuitability = source.ElxSpecificSuitability;
        ElxShape = source.ElxShape;
        ElxReflectorType = source.ElxReflectorType;
        ElxLouvreType = source.ElxLouvreType;
        ElxDiffuserType = source.ElxDiffuserType;
        ElxMaintenanceFactorCategory = source.ElxMaintenanceFactorCategory;
        ElxDimensionalSuitability = source.ElxDimensionalSuitability;
    }

    public IList<ILightEmittingObjectMutable> Leos => _leos;

    /// <summary>
    /// An explicit interface view over the same list, so the read side cannot add or remove
    /// entries.
    /// </summary>
    IReadOnlyList<ILightEmittingObject> ILuminaire.Leos => _leos;

    public IList<IEquipment> Equipments => _equipments;

    IReadOnlyList<IEquipment> ILuminaire.Equipments => _equipments;

    public IMetadata Metadata { get; } = new Metadata();

    public string Manufacturer { get; set; }

    public string ProductName { get; set; }

    public string ProductNumber { get; set; }

    public string ProductFamily { get; set; }

    public LdtGeometry Geometry { get; set; }

    public double Length { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public double LightOutputRatio { get; set; }

    public double DownwardFluxFraction { get; set; }

    /// <summary>
    /// Ten zeros by default, matching the ten direct ratios the EULUMDAT export always writes.
    /// </summary>
    public double[] DirectRatios { get; set; } = new double[10];

    public int IesMaintenanceCategory { get; set; }

    public double[] LampPosition { get; set; }

    public double ColorConstant { get; set; }

    public Dictionary<CultureInfo, string> DescriptionText { get; set; }

    public Dictionary<CultureInfo, string> TenderText { get; set; }

    public string DrawingFilename { get; set; }

    public string ImageFilename { get; set; }

    public int ElxControlGear { get; set; }

    public int ElxMountingPosition { get; set; }

    public int ElxMountingMode { get; set; }

    public int ElxSchockProtection { get; set; }

    public string ElxIngressProtection { get; set; }

    public int ElxSafetyDefinitions { get; set; }

    public int ElxSpecificSuitability { get; set; }

    public ElxShape ElxShape { get; set; }

    public ElxReflectorType ElxReflectorType { get; set; }

    public ElxLouvreType ElxLouvreType { get; set; }

    public ElxDiffuserType ElxDiffuserType { get; set; }

    public ElxMaintenanceFactorCategory ElxMaintenanceFactorCategory { get; set; }

    public ElxDimensionalSuitability ElxDimensionalSuitability { get; set; }


    /// <summary>
    /// Appends after the existing sets, so the new set's index is the old count.
    /// </summary>
    public IEquipment AddEquipment()
    {
        var equipment = new Equipment();
        _equipments.Add(equipment);
        return equipment;
    }

    /// <summary>
    /// Both indices must be valid list positions, or the List indexer throws. Only the first
    /// equipment also rescales the light distribution of the chosen Leo, and only when that
    /// distribution implements IChangeableLightDistribution.
    /// </summary>
    public void SetOtherTotalFlux(double flux, int leoIndex = 0, int position = 0)
    {
        _equipments[position].LuminousFlux = flux;
        if (position == 0 && _leos[leoIndex].Photometry.LightDistribution is IChangeableLightDistribution ld)
        {
            ld.SetNewTotalFlux(flux);
        }
    }
}

/// <summary>
/// A set of lamps with its ballast.
/// </summary>
public class Equipment : IEquipment
{
    public Equipment()
    {
    }

    /// <summary>
    /// Copies every value. Spectrum is assigned, not rebuilt.
    /// </summary>
    public Equipment(IEquipment source)
    {
        Count = source.Count;
        LampName = source.LampName;
        LuminousFlux = source.LuminousFlux;
        CCT = source.CCT;
        CRI = source.CRI;
        ConnectedLoad = source.ConnectedLoad;
        BallastDesignation = source.BallastDesignation;
        BallastArticleNumber = source.BallastArticleNumber;
        IlcosDesignation = source.IlcosDesignation;
        ElxLampType = source.ElxLampType;
        Spectrum = source.Spectrum;
    }

    /// <summary>
    /// Defaults to one lamp. The IES reader stores -1 here for absolute photometry.
    /// </summary>
    public int Count { get; set; } = 1;

    public string LampName { get; set; }

    public double LuminousFlux { get; set; }

    public string CCT { get; set; }

    public int CRI { get; set; }

    public double ConnectedLoad { get; set; }

    public string BallastDesignation { get; set; }

    public string BallastArticleNumber { get; set; }

    public string IlcosDesignation { get; set; }

    public ElxLampType ElxLampType { get; set; }

    public Spectrum Spectrum { get; set; }
}

/// <summary>
/// Measurement data of a photometry file.
/// </summary>
public class Metadata : IMetadata
{
    public Metadata()
    {
    }

    /// <summary>
    /// NearfieldDistances is duplicated. RawInformation is an interface reference, so copy and
    /// source share one dictionary.
    /// </summary>
    public Metadata(IMetadata source)
    {
        DateAndOperator = source.DateAndOperator;
        ReportNumber = source.ReportNumber;
        Filename = source.Filename;
        Laboratory = source.Laboratory;
        MeasuringDate = source.MeasuringDate;
        FileInfos = source.FileInfos;
        Tilt = source.Tilt;
        NearfieldDistances = source.NearfieldDistances?.ToArray();
        RawInformation = source.RawInformation;
    }

    public string DateAndOperator { get; set; }

    public string ReportNumber { get; set; }

    public string Filename { get; set; }

    public string Laboratory { get; set; }

    public string MeasuringDate { get; set; }

    public string FileInfos { get; set; }

    public double Tilt { get; set; }

    public double[] NearfieldDistances { get; set; }

    /// <summary>
    /// Keyword name to every value found for it, in file order, as collected by the IES reader.
    /// </summary>
    public IDictionary<string, List<string>> RawInformation { get; set; }
}
