/*
 * Serves localized UI strings from a static, shared translation table. LoadTranslations records
 * the UI LCID, reads the global and custom resource sets for that culture, lowercases their keys
 * and merges them so custom texts override global ones, then replaces the shared table. Each
 * string property resolves a fixed key through GetTranslation, which logs misses at debug level
 * once a logger has been set via SetLogger. The rich manufacturer text and the font choice bypass
 * the table and use the stored LCID directly, so both depend on LoadTranslations having run first.
 */
namespace StandardOfflinePlugin.Translations.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using Landeno.Infrastructure.Logging;
    using StandardOfflinePlugin.Translations.Resources.Translations;
    using StandardOfflinePlugin.Translations.Resources.Translations.Custom;
    using StandardOfflinePlugin.Translations.Resources.Translations.Global;
    using StandardOfflinePlugin.Translations.Models;

    /// <summary>
    /// This class provides access to translated resources by property name
    /// The current Dial language will determine which set of resources
    /// will be provided.
    /// </summary>
    public static class ResourceRepository
    {
        /// <summary>
        /// Stays null until SetLogger is called; misses are then simply not logged.
        /// </summary>
        private static ILogger _logger;

        /// <summary>
        /// Starts empty, so any property read before LoadTranslations returns the not-found
        /// message, e.g. "no translation found for key WindowTitle". Each LoadTranslations call
        /// replaces it as a whole.
        /// </summary>
        private static Models.Translations _translatedTexts = new Models.Translations();

        /// <summary>
        /// Zero until LoadTranslations sets it; used for the RTF resource name and the font lookup.
        /// </summary>
        private static int _lcid;

        /// <summary>
        /// Culture used for the RTF resource when none exists for _lcid.
        /// </summary>
        private static int _fallbackLcid = 2057;

        /// <summary>
        /// Each of these properties does a fresh lookup in the current table on every read, so
        /// their values change after LoadTranslations without any re-binding.
        /// </summary>
        public static string ManufacturerWebsite => GetTranslation("ManufacturerWebsite");

        public static string ManufName => GetTranslation("ManufName");

        public static string WindowTitle => GetTranslation("WindowTitle");

        public static string ManufacturerEmail => GetTranslation("ManufacturerEmail");

        public static string VersionText => GetTranslation("VersionText");

        public static string NavigationSearchLabel => GetTranslation("NavigationSearchLabel");

        public static string NavigationDetailsLabel => GetTranslation("NavigationDetailsLabel");

        public static string NavigationUpdateLabel => GetTranslation("NavigationUpdateLabel");

        public static string NavigationManufacturerLabel => GetTranslation("NavigationManufacturerLabel");

        public static string ManufacturerPDFInformation => GetTranslation("ManufacturerPDFInformation");

        public static string ManufacturerDescriptionText => GetTranslation("ManufacturerDescriptionText");

        /// <summary>
        /// Reads an embedded RTF document whose manifest name contains the LCID, e.g. LCID 1031
        /// gives "...ManufText.1031.rtf". It is read again on every access and not cached.
        /// </summary>
        public static string ManufacturerRichText
        {
            get
            {
                try
                {
                    var text = string.Empty;

                    var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"StandardOfflinePlugin.Translations.Resources.Translations.ManufText.{_lcid}.rtf");
                    // GetManifestResourceStream returns null for an unknown name, which is what
                    // triggers the fallback culture.
                    if (stream == null)
                    {
                        stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"StandardOfflinePlugin.Translations.Resources.Translations.ManufText.{_fallbackLcid}.rtf");
                    }

                    // If the fallback resource is missing too, the stream is still null and the
                    // StreamReader constructor throws; the catch turns that into an empty string.
                    // Disposing the reader also disposes the stream.
                    using (var sr = new StreamReader(stream))
                    {
                        text = sr.ReadToEnd();
                    }

                    return text;
                }
                catch (Exception)
                {                    
                    // Any failure while reading yields an empty string instead of an exception, so
                    // callers cannot tell a missing document from an empty one.
                    return string.Empty;
                }

            }
        }

        /// <summary>
        /// The property name and the key differ here; the lookup uses
        /// "ManufacturerInformationText".
        /// </summary>
        public static string ManufacturerContactText => GetTranslation("ManufacturerInformationText");

        public static string SearchTitle => GetTranslation("SearchTitle");

        public static string DatabaseLabel => GetTranslation("DatabaseLabel");

        public static string RegionLabel => GetTranslation("RegionLabel");

        public static string FoundText => GetTranslation("FoundText");

        public static string TooltipSendToRalneren => GetTranslation("TooltipSendToRalneren");

        public static string TooltipPhotometryExport => GetTranslation("TooltipPhotometryExport");

        public static string TooltipCreatePdf => GetTranslation("TooltipCreatePdf");

        public static string TooltipReset => GetTranslation("TooltipReset");

        public static string SelectedArticlesText => GetTranslation("SelectedArticlesText");        

        /// <summary>
        /// Here and in several entries below the key differs from the property name (Ok uses "OK",
        /// Article_DcControllable uses "Article_DCControlable"); since lookups lowercase the key,
        /// only the spelling must match the resource name, not the case.
        /// </summary>
        public static string CatalogueUpdateLabelText => GetTranslation("CatalogueUpdate");

        public static string CatalogueUpdateLinkLabelTextUpdateAvailable => GetTranslation("CatalogueUpdateAvailable");

        public static string UpdateAll => GetTranslation("UpdateAll");

        public static string DatabaseUpdate => GetTranslation("DatabaseUpdate");

        public static string NoUpdateAvailable => GetTranslation("NoUpdateAvailable");

        public static string DatabaseUpdateAvailable => GetTranslation("DatabaseUpdateAvailable");

        public static string NewUpdatesAvailableTitle => GetTranslation("NewUpdatesAvailableTitle");

        public static string NewUpdatesAvailableMessage => GetTranslation("NewUpdatesAvailableMessage");

        public static string Download => GetTranslation("Download");

        public static string Dimension => GetTranslation("Dimension");

        public static string PdfExportCreatedByRalnerenPlugin => GetTranslation("PdfExportCreatedByRalnerenPlugin");

        public static string PleaseReferToTheCatalogueForFurtherInfo => GetTranslation("PleaseReferToTheCatalogueForFurtherInfo");

        public static string MultipleEquipmentAvailable => GetTranslation("MultipleEquipmentAvailable");

        public static string MultipleLdcsAvailable => GetTranslation("MultipleLdcsAvailable");

        public static string Cancel => GetTranslation("Cancel");

        public static string ExportFormat => GetTranslation("ExportFormat");

        public static string Ok => GetTranslation("OK");

        public static string PhotometryExportTitle => GetTranslation("PhotometryExportTitle");

        public static string Article_Name => GetTranslation("Article_Name");

        public static string Article_Number => GetTranslation("Article_Number");

        public static string Article_EanNumber => GetTranslation("Article_EanNumber");

        public static string Article_MountingType => GetTranslation("Article_MountingType");

        public static string Article_DcMountingType => GetTranslation("Article_DCMountingType");

        public static string Article_DcMountingPlace => GetTranslation("Article_DCMountingPlace");

        public static string Article_DCLightDistribution => GetTranslation("Article_DCLightDistribution");

        public static string Article_DcAdjustability => GetTranslation("Article_DCAdjustability");

        public static string Article_DcShape => GetTranslation("Article_DCShape");

        public static string Article_DcProtection => GetTranslation("Article_DCProtection");

        public static string Article_DcControllable => GetTranslation("Article_DCControlable");

        public static string Article_LightSourceName => GetTranslation("Article_LightSourceName");

        public static string Article_ProductTypeName => GetTranslation("Article_ProductTypeName");

        public static string Article_NrLamps => GetTranslation("Article_NrLamps");

        public static string Article_NrLeos => GetTranslation("Article_NrLeos");

        public static string Article_IkRating => GetTranslation("Article_IkRating");

        public static string Article_ApplianceClass => GetTranslation("Article_ApplianceClass");

        public static string Article_NominalVoltage => GetTranslation("Article_NominalVoltage");

        public static string Article_AdditionalText1 => GetTranslation("Article_AdditionalText1");

        public static string Article_Flux => GetTranslation("Article_Flux");

        public static string Article_TotalFlux => GetTranslation("Article_TotalFlux");

        public static string Article_Power => GetTranslation("Article_Power");

        public static string Article_TotalPower => GetTranslation("Article_TotalPower");

        public static string Article_DescriptionText => GetTranslation("Article_DescriptionText");

        public static string Group1_Name => GetTranslation("Group1_Name");

        public static string Group2_Name => GetTranslation("Group2_Name");

        public static string Lamp_Name => GetTranslation("Lamp_Name");

        public static string Lamp_ColorTemperature => GetTranslation("Lamp_ColorTemperature");

        public static string Lamp_Power => GetTranslation("Lamp_Power");

        public static string Lamp_DcLampType => GetTranslation("Lamp_DCLampType");

        public static string Lamp_Flux => GetTranslation("Lamp_Flux");

        public static string Lamp_Ilcos => GetTranslation("Lamp_Ilcos");

        public static string Lamp_Manufacturer => GetTranslation("Lamp_Manufacturer");

        public static string Lamp_Efficacy => GetTranslation("Lamp_Efficacy");

        public static string Lamp_Socket => GetTranslation("Lamp_Socket");

        public static string Lamp_Color => GetTranslation("Lamp_Color");

        public static string Lamp_ColorIndex => GetTranslation("Lamp_ColorIndex");

        public static string Lamp_HalfSpreadDivergence => GetTranslation("Lamp_HalfSpreadDivergence");

        public static string Lamp_UtilityFrequency => GetTranslation("Lamp_UtilityFrequency");

        public static string Lamp_IntegratedBallast => GetTranslation("Lamp_IntegratedBallast");

        public static string Lamp_RequiredBallast => GetTranslation("Lamp_RequiredBallast");

        public static string Lamp_Length => GetTranslation("Lamp_Length");

        public static string Lamp_Width => GetTranslation("Lamp_Width");

        public static string Lamp_Height => GetTranslation("Lamp_Height");

        public static string Lamp_LifeTime => GetTranslation("Lamp_LifeTime");

        public static string Lamp_Voltage => GetTranslation("Lamp_Voltage");

        public static string LuminaireCase_DimensionsInMeter => GetTranslation("LuminaireCase_DimensionsInMeter");

        public static string LuminaireCase_DimensionsInMillimeter => GetTranslation("LuminaireCase_DimensionsInMillimeter");

        public static string Equipment => GetTranslation("Equipment");

        public static string Equipment_Power => GetTranslation("Equipment_Power");

        public static string Equipment_NrLamps => GetTranslation("Equipment_NrLamps");

        public static string Equipment_NrLampsAndName => GetTranslation("Equipment_NrLampsAndName");

        public static string Equipment_NrLampsAndPower => GetTranslation("Equipment_NrLampsAndPower");

        public static string Equipment_NrLampsAndNameAndPower => GetTranslation("Equipment_NrLampsAndNameAndPower");

        public static string DatabaseNameText => GetTranslation("DatabaseName");

        public static string DatabaseDateText => GetTranslation("DatabaseDate");

        public static string DatabaseIsAvailableText => GetTranslation("DatabaseIsAvailable");

        public static string DatabaseUpdateSizeText => GetTranslation("DatabaseUpdateSize");

        public static string DatabaseDownloadText => GetTranslation("DatabaseDownload");

        public static string PhotometryExportDialog => GetTranslation("PhotometryExportDialog");

        public static string PdfExportDialog => GetTranslation("PdfExportDialog");


        public static string SendToRalnerenTitle => GetTranslation("SendToRalnerenTitle");

        public static string MoreThanTenArticlesAreSelectedToSendToRalneren => GetTranslation("MoreThanTenArticlesAreSelectedToSendToRalneren");

        public static string MoreThanTenArticlesAreSelectedToExportPhotometry => GetTranslation("MoreThanTenArticlesAreSelectedToExportPhotometry");

        public static string MoreThanTenArticlesAreSelectedToCreatePdf => GetTranslation("MoreThanTenArticlesAreSelectedToCreatePdf");

        public static string TechnicalAndDesignSpecificationsSubjectToChange => GetTranslation("TechnicalAndDesignSpecificationsSubjectToChange");

        public static string PdfExportLdcPartNotice => GetTranslation("PdfExportLdcPartNotice");

        public static string MultipleEquipmentHeadline => GetTranslation("MultipleEquipmentHeadline");

        public static string LoadingError => GetTranslation("LoadingError");

        public static string ErrorTitle => GetTranslation("ErrorTitle");

        public static string UnexpectedErrorTitle => GetTranslation("UnexpectedErrorTitle");

        public static string DatabaseNotFound => GetTranslation("DatabaseNotFound");

        public static string SearchTablesNotFound => GetTranslation("SearchTablesNotFound");

        public static string PageNotFound => GetTranslation("PageNotFound");

        public static string SearchCriterionNotImplemented => GetTranslation("SearchCriterionNotImplemented");

        public static string CouldNotParseArticle => GetTranslation("CouldNotParseArticle");

        public static string CouldNotCreateSearchtable => GetTranslation("CouldNotCreateSearchtable");

        public static string PdfIsAlreadyOpen => GetTranslation("PdfIsAlreadyOpen");

        public static string PartnershipExpiredTitle => GetTranslation("PartnershipExpiredTitle");

        /// <summary>
        /// Looks up "PartnershipExpiredError", not the property name.
        /// </summary>
        public static string PartnershipExpired => GetTranslation("PartnershipExpiredError");
    

        /// <summary>
        /// Returns the live shared instance, not a copy: changes to its Texts affect every later
        /// lookup, and a reference taken before a LoadTranslations call keeps pointing at the
        /// replaced table.
        /// </summary>
        public static Models.Translations GetTranslations()
        {
            return _translatedTexts;
        }

        /// <summary>
        /// May be called at any time; passing null turns miss logging off again.
        /// </summary>
        public static void SetLogger(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// A miss is detected by comparing the result with the formatted error message for the same
        /// key, so a real translation whose text equals that message would also be logged. The text
        /// is returned in both cases, so the UI shows the not-found message rather than failing.
        /// </summary>
        private static string GetTranslation(string key)
        {
            var text = _translatedTexts.GetTranslation(key);
            
            if (text == string.Format(_translatedTexts.ErrorMessage, key))
            {
                _logger?.Debug(text);
            }
            return text;
        }

        public static void LoadTranslations(int uiLcid)
        {
            // Stored before loading, so if resource loading throws below, _lcid already holds the
            // new value while _translatedTexts keeps the previous table.
            _lcid = uiLcid;
            var resourceManagerGlobal = new ResourceManager(typeof(StandardOfflinePlugin.Translations.Resources.Translations.Global.Translations));
            // With createIfNotExists and tryParents both true, resources are loaded on demand and
            // a missing specific culture falls back along the culture's parent chain to the
            // neutral resources. Constructing the CultureInfo throws for an LCID the platform does
            // not recognize.
            var resourceSetGlobal = resourceManagerGlobal.GetResourceSet(new CultureInfo(uiLcid), true, true);

            var globalTranslations = new Models.Translations();
            foreach (DictionaryEntry item in resourceSetGlobal)
            {
                // Keys are lowercased to match the case-insensitive lookup in Models.Translations;
                // two resource names differing only in case would make Add throw.
                globalTranslations.Texts.Add(item.Key.ToString().ToLower(), item.Value.ToString());
            }
            
            var resourceManagerCustom = new ResourceManager(typeof(StandardOfflinePlugin.Translations.Resources.Translations.Custom.customTranslations));
            // Same lookup as for the global set, against the custom resources.
            var resourceSetCustom = resourceManagerCustom.GetResourceSet(new CultureInfo(uiLcid), true, true);

            var customTranslations = new Models.Translations();
            foreach (DictionaryEntry item in resourceSetCustom)
            {
                customTranslations.Texts.Add(item.Key.ToString().ToLower(), item.Value.ToString());
            }            

            // The shared table is replaced only after both resource sets were read without an
            // exception.
            _translatedTexts = MergeTranslations(globalTranslations, customTranslations);
        }

        /// <summary>
        /// Builds a new table holding exactly the global keys; a custom value replaces the global
        /// one for the same key, and custom keys absent from global are dropped. Example: global
        /// {a:"A", b:"B"} and custom {b:"X", c:"Y"} give {a:"A", b:"X"}. Neither input is modified.
        /// </summary>
        internal static Models.Translations MergeTranslations(Models.Translations global, Models.Translations custom)
        {
            // A null argument throws NullReferenceException here, before any iteration starts.
            if (global == null || custom == null) throw new NullReferenceException();
            var mergedTranslations = new Models.Translations();
            foreach (var translation in global.Texts)
            {
                // ContainsKey uses the dictionary's default case-sensitive comparer, so this
                // relies on both tables already holding lowercase keys, as LoadTranslations
                // produces them.
                if (custom.Texts.ContainsKey(translation.Key))
                {
                    mergedTranslations.Texts.Add(translation.Key.ToLower(), custom.GetTranslation(translation.Key));
                }
                else
                {
                    mergedTranslations.Texts.Add(translation.Key.ToLower(), translation.Value);
                }
            }

            return mergedTranslations;
        }

        /// <summary>
        /// Picks the font for the current LCID from the caller's map, e.g. {1041: "X"} with _lcid
        /// 1041 gives "X" and any other LCID gives defaultFont. A null fonts map throws.
        /// </summary>
        public static string GetLanguageDependendFontName(Dictionary<int,string> fonts, string defaultFont)
        {
            var fontName = string.Empty;
            // TryGetValue sets fontName to null on a miss, so the assignment below is what
            // supplies a value then; the result is null only if defaultFont is null.
            if(!fonts.TryGetValue(_lcid, out fontName))
            {
                fontName = defaultFont;
            }

            return fontName;
        }
    }
}
