using OblaNix.Abstract;
using OblaNix.Impl.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.UserProperty;

namespace UnifiedLuminaireDataTools.Abstract.DataItem;

/// <summary>
/// A fitting or sub-item with its light-emitting objects, sub-items and 3D model.
/// </summary>
public interface IUldDataItem : IUldItem, IContainer
{
    IUldProduct? Product { get; set; }
    IUldDataItem? Parent { get; set; }
    bool UseAdvancedJointMode { get; set; }
    int ArticleId { get; set; }
    DataItemType Type { get; set; }
    Shape3dCodes Shape { get; set; }
    bool IsRotatable { get; set; }
    IList<IUldLightEmittingObject> LightEmittingObjs { get; }
    IList<IUldLightEmittingObject> EmergencyLightEmittingObjs { get; }
    IList<IUldDataItem> DataItems { get; }
    IM3dDescr? Model3D { get; set; }
    string Manufacturer { get; set; }
    IRgbColor Color { get; set; }
    Vector3D Size { get; set; }
    Vector3D Rotation { get; set; }
    Vector3D Position { get; set; }
    bool IsIncludedInMeasurement { get; set; }
    Vector3D SizeTALSALIO { get; set; }
    Vector3D RotationTALSALIO { get; set; }
    Vector3D PositionTALSALIO { get; set; }
    string TALSALIOName { get; set; }
    JointRotationOrder RotationOrder { get; set; }
    IDataItemTexts Texts { get; }
    IUserProperties UserProperties { get; }
    IDataItemRotateParams RotateParams { get; }
}

/// <summary>
/// Texts of a data item, keyed by language id.
/// </summary>
public interface IDataItemTexts : IDictionary<ushort, IDataItemTextContainer>, IItemExtended
{
}

public interface IDataItemTextContainer : IItemExtended
{
    string Description { get; set; }
    string ArticleName { get; set; }
    string ArticleNo { get; set; }
    string OrderNo { get; set; }
    string TenderText { get; set; }
}

/// <summary>
/// Rotation limits of the X, Y and Z axes.
/// </summary>
public interface IDataItemRotateParams : IItem
{
    IAxisData[] AxisParams { get; set; }
    bool IsRotatable { get; }
}

public interface IAxisData : IItem
{
    bool IsRotatable { get; set; }
    double Min { get; set; }
    double Max { get; set; }
    double Step { get; set; }
    double Default { get; set; }
}

public enum DataItemType
{
    None,
    Luminaire
}

/// <summary>
/// Code of the 3D shape; the stored value is kept as read.
/// </summary>
public enum Shape3dCodes
{
}

/// <summary>
/// Order in which a joint applies its axis rotations.
/// </summary>
public enum JointRotationOrder
{
    ZXY
}
