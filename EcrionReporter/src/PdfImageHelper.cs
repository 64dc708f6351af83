using System.Drawing;
using System.Drawing.Imaging;
using Landeno.Graphics;

namespace EcrionReporter
{
    public static class PdfImageHelper
    {
        /// <summary>
        /// The image fitted into the box (aspect ratio kept, never enlarged) as PNG bytes.
        /// </summary>
        public static byte[] GetResizedImageByteArray(Image image, int sizeX, int sizeY)
        {
            using (var resized = Imaging.ScaleImage(image, sizeX, sizeY, true, true))
            {
                return Imaging.ImageToByte(resized, ImageFormat.Png);
            }
        }
    }
}
