using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using StructureEnums;

namespace Structure
{
    /// <summary>
    /// A catalogue node as DBA reads it: its Node row and its language dependent texts.
    /// </summary>
    [Serializable]
    public class BasicObject
    {
        public int ID { get; set; }
        public string InternalName { get; set; }
        public int NodeType { get; set; }
        public int NodeSubType { get; set; }
        public int DialDefined { get; set; }
        public int Status { get; set; }
        public List<LanguageDependentInformation> LangDepInfos { get; set; } = new List<LanguageDependentInformation>();

        /// <summary>Deep copy (BinaryFormatter), as the catalogue objects are serialisable.</summary>
        public object Clone()
        {
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }

        /// <summary>Text of an information type in a language; the base content where it has no translation.</summary>
        public string GetText(int informationTypeId, int langId)
        {
            var info = LangDepInfos.FirstOrDefault(ldi => ldi.InformationTypeID == informationTypeId);
            return info?.GetContent(langId) ?? string.Empty;
        }

        public string GetName(int langId) => GetText((int)LanguageDependentInfoTypes.Name, langId);

        public string GetNumber(int langId) => GetText((int)LanguageDependentInfoTypes.CatalogNumber, langId);

        public string GetDescription(int langId) => GetText((int)LanguageDependentInfoTypes.Description, langId);

        public string GetDisplayName(int langId) => GetName(langId);

        /// <summary>The texts in the language the object was read in.</summary>
        public string GetName() => GetName(LangDepInfos.Select(ldi => ldi.LangID).FirstOrDefault());

        public string GetNumber() => GetNumber(LangDepInfos.Select(ldi => ldi.LangID).FirstOrDefault());

        public string GetDescription() => GetDescription(LangDepInfos.Select(ldi => ldi.LangID).FirstOrDefault());

        /// <summary>Sets the text of an information type in a language (0: the base text), adding the text where the object has none.</summary>
        public void SetText(int informationTypeId, int langId, string text)
        {
            var info = LangDepInfos.FirstOrDefault(ldi => ldi.InformationTypeID == informationTypeId);
            if (info == null)
                LangDepInfos.Add(info = new LanguageDependentInformation { InformationTypeID = informationTypeId, LangID = langId, DialDefined = LanguageDependentInformation.LandenoDefined });
            if (langId != 0)
                info.Translations[langId] = text;
            else
                info.BaseContent = text;
            if (info.LangID == langId)
                info.Content = text;
        }

        public void SetName(int langId, string text) => SetText((int)LanguageDependentInfoTypes.Name, langId, text);

        public void SetDisplayName(int langId, string text) => SetName(langId, text);

        public void SetDescription(int langId, string text) => SetText((int)LanguageDependentInfoTypes.Description, langId, text);

        /// <summary>The object's texts as information entries.</summary>
        public List<LanguageDependentInformation> Infos => LangDepInfos;

        /// <summary>The sort number of the node below its parent (NodeList.SortNo).</summary>
        public int SortNo { get; set; }

        /// <summary>The name text (its Content in the language the object was read in, its Translations).</summary>
        public LanguageDependentInformation Name => GetInformation((int)LanguageDependentInfoTypes.Name);

        public LanguageDependentInformation GetInformation(int informationTypeId) =>
            LangDepInfos.FirstOrDefault(ldi => ldi.InformationTypeID == informationTypeId);
    }

    /// <summary>A node with files below it.</summary>
    [Serializable]
    public class BasicFilesObject : BasicObject
    {
        public List<File> Files { get; set; } = new List<File>();
        public List<Group> Groups { get; set; } = new List<Group>();
    }

    /// <summary>A group node (family, assortment, ...) with the objects it holds in their sort order.</summary>
    [Serializable]
    public class Group : BasicObject
    {
        public LanguageDependentInformation Description => GetInformation((int)LanguageDependentInfoTypes.Description);

        public List<GroupContent> ContentList { get; set; } = new List<GroupContent>();
    }

    [Serializable]
    public class GroupContent
    {
        public object Content { get; set; }
        public int SortNo { get; set; }
    }

    /// <summary>Kind of a text (LanguageDependentInfo.LanguageDependentInfoTypeID).</summary>
    [Serializable]
    public class Information
    {
        public int ID { get; set; }
        public int InformationTypeID { get; set; }
        public string TypeName { get; set; }
        public int DialDefined { get; set; }
        public string Content { get; set; }

        /// <summary>Content as an invariant number, 0 where it is none.</summary>
        public double NumericContent =>
            double.TryParse(Content, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var value) ? value : 0d;
    }

    /// <summary>
    /// One text of a node: Content is the text in LangID (the language it was read in, the base text
    /// with LangID 0 where that language has none), Translations every language's text by language id.
    /// </summary>
    [Serializable]
    public class LanguageDependentInformation : Information
    {
        /// <summary>DialDefined of a text defined by the catalogue maker.</summary>
        public const int LandenoDefined = 1;

        public int LangID { get; set; }
        public Dictionary<int, string> Translations { get; set; } = new Dictionary<int, string>();

        /// <summary>The base text (LanguageID 0), where the text has one.</summary>
        internal string BaseContent { get; set; }

        /// <summary>The text in a language; the base text where it has none, else Content.</summary>
        public override string ToString() => Content;

        public string GetContent(int langId)
        {
            if (langId != 0 && Translations.TryGetValue(langId, out var text) && !string.IsNullOrEmpty(text))
                return text;
            return BaseContent ?? Content;
        }

        /// <summary>
        /// With fallBack as GetContent(langId); without, only the text of that language (empty where
        /// it has none).
        /// </summary>
        public string GetContent(int langId, bool fallBack) =>
            fallBack || langId == 0 ? GetContent(langId) : Translations.TryGetValue(langId, out var text) ? text : string.Empty;
    }
}
