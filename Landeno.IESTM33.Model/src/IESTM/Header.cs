using System;

namespace Landeno.IESTM33.Model.IESTM
{
    /// <summary>
    /// Who made the luminaire and the measurement, and who wrote the document when.
    /// </summary>
    public class Header
    {
        public string Manufacturer { get; set; }

        public string CatalogNumber { get; set; }

        public string Description { get; set; }

        public string GTIN { get; set; }

        public string Laboratory { get; set; }

        public string ReportNumber { get; set; }

        public DateTime ReportDate { get; set; }

        public string DocumentCreator { get; set; }

        public DateTime DocumentCreationDate { get; set; }

        public string UniqueIdentifier { get; set; }
    }
}
