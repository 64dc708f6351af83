/*
 * Scales an image down so its width matches the widest span of whole grid columns, with spacing
 * between them, that fits the image, less a border on each side; it never enlarges. GetScaledImage
 * checks the settings, CalculateFittingGridWidth picks the span, and Downscale turns it into one
 * factor for Imaging.ScaleImage.
 */
using System;
using System.Drawing;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    public class ColumnGridResizer : ImageResizer
    {
        public int ColumnContentWidth { get; set; }
        public int ColumnSpacing { get; set; }
        public int MaxColumnCount { get; set; }

        public override Image GetScaledImage(Image originalImage)
        {
            ValidateSettings();

            var fittingGridWidth = CalculateFittingGridWidth(originalImage);
            return Downscale(originalImage, fittingGridWidth);
        }

        private void ValidateSettings()
        {
            // A count below 1 would skip the loop in CalculateFittingGridWidth and yield a width
            // of 0.
            if (MaxColumnCount < 1)
            {
                
                throw new ArgumentOutOfRangeException(nameof(MaxColumnCount), MaxColumnCount, "Must be greater than 0.");
            }

            if (ColumnContentWidth < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(ColumnContentWidth), ColumnContentWidth, "Must be greater than 0.");
            }
        }

        private int CalculateFittingGridWidth(Image originalImage)
        {
            var fittingGridWidth = 0;

            // Width 100, spacing 20, an image 350 wide and five columns allowed: spans 100, 220
            // and 340 are kept and 460 stops the loop, giving 340; the first column is kept even
            // if it is wider than the image.
            for (var col = 1; col <= MaxColumnCount; col++)
            {
                fittingGridWidth = GetWidthOfColumnSpan(col);
                if (GetWidthOfColumnSpan(col + 1) > originalImage.Width)
                {
                    break;
                }
            }
            return fittingGridWidth;
        }

        private int GetWidthOfColumnSpan(int columnSpanCount)
        {
            return ColumnContentWidth * columnSpanCount + ColumnSpacing * (columnSpanCount - 1);
        }

        protected Image Downscale(Image originalImage, int fittingGridWidth)
        {
            var scaleFactor = GetScaleFactor(originalImage.Width, fittingGridWidth - BorderWidth * 2);
            return Imaging.ScaleImage(originalImage, scaleFactor);
        }

        private double GetScaleFactor(int originalWidth, int newWidth)
        {
            if (newWidth <= originalWidth)
            {
                return newWidth / (double)originalWidth;
            }
            return 1;
        }
    }
}
