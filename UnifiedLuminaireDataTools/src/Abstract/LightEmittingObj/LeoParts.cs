using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;

/// <summary>
/// Texts of a light-emitting object, keyed by language id.
/// </summary>
public interface ILeoTexts : IDictionary<ushort, ILeoTextContainer>, IItem
{
}

/// <summary>
/// A lamp choice of a light-emitting object.
/// </summary>
public interface ILampSelectionData : IItem
{
    string LampType { get; set; }
    int ParamsVersion { get; set; }
    string Manufacturer { get; set; }
    string Socket { get; set; }
    int DesignationType { get; set; }
    string ControlGear { get; set; }
    double Power { get; set; }
    double Voltage { get; set; }
}

/// <summary>
/// Environments of the maintenance factor tables; the values index the factor slots.
/// </summary>
public enum EnvironmentConditions
{
    VeryClean,
    Clean,
    Normal,
    Dirty
}
