/*
 * Serves localized UI texts from an embedded resource table. Each static property asks one lazily
 * created ResourceManager for the entry named like the property, in the culture held by Culture.
 */
using System.Globalization;
using System.Resources;

namespace Landeno.PlugInComponents.Translations
{
    /// <summary>
    /// Texts shared by the plug-in components, looked up in the current UI culture.
    /// </summary>
    public class Translations
    {
        private static ResourceManager _resourceManager;

        /// <summary>
        /// Created on first access and reused afterwards. The base name must match the embedded
        /// resource name, or lookups throw MissingManifestResourceException.
        /// </summary>
        public static ResourceManager ResourceManager =>
            _resourceManager ?? (_resourceManager = new ResourceManager("Landeno.PlugInComponents.Translations.Translations", typeof(Translations).Assembly));

        /// <summary>
        /// When null, ResourceManager.GetString uses the current UI culture. Nothing is cached, so
        /// a new value takes effect on the next property read.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// nameof ties the resource key to the property name, so renaming a property also renames
        /// the key it looks up. A missing key yields null.
        /// </summary>
        public static string PhotometryExport => ResourceManager.GetString(nameof(PhotometryExport), Culture);
        public static string ExportFormat => ResourceManager.GetString(nameof(ExportFormat), Culture);
        public static string OK => ResourceManager.GetString(nameof(OK), Culture);
        public static string Cancel => ResourceManager.GetString(nameof(Cancel), Culture);
        public static string Ies => ResourceManager.GetString(nameof(Ies), Culture);
        public static string Ldt => ResourceManager.GetString(nameof(Ldt), Culture);
        public static string RotationG0 => ResourceManager.GetString(nameof(RotationG0), Culture);
        public static string DegreesUnit => ResourceManager.GetString(nameof(DegreesUnit), Culture);
        public static string UnexpectedErrorOccured => ResourceManager.GetString(nameof(UnexpectedErrorOccured), Culture);
        public static string MillimeterUnit => ResourceManager.GetString(nameof(MillimeterUnit), Culture);
        public static string EmergencyLightingOnly => ResourceManager.GetString(nameof(EmergencyLightingOnly), Culture);
    }
}
