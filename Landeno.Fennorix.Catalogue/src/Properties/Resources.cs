using System.IO;

namespace Landeno.Fennorix.Catalogue.Properties
{
    /// <summary>
    /// The program's embedded resources.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The search table profile (SearchTableWorks SearchTableProfile, binary) that builds the catalogue's
        /// search table when the database has none: languages English and Swedish, luminaire name,
        /// picture and mounting type.
        /// </summary>
        internal static byte[] SearchTableProfile
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Landeno.Fennorix.Catalogue.Properties.SearchTableProfile.stp"))
                using (var bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }
    }
}
