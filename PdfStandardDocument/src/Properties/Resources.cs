/*
 * Loads the data sheet stylesheets as text from assembly manifest resources on every access, and
 * no result is cached.
 */
using System.IO;

namespace PdfStandardDocument.Properties
{
    /// <summary>
    /// The data sheet stylesheets, embedded in the assembly from src/Resources.
    /// </summary>
    internal static class Resources
    {
        internal static string StandardDatasheetStyle => Read(nameof(StandardDatasheetStyle));

        internal static string StandardLampDatasheetStyle => Read(nameof(StandardLampDatasheetStyle));

        private static string Read(string name)
        {
            // The resource name is the fixed prefix plus the property name. A missing resource
            // makes GetManifestResourceStream return null and the StreamReader constructor throw
            // ArgumentNullException.
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("PdfStandardDocument.Properties.Resources." + name))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
