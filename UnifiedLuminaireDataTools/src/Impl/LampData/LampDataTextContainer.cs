/*
 * Holds five text fields for lamp data and reads or writes them as strings with the ReadUldString
 * and WriteUldString extensions. Color and Name form the base record, handled by Load and Save.
 * ArticleNo, ArticleName and Description form a separate extended record, handled by LoadExtended
 * and SaveExtended, so each reader must keep its writer's field order.
 */
using System.IO;
using OblaNix.Extensions;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.LampData;

public class LampDataTextContainer : ItemExtendedBase, ILampDataTextContainer
{
    public string Color { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;

    public string ArticleNo { get; set; } = string.Empty;

    public string ArticleName { get; set; } = string.Empty;

    public string Description { get; set; } = string.Empty;

    public override void Load(BinaryReader reader)
    {
        Color = reader.ReadUldString();
        Name = reader.ReadUldString();
    }

    public override void LoadExtended(BinaryReader reader)
    {
        ArticleNo = reader.ReadUldString();
        ArticleName = reader.ReadUldString();
        Description = reader.ReadUldString();
    }

    public override void Save(BinaryWriter writer)
    {
        writer.WriteUldString(Color);
        writer.WriteUldString(Name);
    }

    public override void SaveExtended(BinaryWriter writer)
    {
        writer.WriteUldString(ArticleNo);
        writer.WriteUldString(ArticleName);
        writer.WriteUldString(Description);
    }
}
