/*
 * Holds the plugin settings as read through Newtonsoft.Json. The StringEnumConverter makes
 * VersionSource appear as its enum name rather than its number.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace StandardOfflinePlugin.Models
{
    public class ConfigurationModel
    {
        public String ManufacturerName { get; set; }

        public String SetupGuid { get; set; }

        public String DcfGuid { get; set; }

        public bool EnableSendToRalneren { get; set; }

        public bool EnablePhotometryExport { get; set; }

        public bool EnablePdfCreation { get; set; }

        /// <summary>
        /// Integer language code; ConfigurationValidator checks that it appears in Languages.
        /// </summary>
        public int DefaultLanguage { get; set; }
        public List<int> Languages { get; set; }

        /// <summary>
        /// ConfigurationValidator matches this against the ResultListOutput entries without regard
        /// to case.
        /// </summary>
        public string ResultListOrderedBy { get; set; }
        public List<string> ResultListOutput { get; set; }
        public List<string> SearchCriteria { get; set; }

        public bool EnableMultipleDatabases { get; set; }
        public bool EnableRegions { get; set; }

        public bool EnableFileNamePatternPhotometryExport { get; set; }
        public List<string> FileNamePatternPhotometryExport { get; set; }

        public bool ManufacturerLogoIsSvg { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public VersionSources VersionSource { get; set; }

        public String DefaultFont { get; set; }
        /// <summary>
        /// Keyed by the same integer language codes used in Languages.
        /// </summary>
        public Dictionary<int, string> LanguageDependentFonts { get; set; }
    }
}
