/*
 * Holds five text fields of a data item and splits them across two serialized sections. The base
 * section holds Description, ArticleName and ArticleNo, and the extended section holds OrderNo and
 * TenderText. Each section must be read with the method that matches the one used to write it.
 * Fields a section does not touch keep their current values, which start out empty.
 */
using OblaNix.Extensions;

using UnifiedLuminaireDataTools.Abstract.DataItem;

using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    public class DataItemTextContainer : ItemExtendedBase, IDataItemTextContainer
    {
        public string Description { get; set; } = string.Empty;
        public string ArticleName { get; set; } = string.Empty;
        public string ArticleNo { get; set; } = string.Empty;
        public string OrderNo { get; set; } = string.Empty;
        public string TenderText { get; set; } = string.Empty;

        /// <summary>
        /// The field order here must match Save exactly, because the strings are read back in
        /// sequence with no tags.
        /// </summary>
        public override void Load(BinaryReader reader)
        {
            Description = reader.ReadUldString();
            ArticleName = reader.ReadUldString();
            ArticleNo = reader.ReadUldString();
        }

        public override void Save(BinaryWriter writer)
        {
            writer.WriteUldString(Description);
            writer.WriteUldString(ArticleName);
            writer.WriteUldString(ArticleNo);                                   
        }

        /// <summary>
        /// Only OrderNo and TenderText are read here; until this runs they keep their empty
        /// defaults.
        /// </summary>
        public override void LoadExtended(BinaryReader reader)
        {
            OrderNo = reader.ReadUldString();
            TenderText = reader.ReadUldString();
        }
       
        public override void SaveExtended(BinaryWriter writer)
        {
            writer.WriteUldString(OrderNo);
            writer.WriteUldString(TenderText);
        }
    }
}
