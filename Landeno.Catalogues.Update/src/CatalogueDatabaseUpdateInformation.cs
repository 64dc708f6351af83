using System;
using System.Collections.Generic;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// One database update: the database timestamp it brings (DateTime ticks, as in _DatabaseStatus),
    /// the oldest catalogue version that can apply it and its files.
    /// </summary>
    [Serializable]
    public class CatalogueDatabaseUpdateInformation
    {
        public long Timestamp { get; set; }

        public string MinimumCatalogueVersion { get; set; }

        public List<CatalogueDatabaseUpdateFile> UpdateFiles { get; set; } = new List<CatalogueDatabaseUpdateFile>();
    }
}
