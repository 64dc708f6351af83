namespace Structure
{
    /// <summary>
    /// The manufacturer values a caller knows, used where the catalogue has none. In the namespace of
    /// the catalogue model, where its callers (PdfStandardDocument, StandardOfflinePlugin.Export) look for it.
    /// </summary>
    public class ManuInfoFallback
    {
        public string Name { get; set; }

        public string Mail { get; set; }

        public string Url { get; set; }

        public string Adress { get; set; }

        public string Description { get; set; }

        public string DbVersion { get; set; }

        public byte[] Logo { get; set; }
    }
}
