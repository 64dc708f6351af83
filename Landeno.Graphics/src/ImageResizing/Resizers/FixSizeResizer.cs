/*
 * Builds an image of the target size minus borders: a canvas cleared to the background colour,
 * with a scaled copy of the original centred on it and merged through Imaging.CombineImages.
 */
using System.Drawing;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    public class FixSizeResizer : ImageResizer
    {
        public override Image GetScaledImage(Image originalImage)
        {
            Size sz = GetCleanTargetSize();
            var targetImg = new Bitmap(originalImage, sz.Width, sz.Height);

            using (var graphics = global::System.Drawing.Graphics.FromImage(targetImg))
            {
                // Clear paints over the stretched original drawn by the Bitmap constructor,
                // leaving a plain background canvas.
                graphics.Clear(BackgroundColor);
            }
            var rescaledTextArea = Downscale(originalImage);
            // Centres the content; a 180x80 canvas with 180x60 content gives offset (0, 10).
            int leftCornerX = (targetImg.Width - rescaledTextArea.Width) / 2;
            int leftCornerY = (targetImg.Height - rescaledTextArea.Height) / 2;
            return Imaging.CombineImages(targetImg, rescaledTextArea, leftCornerX, leftCornerY);
        }

        private Image Downscale(Image originalImage)
        {
            Size sz = GetCleanTargetSize();
            return Imaging.ScaleImage(originalImage, sz.Width, sz.Height, true, true);
        }

        private Size GetCleanTargetSize()
        {
            return new Size((TargetSize.Width - BorderWidth * 2), (TargetSize.Height - BorderWidth * 2));
        }
    }
}
