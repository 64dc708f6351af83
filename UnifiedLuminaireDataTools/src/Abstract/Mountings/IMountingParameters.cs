namespace UnifiedLuminaireDataTools.Abstract.Mountings;

using Common;

/// <summary>
/// Default distance and mounting height per mounting type.
/// </summary>
public interface IMountingParameters : IDictionary<UldMountingTypes, IMountingParameterContainer>, IItemExtended
{
}

/// <summary>
/// Mounting type; the stored value is kept as read.
/// </summary>
public enum UldMountingTypes
{
}
