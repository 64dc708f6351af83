/*
 * Declares an item holding a display name and a string value.
 */
using UnifiedLuminaireDataTools.Abstract.Common;

namespace UnifiedLuminaireDataTools.Abstract.UserProperty;

public interface IUserPropertyContainer : IItem
{
    string DisplayName { get; set; }
    string Value { get; set; }
}
