/*
 * Cutter that returns the given image unchanged, with no cropping.
 */
using System.Drawing;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    internal class VoidCutter : ICutter
    {
        public Image GetCutOut(Image image, Size passepartoutSize)
        {
            return image;
        }
    }
}
