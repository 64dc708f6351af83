using System.Collections.Generic;

namespace Structure.LumSearchDataAccess.DataStructure
{
    /// <summary>
    /// Each Translations pair holds a LangId and its text. LangId 0 marks a locale the importer
    /// could not map. Attributes holds only top-level entries, with their details nested inside
    /// each one.
    /// </summary>
    public class AttributeGroup
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }
        /// <summary>
        /// Gets or sets the replication identifier.
        /// </summary>
        /// <value>
        /// The replication identifier.
        /// </value>
        public string ReplicationId { get; set; }
        /// <summary>
        /// Gets or sets the name of the group display.
        /// </summary>
        /// <value>
        /// The name of the group display.
        /// </value>
        public string GroupDisplayName { get; set; }
        /// <summary>
        /// Gets or sets the attributes.
        /// </summary>
        /// <value>
        /// The attributes.
        /// </value>
        public List<ArticleAttribute> Attributes { get; set; }
        /// <summary>
        /// Gets or sets the translations.
        /// </summary>
        /// <value>
        /// The translations.
        /// </value>
        public List<KeyValuePair<int, string>> Translations { get; set; }
    }
}
