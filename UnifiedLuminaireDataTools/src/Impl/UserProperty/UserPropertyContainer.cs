/*
 * Stores a user property's display name and value as two UldStrings, with DisplayName first.
 */
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.UserProperty;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.UserProperty;

public class UserPropertyContainer : ItemBase, IUserPropertyContainer
{
    #region Properties

    #region IUserPropertyContainer

    public string DisplayName { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;

    #endregion

    #endregion

    #region Methods

    #region IO

    /// <summary>
    /// Load reads in the same order Save writes, so changing one order without the other misreads
    /// every stored property.
    /// </summary>
    public override void Load(BinaryReader reader)
    {
        DisplayName = reader.ReadUldString();
        Value = reader.ReadUldString();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.WriteUldString(DisplayName);
        writer.WriteUldString(Value);
    }

    #endregion

    #endregion
}
