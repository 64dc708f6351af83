using System;

namespace Landeno.Catalogues.Update
{
    /// <summary>
    /// The catalogue program's latest release, as published in CatalogueUpdateInformation.bin.
    /// </summary>
    [Serializable]
    public class CatalogueUpdateReleaseInformation
    {
        public string Version { get; set; }
    }
}
