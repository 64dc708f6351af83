using System.Collections.Generic;

namespace PdfDocument.Model
{
    /// <summary>
    /// The texts and pictures of one article's data sheet, as PdfCreator fills them: pictures are
    /// base64 text (the article picture as stored, the polar LDC as PNG).
    /// </summary>
    public class PdfArticle
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public string Description { get; set; }
        public string MountigType { get; set; }
        public string IP { get; set; }
        public string IK { get; set; }
        public string Dimensions { get; set; }
        public string ArticlePicture { get; set; }
        public string Ldc { get; set; }
        public string Group1 { get; set; }
        public string Group2 { get; set; }
        public List<PdfEquipment> Equipment { get; set; } = new List<PdfEquipment>();
    }
}
