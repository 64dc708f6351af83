using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.Spectrum;

namespace UnifiedLuminaireDataTools.Abstract.LampData;

/// <summary>
/// A lamp of a light-emitting object, with its spectrum, maintenance factors and pictures.
/// </summary>
public interface IUldLampData : IUldItem, IContainer
{
    double CorrectionFactor { get; set; }
    bool Dimmable { get; set; }
    int ColorIndex { get; set; }
    double TotalLoad { get; set; }
    double LampLoad { get; set; }
    double TotalFlux { get; set; }
    int NoLamps { get; set; }
    double LifeTime { get; set; }
    ILampMaintenanceFactors MaintenanceFactors { get; set; }
    string Manufacturer { get; set; }
    string LampType { get; set; }
    LampDesignationType DesignationType { get; set; }
    string Socket { get; set; }
    string ControlGear { get; set; }
    double Voltage { get; set; }
    double EmergencyBallastLumenFactor { get; set; }
    MaintenanceLampType MaintenanceType { get; set; }
    double BeamAngle { get; set; }
    IRgbColor Color { get; set; }
    int ColorTemperature { get; set; }
    double Diameter { get; set; }
    double Length { get; set; }
    double Width { get; set; }
    double Height { get; set; }
    string EuropeanArticleNo { get; set; }
    double GrossPrice { get; set; }
    string Currency { get; set; }
    double LampAdaptionFactor { get; set; }
    EvaluationPowerType EvaluationPower { get; set; }
    DateTime TimeStamp { get; set; }
    LampDataSource DataSource { get; set; }
    int ArticleId { get; set; }
    double BallastLumenFactor { get; set; }
    ILampDataTexts Texts { get; }
    IUldLightEmittingObject? LightEmittingObj { get; set; }
    IUldPhotometricObject? PhotometricObject { get; set; }
    List<IUldPicture> Pictures { get; }
    ISpectrumData SpectrumData { get; set; }
    string SpectrumName { get; set; }
}

public interface ILampDataTexts : IDictionary<ushort, ILampDataTextContainer>, IItemExtended
{
}

public interface ILampDataTextContainer : IItemExtended
{
    string Color { get; set; }
    string Name { get; set; }
    string ArticleNo { get; set; }
    string ArticleName { get; set; }
    string Description { get; set; }
}

public interface ILampMaintenanceFactors : IItem
{
    double[] BurningTimes { get; set; }
    double[] LumenFactors { get; set; }
    double[] SurvivalFactors { get; set; }
}

/// <summary>
/// Lamp types of the maintenance tables; the file stores them as codes 0 to 6, -1 for undefined.
/// </summary>
public enum MaintenanceLampType
{
    Undefined = -1,
    ManufacturerDefined,
    Incandescent,
    FluorescentTriPhosphorLowLossBallast,
    FluorescentHaloPhosphate,
    Mercury,
    MetalHalide,
    HighPressureSodium
}

/// <summary>
/// How the lamp is designated; the stored value is kept as read.
/// </summary>
public enum LampDesignationType
{
}

/// <summary>
/// Which power the evaluation uses; the stored value is kept as read.
/// </summary>
public enum EvaluationPowerType
{
}

/// <summary>
/// Where the lamp data came from; the stored value is kept as read.
/// </summary>
public enum LampDataSource
{
}
