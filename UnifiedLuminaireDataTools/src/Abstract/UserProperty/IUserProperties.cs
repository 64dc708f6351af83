using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.UserProperty;

/// <summary>
/// User properties by name.
/// </summary>
public interface IUserProperties : IDictionary<string, IUserProperty>, IItem
{
}

/// <summary>
/// One user property, its display name and value per language id.
/// </summary>
public interface IUserProperty : IDictionary<ushort, IUserPropertyContainer>, IItem
{
}
