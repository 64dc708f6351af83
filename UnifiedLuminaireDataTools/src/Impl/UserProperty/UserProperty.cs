/*
 * Maps text keys to UserPropertyContainer values; each value is read by creating a fresh container
 * and letting it load its own DisplayName and Value.
 */
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.UserProperty;

public class UserProperty : TextDictionaryBase<IUserPropertyContainer>, IUserProperty
{
    #region Methods

    #region Abstract implementation

    /// <summary>
    /// Supplies a new empty container whenever the base asks for an empty value.
    /// </summary>
    protected override IUserPropertyContainer CreateEmpty()
        => new UserPropertyContainer();

    protected override IUserPropertyContainer ReadValue(BinaryReader reader)
    {
        var container = new UserPropertyContainer();
        container.Load(reader);
        return container;
    }

    #endregion

    #endregion
}
