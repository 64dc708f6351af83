namespace Landeno.PlugInComponents.RegistryManager
{
    /// <summary>
    /// One installed catalogue database as its setup registered it.
    /// </summary>
    public class RegistryDatabaseInfo
    {
        public string Label { get; set; }

        /// <summary>
        /// The folder that holds Catalogue.dxb and its SearchTable(lcid).zip.
        /// </summary>
        public string DatabasePath { get; set; }

        /// <summary>
        /// The address of the database's update index (CatalogueDatabaseUpdateIndex.bin).
        /// </summary>
        public string DatabaseUpdateIndex { get; set; }
    }
}
