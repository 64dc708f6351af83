using System.Drawing;

namespace PhotometryExport
{
    /// <summary>
    /// Provides the image sizes of all image types that are generated and transfered by PhotometryImporter
    /// </summary>
    public static class ImageSettings
    {
        /// <summary>
        /// Image size of accessory images
        /// </summary>
        public static readonly Size AccessoryImageSize = new Size(115, 155);

        /// <summary>
        /// Image size of article images for accordion window
        /// </summary>
        public static readonly Size AccordionSkuImage = new Size(900, 0);

        /// <summary>
        /// Image size of LumAppLib large ex images for accordion window
        /// </summary>
        public static readonly Size LumAppExLarge = new Size(203, 319);

        /// <summary>
        /// Image size of LumAppLib small ex images for accordion window
        /// </summary>
        public static readonly Size LumAppExSmall = new Size(47, 74);

        /// <summary>
        /// Image size of the optical diagram
        /// </summary>
        public static readonly Size OptDrawImage = new Size(160, 108);
        
        /// <summary>
        /// Image size of the polar photometry
        /// </summary>
        public static readonly Size PolarPhot = new Size(520, 520);

        /// <summary>
        /// Image size of the polar LDC diagram saved beside a photometry
        /// </summary>
        public static readonly Size PolarLdcSettings = PolarPhot;

        /// <summary>
        /// Image size of the regular image of an article
        /// </summary>
        public static readonly Size RegularImage = new Size(220, 220);

        /// <summary>
        /// Image size of the image that is used for the catalog search
        /// </summary>
        public static readonly Size SearchImage = new Size(145, 145);
        
        /// <summary>
        /// Image size of the technical rawing image size
        /// </summary>
        public static readonly Size TechnDrawImage = new Size(243, 189);
    }
}
