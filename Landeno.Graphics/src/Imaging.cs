/*
 * Static helpers for System.Drawing images: loading from files or bytes, encoding to bytes,
 * scaling, brightness changes, drawing plain or rotated text, overlaying images, reading
 * color-space flags, producing a downscaled BMP, and detecting a format from leading bytes. Every
 * ScaleImage overload funnels into CreateNewResizedImage with default quality settings filled in,
 * and the text overloads funnel into two drawing methods. The text methods draw onto the image
 * passed in and return that same object, while scaling, brightness and combining create new
 * bitmaps. Format detection on an Image first re-encodes it through ImageToByte, so it reports the
 * encoded format.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Text;

namespace Landeno.Graphics
{
    public static class Imaging
    {
        /// <summary>
        /// Reads the whole file into an array sized from its length, closes the stream, and decodes
        /// the bytes through ByteToImage.
        /// </summary>
        public static Image FileToImage(string fileName)
        {
            var fInfo = new System.IO.FileInfo(fileName);

            var numBytes = fInfo.Length;
            var fStream = fInfo.OpenRead();
            var data = new byte[numBytes];
            fStream.Read(data, 0, data.Length);
            fStream.Close();
            fStream.Dispose();

            return ByteToImage(data);
        }

        /// <summary>
        /// The MemoryStream stays open because GDI+ needs the stream behind Image.FromStream for
        /// the image's whole lifetime; bytes that are not a valid image make FromStream throw
        /// ArgumentException.
        /// </summary>
        public static Image ByteToImage(byte[] bytes)
        {
            var ms = new System.IO.MemoryStream(bytes);
            var image = Image.FromStream(ms);

            return image;
        }

        /// <summary>
        /// Encodes through ImageToByte, so the file gets the image's RawFormat, or PNG when no
        /// encoder exists for it.
        /// </summary>
        [Obsolete("Can cause trouble with PNG or other formats.")]
        public static void ImageToFile(Image image, string fileName)
        {
            ImageToFile(ImageToByte(image), fileName);
        }

        /// <summary>
        /// File.Create makes or overwrites the file, and the bytes are written one at a time in
        /// order.
        /// </summary>
        [Obsolete("Can cause trouble with PNG or other formats.")]
        public static void ImageToFile(byte[] bytes, string fileName)
        {
            var fStream = System.IO.File.Create(fileName);
            for (int i = 0; i < bytes.Length; ++i)
            {
                fStream.WriteByte(bytes[i]);
            }

            fStream.Close();
            fStream.Dispose();
        }

        /// <summary>
        /// Re-encodes in the image's own RawFormat, or PNG when that format has no encoder, so
        /// GetImageFormat and GetImageFormatExtensionString report that format.
        /// </summary>
        public static byte[] ImageToByte(Image image)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                var format = image.RawFormat;
                // A bitmap built in memory reports MemoryBmp as its RawFormat, which has no
                // encoder, so it is saved as PNG; a decoded JPEG keeps JPEG.
                if (!System.Linq.Enumerable.Any(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == format.Guid))
                    format = ImageFormat.Png;
                image.Save(ms, format);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Encodes in the caller's format; CreateCompliantByteArray uses this with BMP.
        /// </summary>
        public static byte[] ImageToByte(Image image, ImageFormat imageFormat)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                image.Save(ms, imageFormat);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Float ratio of target to source length, e.g. 100 over 400 gives 0.25.
        /// </summary>
        private static float ScaleFactor(int destinationValue, int originValue)
        {
            return (float)destinationValue / (float)originValue;
        }

        /// <summary>
        /// Builds a new bitmap holding the source drawn into the computed size. Each axis gets its
        /// own factor; keepRatio then applies the smaller one to both so the result fits inside the
        /// requested box, and noEnlargement caps both at 1. Example: 400x200 into 100x100 gives
        /// 0.25 and 0.5, keepRatio makes both 0.25, and the result is 100x50.
        /// </summary>
        private static Bitmap CreateNewResizedImage(Image originImage, int destinationWidth, int destinationHeight, InterpolationMode interpolationMode, PixelOffsetMode pixelOffsetMode, SmoothingMode smoothingMode, bool keepRatio, bool noEnlargement, Color backgroundColor)
        {
            // Non-positive targets are rejected before any factor is computed.
            if (destinationHeight <= 0)
                throw new ArgumentException("Destination height must be greater than zero.");

            if (destinationWidth <= 0)
                throw new ArgumentException("Destination width must be greater than zero.");

            float destinationWidthFactor = ScaleFactor(destinationWidth, originImage.Width);
            float destinationHeightFactor = ScaleFactor(destinationHeight, originImage.Height);

            if (destinationWidthFactor == 0 || destinationHeightFactor == 0)
                throw new ArgumentException("At least one scaling factor is zero.");

            if (keepRatio)
            {
                if (destinationWidthFactor > destinationHeightFactor)
                    destinationWidthFactor = destinationHeightFactor;
                else
                    destinationHeightFactor = destinationWidthFactor;
            }

            if (noEnlargement)
            {
                destinationWidthFactor = Math.Min(destinationWidthFactor, 1f);
                destinationHeightFactor = Math.Min(destinationHeightFactor, 1f);
            }

            // Sizes are truncated, so a 1000x1 source scaled with keepRatio into 100x100 gets
            // height 0, which the Bitmap constructor rejects with ArgumentException.
            Size resizedSize = new(
                (int)(originImage.Width * destinationWidthFactor),
                (int)(originImage.Height * destinationHeightFactor)
            );

            // The new bitmap uses the default 32-bit ARGB format, so a transparent clear keeps
            // real alpha.
            var bitmap = new Bitmap(resizedSize.Width, resizedSize.Height);

            // Copies the source DPI so the result keeps the same resolution metadata. A bitmap made
            // in memory under Mono has none (0), which SetResolution rejects.
            if (originImage.HorizontalResolution > 0 && originImage.VerticalResolution > 0)
                bitmap.SetResolution(originImage.HorizontalResolution, originImage.VerticalResolution);

            // Color.Empty is replaced by Transparent before clearing; the cleared color shows
            // through transparent parts of the source.
            if (backgroundColor.IsEmpty)
                backgroundColor = Color.Transparent;

            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.Clear(backgroundColor);
                g.InterpolationMode = interpolationMode;
                g.PixelOffsetMode = pixelOffsetMode;
                g.SmoothingMode = smoothingMode;
                // Draws the full source rectangle into the full target rectangle in pixel units,
                // so the source DPI does not change the drawn size.
                g.DrawImage(originImage, new Rectangle(0, 0, resizedSize.Width, resizedSize.Height),
                    new Rectangle(0, 0, originImage.Width, originImage.Height), GraphicsUnit.Pixel);
            }

            return bitmap;
        }

        /// <summary>
        /// Stretches to exactly the given size with high-quality defaults: bicubic interpolation,
        /// high-quality pixel offset, antialiasing, no ratio keeping, enlargement allowed and a
        /// transparent background.
        /// </summary>
        public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight)
        {
            return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, InterpolationMode.HighQualityBicubic,
                PixelOffsetMode.HighQuality, SmoothingMode.AntiAlias, false, false, Color.Transparent);
        }

        public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight,
            InterpolationMode interpolationMode, SmoothingMode smoothingMode)
        {
            return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, interpolationMode,
                PixelOffsetMode.HighQuality, smoothingMode, false, false, Color.Transparent);
        }

        public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight,
            InterpolationMode interpolationMode, PixelOffsetMode pixelOffsetMode, SmoothingMode smoothingMode)
        {
            return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, interpolationMode,
                pixelOffsetMode, smoothingMode, false, false, Color.Transparent);
        }

        /// <summary>
        /// Same defaults, but keepRatio fits the image inside the box and noEnlargement stops
        /// upscaling.
        /// </summary>
        public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight,
            bool keepRatio, bool noEnlargement)
        {
            return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, InterpolationMode.HighQualityBicubic,
                PixelOffsetMode.HighQuality, SmoothingMode.AntiAlias, keepRatio, noEnlargement, Color.Transparent);
        }

        public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight,
            InterpolationMode interpolationMode, SmoothingMode smoothingMode, bool keepRatio, bool noEnlargement)
        {
            return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, interpolationMode,
                PixelOffsetMode.HighQuality, smoothingMode, keepRatio, noEnlargement, Color.Transparent);
        }

        public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight,
            InterpolationMode interpolationMode, PixelOffsetMode pixelOffsetMode, SmoothingMode smoothingMode, bool keepRatio, bool noEnlargement)
        {
            return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, interpolationMode,
                pixelOffsetMode, smoothingMode, keepRatio, noEnlargement, Color.Transparent);
        }

        /// <summary>
        /// Exposes the background color, which shows through transparent parts of the source.
        /// </summary>
        public static Bitmap ScaleImage(Image originImage, int destinationWidth, int destinationHeight,
            bool keepRatio, bool noEnlargement, Color backgroundColor)
        {
            return CreateNewResizedImage(originImage, destinationWidth, destinationHeight, InterpolationMode.HighQualityBicubic,
                PixelOffsetMode.HighQuality, SmoothingMode.AntiAlias, keepRatio, noEnlargement, backgroundColor);
        }

        /// <summary>
        /// Multiplies both sides by the factor and truncates, e.g. 0.5 on 333x201 gives 166x100; a
        /// factor small enough to give 0 on either side throws ArgumentException.
        /// </summary>
        public static Bitmap ScaleImage(Image originImage, double scaleFactor)
        {
            int newWidth = (int)(originImage.Width * scaleFactor);
            int newHeight = (int)(originImage.Height * scaleFactor);

            return CreateNewResizedImage(originImage, newWidth, newHeight, InterpolationMode.HighQualityBicubic,
                PixelOffsetMode.HighQuality, SmoothingMode.AntiAlias, false, false, Color.Transparent);
        }

        /// <summary>
        /// Adds brightnessLevel to the red, green and blue of each pixel through the translation
        /// row of a GDI+ color matrix, on the 0-to-1 channel scale; 0.2 adds about 51 of 255,
        /// negative values darken, and results clip to the valid range. Alpha is left as it is.
        /// </summary>
        public static Bitmap ChangeImageBrightness(Image originImage, float brightnessLevel)
        {
            var imgAttr = new ImageAttributes();

            float[][] matrixItems =
            [
                [1, 0, 0, 0, 0],
                [0, 1, 0, 0, 0],
                [0, 0, 1, 0, 0],
                [0, 0, 0, 1, 0],
                [0, 0, 0, 0, 1]
            ];
            matrixItems[4][0] = brightnessLevel;
            matrixItems[4][1] = brightnessLevel;
            matrixItems[4][2] = brightnessLevel;
            var colorMatrix = new ColorMatrix(matrixItems);

            imgAttr.SetColorMatrix(colorMatrix);

            // The copy gives the result the source's size; the source is then drawn over it
            // through the color matrix.
            var destImage = new Bitmap(originImage, originImage.Width, originImage.Height);
            var graphics = System.Drawing.Graphics.FromImage(destImage);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            graphics.DrawImage(originImage, new Rectangle(0, 0, originImage.Width, originImage.Height), 0, 0,
                originImage.Width, originImage.Height, GraphicsUnit.Pixel, imgAttr);
            graphics.Dispose();

            return destImage;
        }

        /// <summary>
        /// ByPosition places text at the caller's x and y; every other value derives the position
        /// from the image size and the measured text size, ignoring x and y.
        /// </summary>
        public enum TextAlignment
        {
            ByPosition,
            TopLeft,
            TopCenter,
            TopRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            BottomLeft,
            BottomCenter,
            BottomRight
        }

        /// <summary>
        /// Uses SingleBitPerPixelGridFit text rendering when the caller names no hint.
        /// </summary>
        private static Bitmap CreateNewTextPicture(Image originImage, string text, float x, float y, TextAlignment textAlignment,
            Font font, Brush brush, SmoothingMode smoothingMode)
        {
            return CreateNewTextPicture(originImage, text, x, y, textAlignment, font, brush, smoothingMode, TextRenderingHint.SingleBitPerPixelGridFit);
        }

        /// <summary>
        /// Draws onto the given image itself, which must be a Bitmap or the cast throws
        /// InvalidCastException, and returns that same object. The text is measured first so
        /// aligned positions can be computed; they come out negative when the text is larger than
        /// the image.
        /// </summary>
        private static Bitmap CreateNewTextPicture(Image originImage, string text, float x, float y, TextAlignment textAlignment,
            Font font, Brush brush, SmoothingMode smoothingMode, TextRenderingHint textRenderingHint)
        {
            var originBitmap = (Bitmap)originImage;

            var g2D = System.Drawing.Graphics.FromImage(originBitmap);
            g2D.SmoothingMode = smoothingMode;
            g2D.TextRenderingHint = textRenderingHint;

            var textSize = g2D.MeasureString(text, font);
            float textPosX = -1.0f;
            float textPosY = -1.0f;

            switch (textAlignment)
            {
                case TextAlignment.ByPosition:
                    textPosX = x;
                    textPosY = y;
                    break;
                case TextAlignment.TopLeft:
                    textPosX = 0;
                    textPosY = 0;
                    break;
                // Centering example: an image 200 wide and text 50 wide give x 75.
                case TextAlignment.TopCenter:
                    textPosX = (originImage.Width - textSize.Width) / 2;
                    textPosY = 0;
                    break;
                case TextAlignment.TopRight:
                    textPosX = originImage.Width - textSize.Width;
                    textPosY = 0;
                    break;
                case TextAlignment.MiddleLeft:
                    textPosX = 0;
                    textPosY = (originImage.Height - textSize.Height) / 2;
                    break;
                case TextAlignment.MiddleCenter:
                    textPosX = (originImage.Width - textSize.Width) / 2;
                    textPosY = (originImage.Height - textSize.Height) / 2;
                    break;
                case TextAlignment.MiddleRight:
                    textPosX = originImage.Width - textSize.Width;
                    textPosY = (originImage.Height - textSize.Height) / 2;
                    break;
                case TextAlignment.BottomLeft:
                    textPosX = 0;
                    textPosY = originImage.Height - textSize.Height;
                    break;
                case TextAlignment.BottomCenter:
                    textPosX = (originImage.Width - textSize.Width) / 2;
                    textPosY = originImage.Height - textSize.Height;
                    break;
                case TextAlignment.BottomRight:
                    textPosX = originImage.Width - textSize.Width;
                    textPosY = originImage.Height - textSize.Height;
                    break;
            }

            g2D.DrawString(text, font, brush, textPosX, textPosY);
            g2D.Dispose();

            return originBitmap;
        }

        /// <summary>
        /// Alignment overloads pass -1 for x and y, values that only ByPosition would read.
        /// </summary>
        public static Bitmap CreateTextImage(Image originImage, string text, TextAlignment textAlignment, Font font, Brush brush)
        {
            return CreateNewTextPicture(originImage, text, -1.0f, -1.0f, textAlignment, font, brush, SmoothingMode.HighQuality);
        }

        public static Bitmap CreateTextImage(Image originImage, string text, float textPosX, float textPosY, Font font, Brush brush)
        {
            return CreateNewTextPicture(originImage, text, textPosX, textPosY, TextAlignment.ByPosition, font, brush, SmoothingMode.HighQuality);
        }

        public static Bitmap CreateTextImage(Image originImage, string text, TextAlignment textAlignment, Font font, Brush brush, SmoothingMode smoothingMode)
        {
            return CreateNewTextPicture(originImage, text, -1.0f, -1.0f, textAlignment, font, brush, smoothingMode);
        }

        public static Bitmap CreateTextImage(Image originImage, string text, TextAlignment textAlignment, Font font, Brush brush, SmoothingMode smoothingMode, TextRenderingHint textRenderingHint)
        {
            return CreateNewTextPicture(originImage, text, -1.0f, -1.0f, textAlignment, font, brush, smoothingMode, textRenderingHint);
        }

        public static Bitmap CreateTextImage(Image originImage, string text, float textPosX, float textPosY, Font font, Brush brush, SmoothingMode smoothingMode)
        {
            return CreateNewTextPicture(originImage, text, textPosX, textPosY, TextAlignment.ByPosition, font, brush, smoothingMode);
        }

        public static Bitmap CreateTextImage(Image originImage, string text, float textPosX, float textPosY, Font font, Brush brush, SmoothingMode smoothingMode, TextRenderingHint textRenderingHint)
        {
            return CreateNewTextPicture(originImage, text, textPosX, textPosY, TextAlignment.ByPosition, font, brush, smoothingMode, textRenderingHint);
        }

        public enum TextRotation
        {
            Rotation90,
            Rotation180,
            Rotation270
        }

        /// <summary>
        /// Draws text rotated about a pivot chosen so the rotated text box keeps its top-left
        /// corner at x, y for 90 and 270 degrees. GDI+ rotates clockwise: for 90 the pivot sits
        /// half the text height from x and y, so a box w wide and h high ends up covering x to x+h
        /// and y to y+w, reading downward; for 270 half the width gives the same area, reading
        /// upward. For 180 the pivot is x, y itself, so the text lands above and left of that
        /// point.
        /// </summary>
        private static Bitmap CreateNewRotatedTextImage(Image originImage, string text, float x, float y, Font font, Brush brush, TextRotation rotation, SmoothingMode smoothingMode)
        {
            // As with aligned text, the image is drawn on in place and must be a Bitmap.
            var targetBitmap = (Bitmap)originImage;

            var g2D = System.Drawing.Graphics.FromImage(targetBitmap);
            g2D.SmoothingMode = smoothingMode;

            var textSize = g2D.MeasureString(text, font, 0, StringFormat.GenericDefault);

            var textBounds = new RectangleF(x, y, textSize.Width, textSize.Height);

            var rotationCenterPoint = new PointF();
            var rotationDegrees = 0f;
            var rotationCorrectionFactor = 0f;

            switch (rotation)
            {
                case TextRotation.Rotation90:
                    rotationDegrees = 90f;
                    rotationCorrectionFactor = textBounds.Height / 2;
                    rotationCenterPoint.X = textBounds.X + rotationCorrectionFactor;
                    rotationCenterPoint.Y = textBounds.Y + rotationCorrectionFactor; ;
                    break;
                case TextRotation.Rotation180:
                    rotationDegrees = 180f;
                    rotationCenterPoint.X = textBounds.X + rotationCorrectionFactor;
                    rotationCenterPoint.Y = textBounds.Y + rotationCorrectionFactor;
                    break;
                case TextRotation.Rotation270:
                    rotationDegrees = 270f;
                    rotationCorrectionFactor = textBounds.Width / 2;
                    rotationCenterPoint.X = textBounds.X + rotationCorrectionFactor;
                    rotationCenterPoint.Y = textBounds.Y + rotationCorrectionFactor;
                    break;
            }

            var rotationMatrix = new Matrix();

            rotationMatrix.RotateAt(rotationDegrees, rotationCenterPoint);

            // The previous transform is saved and restored around the draw so only this string is
            // rotated.
            var oldMatrix = g2D.Transform;

            g2D.Transform = rotationMatrix;

            g2D.DrawString(text, font, brush, x, y);
            g2D.Transform = oldMatrix;
            g2D.Dispose();

            return targetBitmap;
        }
        public static Bitmap CreateRotatedTextImage(Image originImage, string text, float x, float y, Font font, Brush brush, TextRotation rotation)
        {
            return CreateNewRotatedTextImage(originImage, text, x, y, font, brush, rotation, SmoothingMode.HighQuality);
        }

        public static Bitmap CreateRotatedTextImage(Image originImage, string text, float x, float y, Font font, Brush brush, TextRotation rotation, SmoothingMode smoothingMode)
        {
            return CreateNewRotatedTextImage(originImage, text, x, y, font, brush, rotation, smoothingMode);
        }

        /// <summary>
        /// Returns a new bitmap: a copy of backImage with foreImage drawn at posX, posY at its own
        /// size; neither input is changed. The resolution is copied under the same positive-value
        /// guard as in CreateNewResizedImage.
        /// </summary>
        public static Bitmap CombineImages(Image backImage, Image foreImage, int posX, int posY)
        {
            var targetBitmap = new Bitmap(backImage);
            if (backImage.HorizontalResolution > 0 && backImage.VerticalResolution > 0)
                targetBitmap.SetResolution(backImage.HorizontalResolution, backImage.VerticalResolution);

            var g2d = System.Drawing.Graphics.FromImage(targetBitmap);
            g2d.SmoothingMode = SmoothingMode.HighQuality;

            g2d.DrawImage(foreImage, posX, posY);
            g2d.Dispose();

            return targetBitmap;
        }

        /// <summary>
        /// Values equal the color-space bits of ImageFlags in System.Drawing.Imaging, so they can
        /// be tested against Image.Flags directly.
        /// </summary>
        public enum JpegEncoding
        {
            RGB = 0x10,
            CMYK = 0x20,
            Gray = 0x40,
            YCBCR = 0x80,
            YCCK = 0x100
        }

        /// <summary>
        /// True only when every bit of the value is set in the image's flags.
        /// </summary>
        public static bool HasEncoding(Image image, JpegEncoding encoding)
        {
            return (image.Flags & (int)(encoding)) == (int)(encoding);
        }

        public static bool IsRGB(Image image)
        {
            return HasEncoding(image, JpegEncoding.RGB);
        }
        public static bool IsCMYK(Image image)
        {
            // Parses the numeric flags into ImageFlags, whose ToString lists the set flag names
            // comma-separated, and reports whether any name contains cmyk, as ColorSpaceCmyk does.
            var flags = (ImageFlags)Enum.Parse(typeof(ImageFlags), image.Flags.ToString());
            return !(flags.ToString().ToLower(System.Globalization.CultureInfo.CurrentCulture).IndexOf("cmyk", StringComparison.CurrentCulture) == -1);
        }

        public static bool IsGray(Image image)
        {
            return HasEncoding(image, JpegEncoding.Gray);
        }
        public static bool IsYCBCR(Image image)
        {
            return HasEncoding(image, JpegEncoding.YCBCR);
        }
        public static bool IsYCCK(Image image)
        {
            return HasEncoding(image, JpegEncoding.YCCK);
        }

        /// <summary>
        /// Lists the names of the set color-space bits in ascending value order, comma-separated,
        /// e.g. flags with 0x10 and 0x80 give RGB, YCBCR; no set bits give an empty string.
        /// </summary>
        public static string GetImageFormatString(Image image)
        {
            StringBuilder builder = new();
            foreach (JpegEncoding value in Enum.GetValues(typeof(JpegEncoding)))
            {
                if (HasEncoding(image, value))
                {
                    if (builder.Length > 0)
                        builder.Append(", ");

                    builder.Append(value.ToString());
                }
            }

            return builder.ToString();
        }

        public static bool IsUldCompliant(byte[] bytes)
        {
            return IsUldCompliant(ByteToImage(bytes));
        }

        public static bool IsUldCompliant(string fileName)
        {
            return IsUldCompliant(FileToImage(fileName));
        }

        /// <summary>
        /// Compliant means not CMYK, not YCCK and not stored as PNG; the byte and file overloads
        /// decode first and test the decoded image.
        /// </summary>
        public static bool IsUldCompliant(Image image)
        {
            return !IsCMYK(image)
                    && !IsYCCK(image)
                    && !Equals(image.RawFormat, ImageFormat.Png);
        }

        /// <summary>
        /// Scales so the longer side is at most 512 while keeping the ratio: 1024x768 becomes
        /// 512x384 and 600x1200 becomes 256x512. Images already within 512 get factor 1 and are
        /// still redrawn into a new bitmap of the same size. Color space and format are not changed
        /// here.
        /// </summary>
        public static Image CreateCompliantImage(Image image)
        {
            double width = image.Width;
            double height = image.Height;
            double scaleFactor = 1;

            if (height > 512 || width > 512)
            {
                if (width >= height)
                {
                    scaleFactor = 512 / width;
                }
                else
                {
                    scaleFactor = 512 / height;
                }
            }
            return Imaging.ScaleImage(image, (int)(width * scaleFactor), (int)(height * scaleFactor));
        }

        public static Image CreateCompliantImage(string fileName)
        {
            return CreateCompliantImage(FileToImage(fileName));
        }

        /// <summary>
        /// Encodes the downscaled image as BMP and disposes the intermediate bitmap once its bytes
        /// are taken.
        /// </summary>
        public static byte[] CreateCompliantByteArray(Image image)
        {
            using (var compliantImage = CreateCompliantImage(image))
            {
                return ImageToByte(compliantImage, ImageFormat.Bmp);
            }
        }

        /// <summary>
        /// Same BMP encoding for a file; the image is decoded from disk first.
        /// </summary>
        public static byte[] CreateCompliantByteArray(string fileName)
        {
            return ImageToByte(CreateCompliantImage(fileName), ImageFormat.Bmp);
        }

        /// <summary>
        /// Re-encodes the image first, so the answer reflects ImageToByte's chosen format, PNG for
        /// an in-memory bitmap.
        /// </summary>
        public static DialImageFormats.ImageFormat GetImageFormat(Image image)
        {
            return GetImageFormat(ImageToByte(image));
        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream positioned at its start.
        /// </summary>
        public static DialImageFormats.ImageFormat GetImageFormat(byte[] content)
        {
            return GetImageFormat(new System.IO.MemoryStream(content));
        }

        /// <summary>
        /// Reads up to four bytes from the stream's current position, advancing it, and compares
        /// their prefix with each known signature in turn; the first match wins. Unread positions
        /// stay zero, so a short stream can still match a shorter signature.
        /// </summary>
        public static DialImageFormats.ImageFormat GetImageFormat(System.IO.Stream stream)
        {
            byte[] bmp = Encoding.ASCII.GetBytes("BM"); // BMP
            byte[] gif = Encoding.ASCII.GetBytes("GIF"); // GIF
            byte[] png = { 137, 80, 78, 71 }; // PNG
            byte[] tiff = { 73, 73, 42 }; // TIFF
            byte[] tiff2 = { 77, 77, 42 }; // TIFF
            byte[] jpeg = { 255, 216, 255, 224 }; // jpeg
            byte[] jpeg2 = { 255, 216, 255, 225 }; // jpeg

            byte[] bytes = new byte[4];

            stream.Read(bytes, 0, bytes.Length);

            if (System.Linq.Enumerable.SequenceEqual(bmp, System.Linq.Enumerable.Take(bytes, bmp.Length)))
                return DialImageFormats.ImageFormat.bmp;

            if (System.Linq.Enumerable.SequenceEqual(gif, System.Linq.Enumerable.Take(bytes, gif.Length)))
                return DialImageFormats.ImageFormat.gif;

            if (System.Linq.Enumerable.SequenceEqual(png, System.Linq.Enumerable.Take(bytes, png.Length)))
                return DialImageFormats.ImageFormat.png;

            if (System.Linq.Enumerable.SequenceEqual(tiff, System.Linq.Enumerable.Take(bytes, tiff.Length)))
                return DialImageFormats.ImageFormat.tiff;

            if (System.Linq.Enumerable.SequenceEqual(tiff2, System.Linq.Enumerable.Take(bytes, tiff2.Length)))
                return DialImageFormats.ImageFormat.tiff;

            // Only the two listed four-byte JPEG starts are recognized; a JPEG beginning any other
            // way yields unknown.
            if (System.Linq.Enumerable.SequenceEqual(jpeg, System.Linq.Enumerable.Take(bytes, jpeg.Length)))
                return DialImageFormats.ImageFormat.jpeg;

            if (System.Linq.Enumerable.SequenceEqual(jpeg2, System.Linq.Enumerable.Take(bytes, jpeg2.Length)))
                return DialImageFormats.ImageFormat.jpeg;

            return DialImageFormats.ImageFormat.unknown;
        }

        public static string GetImageFormatExtensionString(Image image)
        {
            return GetImageFormatExtensionString(ImageToByte(image));
        }

        public static string GetImageFormatExtensionString(byte[] content)
        {
            return GetImageFormatExtensionString(new System.IO.MemoryStream(content));
        }

        /// <summary>
        /// Maps the detected format to a dotted extension, using .jpeg for JPEG and an empty string
        /// for unknown.
        /// </summary>
        public static string GetImageFormatExtensionString(System.IO.Stream stream)
        {
            string result = GetImageFormat(stream) switch
            {
                DialImageFormats.ImageFormat.bmp => ".bmp",
                DialImageFormats.ImageFormat.jpeg => ".jpeg",
                DialImageFormats.ImageFormat.gif => ".gif",
                DialImageFormats.ImageFormat.tiff => ".tiff",
                DialImageFormats.ImageFormat.png => ".png",
                _ => string.Empty,
            };
            return result;
        }
    }
}
