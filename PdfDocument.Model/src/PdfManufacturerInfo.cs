namespace PdfDocument.Model
{
    /// <summary>
    /// The manufacturer shown in the data sheet's footer; the logo is base64 text like the article picture.
    /// </summary>
    public class PdfManufacturerInfo
    {
        public string Name { get; set; }
        public string Adress { get; set; }
        public string Mail { get; set; }
        public string Url { get; set; }
        public string Logo { get; set; }
    }
}
