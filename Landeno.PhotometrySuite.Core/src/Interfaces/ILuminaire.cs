using System.Collections.Generic;
using System.Globalization;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.Enums;

namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// Read view of a luminaire.
/// </summary>
public interface ILuminaire
{
    IReadOnlyList<ILightEmittingObject> Leos { get; }

    IReadOnlyList<IEquipment> Equipments { get; }

    double LightOutputRatio { get; }

    double DownwardFluxFraction { get; }

    /// <summary>Direct ratios for the room indices 0.6 ... 5 (EULUMDAT lines 42 to 51).</summary>
    double[] DirectRatios { get; }
}

/// <summary>
/// Change view of a luminaire, as the readers fill it. Lengths in mm.
/// </summary>
public interface ILuminaireMutable
{
    IList<ILightEmittingObjectMutable> Leos { get; }

    IList<IEquipment> Equipments { get; }

    IMetadata Metadata { get; }

    string Manufacturer { get; set; }

    string ProductName { get; set; }

    string ProductNumber { get; set; }

    string ProductFamily { get; set; }

    LdtGeometry Geometry { get; set; }

    double Length { get; set; }

    double Width { get; set; }

    double Height { get; set; }

    double LightOutputRatio { get; set; }

    double DownwardFluxFraction { get; set; }

    double[] DirectRatios { get; set; }

    int IesMaintenanceCategory { get; set; }

    double[] LampPosition { get; set; }

    double ColorConstant { get; set; }

    Dictionary<CultureInfo, string> DescriptionText { get; set; }

    Dictionary<CultureInfo, string> TenderText { get; set; }

    string DrawingFilename { get; set; }

    string ImageFilename { get; set; }

    int ElxControlGear { get; set; }

    int ElxMountingPosition { get; set; }

    int ElxMountingMode { get; set; }

    int ElxSchockProtection { get; set; }

    string ElxIngressProtection { get; set; }

    int ElxSafetyDefinitions { get; set; }

    int ElxSpecificSuitability { get; set; }

    ElxShape ElxShape { get; set; }

    ElxReflectorType ElxReflectorType { get; set; }

    ElxLouvreType ElxLouvreType { get; set; }

    ElxDiffuserType ElxDiffuserType { get; set; }

    ElxMaintenanceFactorCategory ElxMaintenanceFactorCategory { get; set; }

    ElxDimensionalSuitability ElxDimensionalSuitability { get; set; }

    IEquipment AddEquipment();

    /// <summary>Sets the flux of equipment <paramref name="position"/>; the flux of the first
    /// equipment is the flux the distribution of light emitting object <paramref name="leoIndex"/>
    /// refers to.</summary>
    void SetOtherTotalFlux(double flux, int leoIndex = 0, int position = 0);
}
