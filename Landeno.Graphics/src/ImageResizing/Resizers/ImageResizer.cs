/*
 * Abstract base for resizers: it holds the target size, border width and background colour
 * (transparent by default), which subclasses read when GetScaledImage runs.
 */
using System.Drawing;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    public abstract class ImageResizer
    {
        private Color _backgroundColor = Color.Transparent;

        public int BorderWidth { get; set; }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public Size TargetSize { get; set; }

        public abstract Image GetScaledImage(Image originalImage);
    }
}
