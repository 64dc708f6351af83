/*
 * Describes one article with its descriptive and search attributes, dimensions, electrical and
 * photometric figures, and the equipments, lamps, leos, modules, regions and accessories it
 * contains. Identity and equality come only from the inherited NodeId. The additional info and
 * file dictionaries come from BaseArticle.
 */
using System.Collections.Generic;

namespace Landeno.PlugInComponents.Model;

/// <summary>
/// The four dictionaries that IHaveAdditionalInfos requires are inherited from BaseArticle, so they
/// are not declared again here.
/// </summary>
public class Article : BaseArticle, IHaveAdditionalInfos
{
    public string? TenderText { get; set; }
    /// <summary>
    /// Each DC list holds DcItem entries, which pair a text value with an id; the id stays 0 when
    /// an item is built from a value alone.
    /// </summary>
    public List<DcItem>? DCMountingPlace { get; set; }
    public List<DcItem>? DCMountingType { get; set; }
    public List<DcItem>? DCAdjustability { get; set; }
    public List<DcItem>? DCShape { get; set; }
    public List<DcItem>? DCProtection { get; set; }
    public List<DcItem>? DCControlable { get; set; }
    public List<DcItem>? DCLightDistribution { get; set; }
    public int SortNo { get; set; }
    public string? LightSourceName { get; set; }
    public double ProductType { get; set; }
    public List<string>? ProductTypeName { get; set; }
    public double NrLamps { get; set; }
    public double NrLeos { get; set; }
    public string? IkRating { get; set; }
    public string? ApplianceClass { get; set; }
    public string? NominalVoltage { get; set; }
    public string? UpdateGuid { get; set; }
    public List<string>? Sockets { get; set; }
    public List<string>? LumDistType { get; set; }
    public double Length { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public double Diameter { get; set; }
    public double InstallationLength { get; set; }
    public double InstallationWidth { get; set; }
    public double InstallationDepth { get; set; }
    public double InstallationDiameter { get; set; }
    public bool ControlGearIntegrated { get; set; }
    public List<string>? ControlGear { get; set; }
    public double Weight { get; set; }
    public bool Tiltable { get; set; }
    public double MaxTiltAngle { get; set; }
    public string? EnergyLabelBulbMin { get; set; }
    public string? EnergyLabelBulbMax { get; set; }
    public string? EanNumber { get; set; }
    public bool UseInNextUpgrade { get; set; }
    public bool UseInNextUpdate { get; set; }
    public bool SpecialLuminaire { get; set; }
    public bool Untested { get; set; }
    /// <summary>
    /// Lor and Ugr keep several values per article as lists of doubles rather than a single figure.
    /// </summary>
    public List<double>? Lor { get; set; }
    public List<double>? Ugr { get; set; }
    public double TotalFlux { get; set; }
    public double Flux { get; set; }
    public double Power { get; set; }
    public string? EnergyLabelLedClass { get; set; }
    public string? EnergyLabelSoldWithBulb { get; set; }
    public List<Mounting>? MountingTypes { get; set; }
    public double PendantLength { get; set; }
    /// <summary>
    /// Application through LSLabel reuse LumSearchAttribute value and id pairs, in the same way as
    /// the DC lists.
    /// </summary>
    public List<LumSearchAttribute>? Application { get; set; }
    public List<LumSearchAttribute>? IntegratedSensors { get; set; }
    public List<LumSearchAttribute>? ImpressionOfSurface { get; set; }
    public List<LumSearchAttribute>? HousingColors { get; set; }
    public List<LumSearchAttribute>? LSLabel { get; set; }
    /// <summary>
    /// TemperatureFrom and TemperatureTo form a range as two separate doubles, and both stay 0 when
    /// unset.
    /// </summary>
    public double TemperatureFrom { get; set; }
    public double TemperatureTo { get; set; }
    public List<int>? LSSketch { get; set; }
    public int NrDataItems { get; set; }
    public string? FirstDataItemWithLeoSizeInMeter { get; set; }
    public string? FirstDataItemWithLeoSizeInMillimeter { get; set; }
    public List<string>? EmergencyPowerSupply { get; set; }
    public List<string>? Voltages { get; set; }

    /// <summary>
    /// Leo.GetDefaultLdc searches this list for the equipment whose LeoId equals the leo's NodeId.
    /// Each leo that uses lamp or equipment photometry therefore needs a matching entry here.
    /// </summary>
    public List<Equipment>? Equipments { get; set; }
    public List<Lamp>? Lamps { get; set; }
    /// <summary>
    /// Each leo reads this article back through its UsedInArticle, so that reference must point
    /// here before GetDefaultLdc is called.
    /// </summary>
    public List<Leo>? Leos { get; set; }
    public List<Module>? Modules { get; set; }
    public List<Region>? Regions { get; set; }
    public List<AccessoryCombi>? AccessoryCombis { get; set; }
    public List<Accessory>? Accessories { get; set; }
    /// <summary>
    /// The database that the article was read from.
    /// </summary>
    public Database? Database { get; set; }
}
