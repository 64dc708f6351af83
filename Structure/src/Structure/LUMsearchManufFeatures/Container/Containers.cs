using System;
using System.Collections.Generic;
using StructureEnums;

namespace Structure.LUMsearchManufFeatures.Container
{
    /// <summary>An application of an article: its picture with name and description by language.</summary>
    [Serializable]
    public class Application
    {
        public Dictionary<string, string> Name { get; set; }
        public Dictionary<string, string> Description { get; set; }
        public File Image { get; set; }
    }

    /// <summary>One additional PDF of an article: its type and its file per language id.</summary>
    [Serializable]
    public class AdditionalPDF
    {
        public LUMsearchManufFeatureAddtionalPDFTypes LUMsearchManufFeatureAdditionalPDFType { get; set; }
        public Dictionary<string, File> Files { get; set; } = new Dictionary<string, File>();
    }
}
