namespace PdfDocument.Model
{
    /// <summary>
    /// One equipment line of the data sheet; an entry without name stands for "more equipment".
    /// </summary>
    public class PdfEquipment
    {
        public string Name { get; set; }
        public string TechnicalInfo { get; set; }
    }
}
