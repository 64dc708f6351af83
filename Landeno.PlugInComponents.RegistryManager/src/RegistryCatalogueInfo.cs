using System.Collections.Generic;

namespace Landeno.PlugInComponents.RegistryManager
{
    /// <summary>
    /// What the setup of an offline catalogue registered: its installed databases and where the
    /// catalogue looks for its own updates.
    /// </summary>
    public class RegistryCatalogueInfo
    {
        public List<RegistryDatabaseInfo> Databases { get; set; } = new List<RegistryDatabaseInfo>();

        /// <summary>
        /// The address of the catalogue's release information (CatalogueUpdateInformation.bin).
        /// </summary>
        public string CatalogueUpdateInfo { get; set; }
    }
}
