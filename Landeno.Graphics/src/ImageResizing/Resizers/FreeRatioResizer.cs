/*
 * Scales the original straight into TargetSize minus BorderWidth on each side, passing
 * BackgroundColor to Imaging.ScaleImage rather than drawing its own canvas.
 */
using System.Drawing;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    public class FreeRatioResizer : ImageResizer
    {
        public override Image GetScaledImage(Image originalImage)
        {
            Size sz = GetCleanTargetSize();
            return Downscale(originalImage, sz);
        }

        private Image Downscale(Image originalImage, Size targetSize)
        {
            return Imaging.ScaleImage(originalImage, targetSize.Width, targetSize.Height, true, true, BackgroundColor);
        }

        private Size GetCleanTargetSize()
        {
            // With TargetSize 200x100 and BorderWidth 10 this gives 180x80.
            return new Size((TargetSize.Width - BorderWidth * 2), (TargetSize.Height - BorderWidth * 2));
        }
    }
}
