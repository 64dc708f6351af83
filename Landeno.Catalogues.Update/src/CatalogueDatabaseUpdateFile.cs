using System;

namespace Landeno.Catalogues.Update
{
    [Serializable]
    public class CatalogueDatabaseUpdateFile
    {
        /// <summary>
        /// The size of the file in bytes.
        /// </summary>
        public long OriginFileSize { get; set; }
    }
}
