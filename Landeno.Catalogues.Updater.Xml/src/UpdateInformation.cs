using System.Collections.Generic;

namespace Landeno.Catalogues.Updater.Xml
{
    /// <summary>
    /// What the external updater needs to update a catalogue and its databases and to start the
    /// catalogue again afterwards.
    /// </summary>
    public class UpdateInformation
    {
        public string CatalogueExecutablePath { get; set; }

        /// <summary>
        /// The catalogue's command line, each argument after the first in quotes.
        /// </summary>
        public string CatalogueStartupArguments { get; set; }

        public string CatalogueUpdateInformationUrl { get; set; }

        public IEnumerable<DatabaseUpdateInformation> DatabaseUpdateInformation { get; set; }

        public string ErrorLogPath { get; set; }
    }
}
