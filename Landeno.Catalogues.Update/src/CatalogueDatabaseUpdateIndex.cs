using System;
using System.Collections.Generic;
using System.Linq;
using Dial.IO;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// The database updates published for a catalogue (CatalogueDatabaseUpdateIndex.bin).
    /// </summary>
    [Serializable]
    public class CatalogueDatabaseUpdateIndex
    {
        public List<CatalogueDatabaseUpdateInformation> Updates { get; set; } = new List<CatalogueDatabaseUpdateInformation>();

        /// <summary>
        /// The updates that a database with the given timestamp lacks and that the given catalogue version
        /// can apply, oldest first, as one update; null if there are none.
        /// </summary>
        public CatalogueDatabaseUpdateInformation RelevantUpdates(string catalogueVersion, long databaseTimestamp)
        {
            var relevant = Updates
                .Where(x => x.Timestamp > databaseTimestamp)
                .Where(x => string.IsNullOrEmpty(x.MinimumCatalogueVersion) || FileUtilities.CompareVersion(x.MinimumCatalogueVersion, catalogueVersion) <= 0)
                .OrderBy(x => x.Timestamp)
                .ToList();

            if (relevant.Count == 0)
            {
                return null;
            }

            return new CatalogueDatabaseUpdateInformation
            {
                Timestamp = relevant.Last().Timestamp,
                MinimumCatalogueVersion = relevant.Last().MinimumCatalogueVersion,
                UpdateFiles = relevant.SelectMany(x => x.UpdateFiles).ToList()
            };
        }
    }
}
