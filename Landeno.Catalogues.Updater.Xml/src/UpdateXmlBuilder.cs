/*
 * Serializes an UpdateInformation into an XML file for the external updater. Element names come
 * from nameof of the properties, so renaming a property also renames the element the updater has
 * to find.
 */
using System.Linq;
using System.Xml.Linq;

namespace Landeno.Catalogues.Updater.Xml
{
    /// <summary>
    /// Writes the file the external updater reads when it is started with "-xml &lt;file&gt;": an
    /// UpdateInformation element with one child per property and a Database element per database.
    /// </summary>
    public class UpdateXmlBuilder
    {
        private readonly UpdateInformation _information;

        public UpdateXmlBuilder(UpdateInformation information)
        {
            _information = information;
        }

        /// <summary>
        /// Save overwrites any existing file at path. A null string property gives an empty
        /// element, and a null database list gives an empty DatabaseUpdateInformation element with
        /// no Database children.
        /// </summary>
        public void Create(string path)
        {
            new XDocument(
                new XElement(nameof(UpdateInformation),
                    new XElement(nameof(UpdateInformation.CatalogueExecutablePath), _information.CatalogueExecutablePath),
                    new XElement(nameof(UpdateInformation.CatalogueStartupArguments), _information.CatalogueStartupArguments),
                    new XElement(nameof(UpdateInformation.CatalogueUpdateInformationUrl), _information.CatalogueUpdateInformationUrl),
                    new XElement(nameof(UpdateInformation.ErrorLogPath), _information.ErrorLogPath),
                    new XElement(nameof(UpdateInformation.DatabaseUpdateInformation),
                        (_information.DatabaseUpdateInformation ?? Enumerable.Empty<DatabaseUpdateInformation>()).Select(database =>
                            new XElement("Database",
                                new XElement(nameof(DatabaseUpdateInformation.CatalogueDatabaseUpdateIndexUrl), database.CatalogueDatabaseUpdateIndexUrl),
                                new XElement(nameof(DatabaseUpdateInformation.DatabasePath), database.DatabasePath),
                                new XElement(nameof(DatabaseUpdateInformation.UpdateLabel), database.UpdateLabel),
                                new XElement(nameof(DatabaseUpdateInformation.UpdateFolderPath), database.UpdateFolderPath))))))
                .Save(path);
        }
    }
}
