/*
 * Holds the data sheet's fixed texts as settable strings with English defaults. A caller replaces
 * the ones it needs on an instance, and no culture lookup takes place.
 */
namespace PdfStandardDocument
{
    /// <summary>
    /// The fixed texts of the data sheets; a caller sets them in its language (English by default).
    /// </summary>
    public class Translation
    {
        /// <summary>
        /// Instances are independent: changing a text on one leaves other instances and the
        /// defaults of new ones unchanged.
        /// </summary>
        public string Dimension { get; set; } = "Dimensions";

        public string ErrorPdfIsOpen { get; set; } = "The PDF file is open in another program.";

        /// <summary>
        /// Ends with a space so that a version text can be appended directly.
        /// </summary>
        public string NoticeCreatedByDial { get; set; } = "Created with catalogue version ";

        public string NoticeDescription { get; set; } = "Please refer to the catalogue for further information.";

        public string NoticeDesignSpecification { get; set; } = "Technical and design specifications subject to change.";

        public string NoticeEquipment { get; set; } = "Further equipment available.";

        public string NoticeLdcPart { get; set; } = "The light distribution shows a part of the luminaire.";

        public string PdfEquipmentSingleHeadline { get; set; } = "Equipment";

        public string PdfEquipmentMultiHeadline { get; set; } = "Equipment options";

        /// <summary>
        /// Two dimension captions exist, one with three measures and one with two, and the caller
        /// picks the one that fits the product.
        /// </summary>
        public string PdfTextDimensionsLWH { get; set; } = "Dimensions (L x W x H)";

        public string PdfTextDimensionsDH { get; set; } = "Dimensions (D x H)";

        public string PdfTextColorRenderingIndex { get; set; } = "Colour rendering index";

        public string PdfTextColorTemperature { get; set; } = "Colour temperature";

        public string PdfTextEfficacy { get; set; } = "Efficacy";

        public string PdfTextFlux { get; set; } = "Luminous flux";

        public string PdfTextIntegratedBallast { get; set; } = "Integrated ballast";

        public string PdfTextLampColor { get; set; } = "Lamp colour";

        public string PdfTextLampType { get; set; } = "Lamp type";

        public string PdfTextPower { get; set; } = "Power";

        public string PdfTextSocket { get; set; } = "Socket";

        public string PdfTextVoltage { get; set; } = "Voltage";

        public string PdfTextRequiredBallast { get; set; } = "Required ballast";

        public string PdfTextHalfSpreadDivergence { get; set; } = "Half spread divergence";

        /// <summary>
        /// The four ballast texts are separate values, including the combined one, so a caller
        /// picks exactly one per case.
        /// </summary>
        public string BallastNone { get; set; } = "None";

        public string BallastElectronic { get; set; } = "Electronic";

        public string BallastMagnetic { get; set; } = "Magnetic";

        public string BallastElectronicOrMagnetic { get; set; } = "Electronic or magnetic";
    }
}
