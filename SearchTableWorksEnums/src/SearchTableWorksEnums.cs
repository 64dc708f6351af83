/*
 * Holds the string keys under which a search table build looks up its settings. Each constant is
 * the text of its own name, so a key can be given either through the constant or as the same
 * literal text.
 */
namespace SearchTableWorksEnums
{
    public static class SearchTableWorksEnums
    {
        /// <summary>
        /// The keys of the settings dictionary a search table build takes.
        /// </summary>
        public static class SearchTableSettings
        {
            /// <summary>
            /// A setting is found by the value, not by the constant's name. Renaming a constant
            /// leaves existing settings dictionaries working, but changing a value breaks lookups
            /// in dictionaries built with the old text.
            /// </summary>
            public const string GetR5Info = "GetR5Info";
            public const string GetQFactors = "GetQFactors";
            public const string GetRvalues = "GetRvalues";
            public const string GetSoundSpecifier = "GetSoundSpecifier";
            public const string GetToleranceInformation = "GetToleranceInformation";
            public const string GetOperatingTemperatureRangeType = "GetOperatingTemperatureRangeType";
            public const string GetReferenceTemperature = "GetReferenceTemperature";
            public const string GetR25Information = "GetR25Information";
            public const string GetB25o50Information = "GetB25o50Information";
            public const string GetIPRatings = "GetIPRatings";
            public const string GetKeywords = "GetKeywords";
            public const string GetTnTDefinitions = "GetTnTDefinitions";
            public const string GetRdcType = "GetRdcType";
            public const string GetMCDXF = "GetMCDXF";
            public const string IncludeDpuLite = "IncludeDpuLite";
            public const string ConnectionType = "ConnectionType";
            public const string DefaultDirectory = "DefaultDirectory";
            public const string UseSearchTablesDxb = "UseSearchTablesDxb";
        }
    }
}
