/*
 * Fits a product image into a square canvas whose side is the requested long side, scaling it by
 * its aspect ratio and centring it between white bands. The byte overload decodes the input and
 * passes it to AdjustImage, which picks the landscape or portrait path, then re-encodes the result
 * as JPEG. A square source is returned as given and is not resized. Both paths set the same
 * high-quality graphics settings before drawing.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Landeno.EecLabelGenerator.Impl
{
    public static class GfxConverter
    {
        public static Image AdjustImage(Image source, int longSide)
        {
            if (source.Width > source.Height)
                return AdjustLandscapeImage(source, longSide);
            if (source.Width < source.Height)
                return AdjustPortraitImage(source, longSide);

            return source;
        }


        public static Image AdjustLandscapeImage(Image source, int width)
        {
            // Example: a 1000x500 source with width 500 gives ratio 0.5, height 250 and padding
            // 125, so the image spans rows 125 to 375 of the 500x500 canvas.
            double ratio = (float)source.Height / (float)source.Width;
            var height = (int)(width * ratio);
            var padding = (int)System.Math.Round((width - height) / 2d);

            var image = new Bitmap(width, width);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                graphics.DrawImage(source, 0, padding, width, height);
                // Each pen is 2*padding wide and centred on a canvas edge, so the half inside the
                // canvas paints exactly the padding band white: rows 0 to 125 and 375 to 500 in
                // the example above.
                graphics.DrawLine(new Pen(Color.White, padding * 2), 0, 0, width, 0);
                graphics.DrawLine(new Pen(Color.White, padding * 2), 0, width, width, width);
                return image;
            }
        }

        public static Image AdjustPortraitImage(Image source, int height)
        {
            double ratio = (float)source.Width / (float)source.Height;
            var width = (int)(height * ratio);
            // Mirrors the landscape case along the x axis: a 500x1000 source at height 500 gives
            // width 250, padding 125 and white bands down the left and right edges.
            var padding = (int)System.Math.Round((height - width) / 2d);

            var image = new Bitmap(height, height);
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                graphics.DrawImage(source, padding, 0, width, height);
                graphics.DrawLine(new Pen(Color.White, padding * 2), 0, 0, 0, height);
                graphics.DrawLine(new Pen(Color.White, padding * 2), height, 0, height, height);
                return image;
            }
        }


        public static byte[] AdjustImage(byte[] source, int longSide)
        {
            using (var memoryStream = new MemoryStream(source, 0, source.Length))
            {
                memoryStream.Write(source, 0, source.Length);
                memoryStream.Position = 0;
                // The decoded image goes through the dispatching overload, so a square input keeps
                // its original size before it is saved as JPEG.
                var adjustedImage = AdjustImage(Image.FromStream(memoryStream, true), longSide);
                using (var ms = new MemoryStream())
                {
                    adjustedImage.Save(ms, ImageFormat.Jpeg);
                    return ms.ToArray();
                }

            }
        }


    }
}
