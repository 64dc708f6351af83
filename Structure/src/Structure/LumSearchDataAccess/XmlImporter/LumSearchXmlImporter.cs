/*
 * Reads attribute groups, their attributes, one level of detail attributes and all their
 * translations from an XML document, then hands the whole group list to DBA for storage. ImportXml
 * loads the document from SourceFile or from a string. ReadGroups walks each ArticleAttributeGroup
 * element and calls ReadAttributes, which rescans the single ArticleAttributes list and keeps the
 * entries whose AttributeGroupId matches. ReadAttributeDetails and ReadTranslations fill in the
 * nested parts, GetAttributeType picks a type from the element name, and LangIdConverter turns
 * locale codes into integer language ids. SaveGroups opens and closes the connection around one
 * save call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Structure.LumSearchDataAccess.DataStructure;

namespace Structure.LumSearchDataAccess.XmlImporter
{
    using File = System.IO.File;

    /// <summary>
    /// Maps locale codes to integer language ids by exact, case-sensitive match. Any code not
    /// listed, including null, yields 0.
    /// </summary>
    internal static class LangIdConverter
    {
        public static int IsoToLangId(string isoCode)
        {
            switch(isoCode)
            {
                case "de":
                    return 1031;
                case "en":
                    // Plain en maps to 2057, the same id the ENG case below uses, not 1033.
                    return 2057;
            }
            return 0;
        }

        /// <summary>
        /// Three-letter codes are matched exactly, so lower-case input such as deu returns 0.
        /// </summary>
        public static int Iso3166Alpha3ToLangId( string iso3166Alpha )
        {
            switch( iso3166Alpha )
            {
                case "CSY":
                    return 1029;
                case "DAN":
                    return 1030;
                case "DEU":
                    return 1031;
                case "ELL":
                    return 1032;
                case "ENU":
                    return 1033;
                case "ESP":
                    return 1034;
                case "FIN":
                    return 1035;
                case "FRA":
                    return 1036;
                case "HUN":
                    return 1038;
                case "ISL":
                    return 1039;
                case "ITA":
                    return 1040;
                case "NLD":
                    return 1043;
                case "NOR":
                    return 1044;
                case "PLK":
                    return 1045;
                case "PTB":
                    return 1046;
                case "RUS":
                    return 1049;
                case "SKY":
                    return 1051;
                case "SVE":
                    return 1053;
                case "TRK":
                    return 1055;
                case "DES":
                    return 2055;
                case "ENG":
                    return 2057;
                case "ESM":
                    return 2058;
                case "FRB":
                    return 2060;
                case "ITS":
                    return 2064;
                case "NLB":
                    return 2067;
                case "NON":
                    return 2068;
                case "PTG":
                    return 2070;
                case "DEA":
                    return 3079;
                case "ENA":
                    return 3081;
                case "ESN":
                    return 3082;
                case "FRC":
                    return 3084;
                case "ENC":
                    return 4105;
                case "FRS":
                    return 4108;
                case "ENZ":
                    return 4129;
                case "ENI":
                    return 6153;
            }

            return 0;
        }
    }


    public class LumSearchXmlImporter
    {
        /// <summary>
        /// Replaced on each ImportXml call, so one instance imports into whichever TargetFile is
        /// set at that moment.
        /// </summary>
        private DBA _dba;
        private XmlDocument _document;
        public string SourceFile { get; set; }
        public string TargetFile { get; set; }

        /// <summary>
        /// Both paths must exist before anything is parsed. A missing one throws
        /// FileNotFoundException and nothing is saved.
        /// </summary>
        public void ImportXml()
        {
            if(!File.Exists(this.SourceFile))
                throw new FileNotFoundException("Source file not found");

            if(!File.Exists(this.TargetFile))
                throw new FileNotFoundException("Target file not found");

            this._dba = new DBA(this.TargetFile);

            this._document = new XmlDocument();
            // With no resolver, external DTDs and entities that the document refers to are not
            // fetched during Load.
            this._document.XmlResolver = null;
            this._document.Load(this.SourceFile);

            List<AttributeGroup> groups = ReadGroups();
            SaveGroups( groups );
        }

        /// <summary>
        /// Runs the same pipeline as the file overload, but SourceFile is ignored and only
        /// TargetFile must exist.
        /// </summary>
        public void ImportXml( string xmlContent )
        {
            if( !File.Exists( this.TargetFile ) )
                throw new FileNotFoundException( "Target file not found" );

            this._dba = new DBA(this.TargetFile);

            this._document = new XmlDocument();
            this._document.XmlResolver = null;
            // Assigning InnerXml parses the string, so malformed XML throws XmlException before
            // any group is read.
            this._document.InnerXml = xmlContent;

            List<AttributeGroup> groups = ReadGroups();
            SaveGroups( groups );
        }

        private List<AttributeGroup> ReadGroups()
        {
            // A document whose elements carry no text at all has empty InnerText, so null, not an
            // empty list, is passed to SaveGroups.
            if(string.IsNullOrEmpty(this._document.InnerText))
                return null;

            List<AttributeGroup> groups = new List<AttributeGroup>();
            // Matches ArticleAttributeGroup elements at any depth, in document order.
            foreach (XmlNode xmlNodeGroup in this._document.GetElementsByTagName("ArticleAttributeGroup"))
            {
                AttributeGroup group = new AttributeGroup();
                foreach (XmlAttribute xmlAttrib in xmlNodeGroup.Attributes)
                {
                    // A non-numeric Id throws FormatException, and a missing Id leaves the value
                    // at 0.
                    if (xmlAttrib.Name == "Id")
                        group.Id = Convert.ToInt32(xmlAttrib.InnerText);

                    if (xmlAttrib.Name == "ReplicationId")
                        group.ReplicationId = xmlAttrib.InnerText;

                }

                foreach (XmlNode xmlNode in xmlNodeGroup.ChildNodes)
                {
                    // If there are several InternalName children, the last one wins.
                    if (xmlNode.Name == "InternalName")
                        group.GroupDisplayName = xmlNode.InnerText;
                }

                // Each group rescans the full attribute list, so the work grows with groups times
                // attributes.
                group.Attributes = ReadAttributes(group.Id);
                group.Translations = ReadTranslations(xmlNodeGroup);

                groups.Add(group);
            }

            return groups;
        }

        private List<ArticleAttribute> ReadAttributes( int groupId )
        {
            var articleAttributes = new List<ArticleAttribute>();

            // Only the first ArticleAttributes element is used. The document must contain one, or
            // the indexer yields null and the loop below throws NullReferenceException.
            XmlNode xnAttributes = this._document.GetElementsByTagName("ArticleAttributes")[0];
            foreach (XmlNode xmlNodeAttribute in xnAttributes.ChildNodes)
            {
                // Skips comments, whitespace and other non-element children.
                if (xmlNodeAttribute.NodeType != XmlNodeType.Element)
                    continue;

                var attribute = new ArticleAttribute();
                attribute.Type = GetAttributeType(xmlNodeAttribute);
                attribute.Details = new List<ArticleAttribute>();

                // An attribute with no AttributeGroupId child keeps 0 and is kept only for a group
                // whose Id is 0.
                int attributeGroupId = 0;
                
                foreach (XmlAttribute xmlAttrib in xmlNodeAttribute.Attributes)
                {
                    switch (xmlAttrib.Name)
                    {
                        case "Id":
                            attribute.Id = Convert.ToInt32(xmlAttrib.InnerText);
                            break;
                        case "ReplicationId":
                            attribute.ReplicationId = xmlAttrib.InnerText;
                            break;
                    }
                }

                foreach (XmlNode xmlNode in xmlNodeAttribute.ChildNodes)
                {
                    switch (xmlNode.Name)
                    {
                        case "AttributeGroupId":
                            attributeGroupId = Convert.ToInt32(xmlNode.InnerText);
                            break;
                        case "InternalName":
                            attribute.LocalizedDisplayName = xmlNode.InnerText;
                            break;
                        case "Details":
                            // Uses attribute.Id, which the attribute loop above has already set,
                            // so the details get the right ParentId.
                            attribute.Details = ReadAttributeDetails(attribute.Id, xmlNode);
                            break;
                        case "DataMiningKeywords":
                            attribute.DataMiningKeywords = xmlNode.InnerText;
                            break;
                    }
                }
                // Attributes of other groups are fully parsed, details included, and then dropped.
                // With groups 1 and 2, for example, each attribute is parsed twice and kept once.
                if (attributeGroupId == groupId)
                {
                    // 0 marks a top-level attribute; details get their parent's Id instead.
                    attribute.ParentId = 0;
                    attribute.Translations = ReadTranslations(xmlNodeAttribute);
                    articleAttributes.Add(attribute);
                }
            }

            return articleAttributes;
        }

        /// <summary>
        /// Reads one level only. A Details element inside a detail is ignored, and each detail's
        /// own Details list stays null.
        /// </summary>
        private List<ArticleAttribute> ReadAttributeDetails( int parentId, XmlNode parentNode )
        {
            var articleAttributes = new List<ArticleAttribute>();
            foreach (XmlNode xmlNodeAttribute in parentNode.ChildNodes)
            {
                if (xmlNodeAttribute.NodeType != XmlNodeType.Element)
                    continue;

                var attribute = new ArticleAttribute();
                attribute.Type = GetAttributeType(xmlNodeAttribute);

                foreach (XmlAttribute xmlAttrib in xmlNodeAttribute.Attributes)
                {
                    switch (xmlAttrib.Name)
                    {
                        case "Id":
                            attribute.Id = Convert.ToInt32(xmlAttrib.InnerText);
                            break;
                        case "ReplicationId":
                            attribute.ReplicationId = xmlAttrib.InnerText;
                            break;
                    }
                }

                foreach (XmlNode xmlNode in xmlNodeAttribute.ChildNodes)
                {
                    switch (xmlNode.Name)
                    {
                        case "InternalName":
                            attribute.LocalizedDisplayName = xmlNode.InnerText;
                            break;
                        case "DataMiningKeywords":
                            attribute.DataMiningKeywords = xmlNode.InnerText;
                            break;
                    }
                }
                // A detail whose parent had no Id attribute gets ParentId 0, the same value as a
                // top-level attribute.
                attribute.ParentId = parentId;
                attribute.Translations = ReadTranslations(xmlNodeAttribute);
                articleAttributes.Add(attribute);
            }
            return articleAttributes;
        }

        /// <summary>
        /// Collects one pair for each child of every direct LocalizedNames child, keeping
        /// duplicates. A missing or unknown Locale, such as fr, gives id 0 and the text is still
        /// added.
        /// </summary>
        private List<KeyValuePair<int, string>> ReadTranslations(XmlNode parentNode)
        {
            List<KeyValuePair<int, string>> result = new List<KeyValuePair<int, string>>();
            foreach (XmlNode xmlChild in parentNode.ChildNodes)
            {
                if (xmlChild.Name != "LocalizedNames")
                    continue;

                foreach (XmlNode xnLocalizeNode in xmlChild.ChildNodes)
                {
                    // Reset for each entry so that values from the previous entry do not carry
                    // over when Locale or Text is absent.
                    string locale = string.Empty;
                    string content = string.Empty;
                    foreach (XmlNode xmlChildNode in xnLocalizeNode.ChildNodes)
                    {
                        switch (xmlChildNode.Name)
                        {
                            case "Locale":
                                locale = xmlChildNode.InnerText;
                                break;
                            case "Text":
                                content = xmlChildNode.InnerText;
                                break;
                        }
                    }
                    int langId = LangIdConverter.IsoToLangId(locale);
                    var translation = new KeyValuePair<int, string>(langId, content);
                    result.Add(translation);
                }
            }
            return result;
        }

        /// <summary>
        /// The finally block closes the connection even when the save throws, and the exception
        /// still propagates to the caller of ImportXml.
        /// </summary>
        private void SaveGroups(List<AttributeGroup> groups)
        {
            try
            {
                this._dba.OpenDBConnection();
                this._dba.LumsearchDataAccess.SaveAttributeGroups(groups);
            }
            finally
            {
                this._dba.CloseDBConnection();
            }
        }

        /// <summary>
        /// Chooses the type from the element name. For numeric attributes, the first RangeBehaviour
        /// child whose text is Range or MultipleDiscrete decides; otherwise the type is Numeric.
        /// </summary>
        private AttributeType GetAttributeType(XmlNode attributeXmlNode)
        {
            switch (attributeXmlNode.Name)
            {
                case "TextualArticleAttribute":
                    return AttributeType.String;
                case "TaggingArticleAttribute":
                    return AttributeType.Tagged;
                case "NumericArticleAttribute":
                    foreach (XmlNode xmlNode in attributeXmlNode.ChildNodes)
                    {
                        // A RangeBehaviour with any other text is passed over, so a later one can
                        // still match.
                        if(xmlNode.Name != "RangeBehaviour")
                            continue;

                        switch (xmlNode.InnerText)
                        {
                            case "Range":
                                return AttributeType.Range;
                            case "MultipleDiscrete":
                                return AttributeType.MultipleNumeric;
                        }
                    }

                    return AttributeType.Numeric;
                default:
                    // Unrecognised element names are treated as Tagged rather than rejected.
                    return AttributeType.Tagged;
            }
        }
    }
}
