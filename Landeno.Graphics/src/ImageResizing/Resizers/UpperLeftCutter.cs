/*
 * Crops an image to at most the frame size, keeping its upper-left region at the original pixel
 * scale.
 */
using System.Drawing;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    internal class UpperLeftCutter : ICutter
    {
        public Image GetCutOut(Image image, Size passepartoutSize)
        {
            var cutWidth = System.Math.Min(image.Width, passepartoutSize.Width);
            var cutHeight = System.Math.Min(image.Height, passepartoutSize.Height);

            return CutImage(image, new Size(cutWidth, cutHeight));
        }

        private Image CutWidth(Image image, int newWidth)
        {
            return CutImage(image, new Size(newWidth, image.Height));
        }

        private Image CutHeight(Image image, int newHeight)
        {
            return CutImage(image, new Size(image.Width, newHeight));
        }

        private Image CutImage(Image image, Size newSize)
        {
            // The Bitmap(image, w, h) constructor draws a scaled copy, so the canvas is cleared to
            // transparent and the source is redrawn unscaled at the origin; whatever lies right of
            // or below the new size is clipped.
            var cutout = new Bitmap(image, newSize.Width, newSize.Height);
            using (var g = System.Drawing.Graphics.FromImage(cutout))
            {
                g.Clear(Color.Transparent);
                g.DrawImageUnscaled(image, 0, 0);
            }
            return cutout;
        }
    }
}
