/*
 * Fits an image into a fixed frame: it shrinks the image so it covers the frame's inner size,
 * crops the excess from the chosen corner, then centers the crop on a background-filled canvas of
 * that size. ResultingSize, the target size less the border on each side, drives all three steps,
 * and TargetSize, BorderWidth and BackgroundColor come from the base resizer.
 */
using System;
using System.Drawing;

namespace Landeno.Graphics.ImageResizing.Resizers
{
    public class CutOutResizer : ImageResizer
    {
        public enum Corner
        {
            UpperLeft,
        }

        public CutOutResizer.Corner StartCorner { get; set; }

        public Size ResultingSize => new Size(TargetSize.Width - BorderWidth * 2, TargetSize.Height - BorderWidth * 2);
        
        public CutOutResizer()
        {
            StartCorner = CutOutResizer.Corner.UpperLeft;
        }

        public override Image GetScaledImage(Image originalImage)
        {
            var shrinkedImage = ScaleImage(originalImage);
            var cutout = EgalizeRatios(shrinkedImage);
            return FitInPassepartout(cutout);
        }
        
        private Image FitInPassepartout(Image scaledCutimage)
        {
            var bitmap = new Bitmap(scaledCutimage, ResultingSize.Width, ResultingSize.Height);
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.Clear(BackgroundColor);
            }
            var initialHeight = 0;
            var initialWidth = 0;

            // Offsets are half the leftover space, or 0 when the crop fills that axis: a 100x300
            // source in a 200x200 frame is not scaled, is cropped to 100x200, and lands at x 50, y
            // 0.
            initialHeight = ResultingSize.Height > scaledCutimage.Height
                ? (ResultingSize.Height - scaledCutimage.Height) / 2
                : 0;

            initialWidth = ResultingSize.Width > scaledCutimage.Width
                ? (ResultingSize.Width - scaledCutimage.Width) / 2
                : 0;

            return Imaging.CombineImages(bitmap, scaledCutimage, initialWidth, initialHeight);
        }

        private Image ScaleImage(Image image)
        {
            var scaleFactor = GetShrinkFactor(image, ResultingSize);
            return Imaging.ScaleImage(image, scaleFactor);
        }

        private Image EgalizeRatios(Image bitmap)
        {
            var cutterFactory = new CutterFactory();
            return cutterFactory.GetCutter(StartCorner).GetCutOut(bitmap, ResultingSize); ;
        }

        private double GetShrinkFactor(Image originalImage, Size targetSize)
        {
            var shrinkFactorWidth = GetShrinkFactor(originalImage.Width, targetSize.Width);
            var shrinkFactorHeight = GetShrinkFactor(originalImage.Height, targetSize.Height);
            // The larger factor makes the image cover the frame and leaves overflow for the
            // cutter: 800x400 into 200x200 gives 0.25 and 0.5, so 0.5 scales it to 400x200, which
            // is then cropped to 200x200.
            return Math.Max(shrinkFactorWidth, shrinkFactorHeight);
        }

        private double GetShrinkFactor(int currentLength, int targetLength)
        {
            // A target longer than the image yields 1, so no axis is ever enlarged.
            if (targetLength <= currentLength)
            {
                return targetLength / (double)currentLength;
            }
            return 1f;
        }
    }
}
