namespace Landeno.Catalogues.Updater.Xml
{
    /// <summary>
    /// One database to update: where its update index is published, the database file, its label
    /// and the folder the update is downloaded to.
    /// </summary>
    public class DatabaseUpdateInformation
    {
        public string CatalogueDatabaseUpdateIndexUrl { get; set; }

        public string DatabasePath { get; set; }

        public string UpdateLabel { get; set; }

        public string UpdateFolderPath { get; set; }
    }
}
