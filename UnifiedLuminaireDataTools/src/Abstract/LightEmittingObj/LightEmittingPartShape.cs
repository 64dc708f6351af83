namespace UnifiedLuminaireDataTools.Abstract.LightEmittingObj;


/// <summary>
/// Shape of a LEO or a LOR in a two-dimensional way.
/// </summary>
public enum LightEmittingPartShape
{
    /// <summary>
    /// Undefined value
    /// </summary>
    Undefined = 0,
    /// <summary>
    /// The rectangular shape.
    /// </summary>
    Rectangle = 1,
    /// <summary>
    /// The circle.
    /// </summary>
    Circle = 2
}
