/*
 * Stores LumSearch attribute groups and attributes in the catalogue database through DBA and reads
 * back the attributes an article has values for. Saving deletes and reinserts each group, its
 * texts and, recursively, its attributes and their details inside one transaction. Reading joins
 * values to attributes, loads each attribute's translations with a further query and turns the
 * stored text into a typed value with ParseValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Structure.LumSearchDataAccess.DataStructure;

namespace Structure.LumSearchDataAccess
{
    /// <summary>
    /// The LumSearch attributes in the catalogue database: groups (LS_AttributeGroup, LS_AttributeGroupText),
    /// attributes with their details (LS_Attribute, LS_AttributeText) and the articles' values
    /// (LS_AttributeValues.SingleValue: text, "1"/"0" for tagged, invariant numbers, "min;max" for a
    /// range, numbers separated by ';' for several).
    /// </summary>
    public partial class TaggedAttributeDataAccessDxb
    {
        /// <summary>
        /// Used for every query and command; the transaction in SaveAttributeGroups is opened on
        /// its Access object.
        /// </summary>
        private readonly DBA _dba;

        public TaggedAttributeDataAccessDxb(DBA dba)
        {
            _dba = dba;
        }

        /// <summary>Writes the groups with their attributes and details, replacing those with the same ids, in one transaction.</summary>
        public void SaveAttributeGroups(List<AttributeGroup> groups)
        {
            // A null list writes nothing and opens no transaction.
            if (groups == null)
                return;

            var access = _dba.Access;
            access.BeginTransaction();
            try
            {
                foreach (var group in groups)
                {
                    // Each group is replaced by delete then insert, texts before the group row;
                    // attributes that were in the group but are absent from the new list are not
                    // removed here.
                    Execute("DELETE FROM LS_AttributeGroupText WHERE GroupID = [GroupId:]", "GroupId", group.Id);
                    Execute("DELETE FROM LS_AttributeGroup WHERE GroupID = [GroupId:]", "GroupId", group.Id);
                    Execute("INSERT INTO LS_AttributeGroup (GroupID, ReplicationID, InternalName) VALUES ([GroupId:], [ReplicationId:], [Name:])",
                        "GroupId", group.Id, "ReplicationId", group.ReplicationId, "Name", group.GroupDisplayName);
                    foreach (var translation in group.Translations ?? new List<KeyValuePair<int, string>>())
                        Execute("INSERT INTO LS_AttributeGroupText (GroupID, LanguageID, DisplayName) VALUES ([GroupId:], [LanguageId:], [Text:])",
                            "GroupId", group.Id, "LanguageId", translation.Key, "Text", translation.Value);

                    foreach (var attribute in group.Attributes ?? new List<ArticleAttribute>())
                        SaveAttribute(group.Id, attribute);
                }

                // Commits only after every group is saved; any failure above rolls back all groups
                // and rethrows the original exception.
                access.EndTransaction();
            }
            catch
            {
                access.RollBackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Replaces one attribute and, recursively, its details; details are written with the same
        /// group id, while their ParentId comes from each detail itself.
        /// </summary>
        private void SaveAttribute(int groupId, ArticleAttribute attribute)
        {
            Execute("DELETE FROM LS_AttributeText WHERE AttributeID = [AttributeId:]", "AttributeId", attribute.Id);
            Execute("DELETE FROM LS_Attribute WHERE AttributeID = [AttributeId:]", "AttributeId", attribute.Id);
            // InternalName receives LocalizedDisplayName, and the enum is stored as its int value.
            Execute("INSERT INTO LS_Attribute (AttributeID, ReplicationID, GroupID, ParentID, AttributeType, InternalName, DataMiningKeywords) VALUES ([AttributeId:], [ReplicationId:], [GroupId:], [ParentId:], [Type:], [Name:], [Keywords:])",
                "AttributeId", attribute.Id, "ReplicationId", attribute.ReplicationId, "GroupId", groupId, "ParentId", attribute.ParentId,
                "Type", (int)attribute.Type, "Name", attribute.LocalizedDisplayName, "Keywords", attribute.DataMiningKeywords);
            foreach (var translation in attribute.Translations ?? new List<KeyValuePair<int, string>>())
                Execute("INSERT INTO LS_AttributeText (AttributeID, LanguageID, DisplayName) VALUES ([AttributeId:], [LanguageId:], [Text:])",
                    "AttributeId", attribute.Id, "LanguageId", translation.Key, "Text", translation.Value);

            foreach (var detail in attribute.Details ?? new List<ArticleAttribute>())
                SaveAttribute(groupId, detail);
        }

        /// <summary>
        /// namesAndValues alternates parameter name and value, matching the [Name:] placeholders in
        /// the SQL.
        /// </summary>
        private void Execute(string sql, params object[] namesAndValues) =>
            _dba.ExecuteDBNonQuery(sql, DBA.Parameters(namesAndValues), true);

        /// <summary>The attributes an article has a value for, with their texts and typed values.</summary>
        public IEnumerable<ArticleAttribute> GetAttributesByArticleId(int articleId)
        {
            // The inner join returns only attributes that have a value row for this article,
            // ordered by attribute id; Details stay empty because nothing below loads them.
            var table = _dba.Query("SELECT LS_Attribute.AttributeID, LS_Attribute.ReplicationID, LS_Attribute.ParentID, LS_Attribute.AttributeType, LS_Attribute.InternalName, LS_Attribute.DataMiningKeywords, LS_AttributeValues.SingleValue FROM LS_AttributeValues INNER JOIN LS_Attribute ON LS_AttributeValues.AttributeID = LS_Attribute.AttributeID WHERE LS_AttributeValues.ArticleNodeID = [ArticleNodeId:] ORDER BY LS_Attribute.AttributeID",
                false, "ArticleNodeId", articleId);
            var result = new List<ArticleAttribute>();
            foreach (DataRow row in table.Rows)
            {
                var attribute = new ArticleAttribute
                {
                    Id = DBA.ToInt(row["AttributeID"]),
                    ReplicationId = DBA.ToText(row["ReplicationID"]),
                    ParentId = DBA.ToInt(row["ParentID"]),
                    Type = (AttributeType)DBA.ToInt(row["AttributeType"]),
                    LocalizedDisplayName = DBA.ToText(row["InternalName"]),
                    DataMiningKeywords = DBA.ToText(row["DataMiningKeywords"]),
                    Details = new List<ArticleAttribute>(),
                };
                // A null SingleValue is parsed as an empty string, which makes Numeric throw
                // FormatException and Range throw IndexOutOfRangeException.
                attribute.Data = ParseValue(attribute.Type, DBA.ToText(row["SingleValue"]) ?? string.Empty);
                // One extra query per attribute, so n attributes cost n + 1 round trips.
                attribute.Translations = _dba.Query("SELECT LanguageID, DisplayName FROM LS_AttributeText WHERE AttributeID = [AttributeId:] ORDER BY LanguageID",
                        false, "AttributeId", attribute.Id).Rows.Cast<DataRow>()
                    .Select(text => new KeyValuePair<int, string>(DBA.ToInt(text["LanguageID"]), DBA.ToText(text["DisplayName"]))).ToList();
                result.Add(attribute);
            }

            return result;
        }

        private static object ParseValue(AttributeType type, string value)
        {
            // Invariant culture with NumberStyles.Float: "2.5" and "1e3" parse, "2,5" throws
            // FormatException.
            double Number(string text) => double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            // Empty entries are dropped, so "2;;5" gives ["2", "5"].
            var parts = value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            switch (type)
            {
                case AttributeType.Tagged:
                    // "True" or "false" in any letter case go through bool.TryParse; otherwise "0"
                    // or blank is false and anything else, such as "1", is true.
                    return bool.TryParse(value, out var tagged) ? tagged : value.Trim() != "0" && value.Trim().Length > 0;
                case AttributeType.Numeric:
                    return Number(value);
                case AttributeType.Range:
                    // Uses the first and last parts: "10;20" gives 10 to 20, "7" gives 7 to 7,
                    // "1;2;3" gives 1 to 3.
                    return new RangeValue(Number(parts[0]), Number(parts[parts.Length - 1]));
                case AttributeType.MultipleNumeric:
                    // Each part is trimmed inside Number, so "1; 2.5" gives [1, 2.5].
                    return parts.Select(Number).ToList();
                default:
                    // Text and any other type keep the raw string, untrimmed.
                    return value;
            }
        }
    }
}
