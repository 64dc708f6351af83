/*
 * Holds a single display name, read and written as one string with the ReadUldString and
 * WriteUldString extensions.
 */
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.LightEmittingObj;

public class LeoTextContainer : ItemBase, ILeoTextContainer
{

    public string DisplayName { get; set; } = string.Empty;
    
    public override void Load(BinaryReader reader)
    {
        DisplayName = reader.ReadUldString();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.WriteUldString(DisplayName);
    }
}
