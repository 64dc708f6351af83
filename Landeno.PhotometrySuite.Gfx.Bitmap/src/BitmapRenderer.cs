using SkiaSharp;
using System;
using System.IO;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;

namespace Landeno.PhotometrySuite.Gfx.Bitmap
{
    /// <summary>
    /// Provides functionality to save a chart bitmap object to a file.
    /// </summary>
    /// <param name="gfxFormat">The format, a chart should be exported to</param>
    /// <exception cref="NotSupportedException">The input format is invalid or not supported</exception>
    public sealed class BitmapRenderer(GfxFormat gfxFormat) : IRenderer
    {
        /// <summary>
        /// The mapping runs when the renderer is constructed, so an unsupported format throws from
        /// the constructor rather than at save time.
        /// </summary>
        private readonly SKEncodedImageFormat _format = gfxFormat switch
        {
            GfxFormat.PNG => SKEncodedImageFormat.Png,
            GfxFormat.JPEG => SKEncodedImageFormat.Jpeg,
            GfxFormat.BMP => SKEncodedImageFormat.Bmp,
            _ => throw new NotSupportedException($"The specified format '{gfxFormat}' is not supported."),
        };

        /// <summary>
        /// Attempts to save a chart object to a specified stream with a Bitmap format.
        /// </summary>
        /// <param name="chart">The chart to be saved</param>
        /// <param name="stream">The stream to save the chart's bitmap data</param>
        /// <returns>True if the save operation was successful; otherwise, false.</returns>
        public bool TrySaveToStream(IChart chart, Stream stream)
        {
            // Every exception is swallowed, including failures inside the chart's Create and the
            // ArgumentException from SaveToFile. Callers only learn that the save failed.
            try
            {
                SaveToStream(chart, stream);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Attempts to convert a chart object to a byte array with a Bitmap format.
        /// </summary>
        /// <param name="chart">The chart to be saved</param>
        /// <param name="byteArray">The byte array to save the chart's bitmap data</param>
        /// <returns>True if the conversion operation was successful; otherwise, false.</returns>
        public bool TrySaveToByteArray(IChart chart, out byte[] byteArray)
        {
            try
            {
                byteArray = SaveToByteArray(chart);
                return true;
            }
            catch (Exception)
            {
                // An out parameter must be assigned on every path, so it is null after a failure.
                byteArray = null;
                return false;
            }
        }

        /// <summary>
        /// Attempts to save a chart object to a specified file path with a Bitmap format.
        /// </summary>
        /// <param name="chart">The chart to be saved</param>
        /// <param name="filepath">The file path to save the chart's bitmap data to</param>
        /// <param name="overrideFile">If true, the image will be saved at the specified path, even if there is already a file with the same name</param>
        /// <returns>True if the save operation was successful; otherwise, false.</returns>
        public bool TrySaveToFile(IChart chart, string filepath, bool overrideFile)
        {
            try
            {
                SaveToFile(chart, filepath, overrideFile);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Saves a chart object to a specified stream with a Bitmap format.
        /// </summary>
        /// <param name="chart">The chart to be saved</param>
        /// <param name="stream">The stream to save the chart's bitmap data</param>
        public void SaveToStream(IChart chart, Stream stream)
        {
            // Create runs first so the canvas reflects the chart when it is rasterised.
            chart.Create();
            // 100 is the top of the 0–100 quality range. Only the lossy JPEG encoder uses it. Skia
            // has no BMP encoder, so BMP is written by the BmpEncoder of the GfxFactory.
            using (SKImage image = SKImage.FromBitmap(ConvertCanonicalToBitmapObjects(chart.Canvas)))
            using (SKData data = _format == SKEncodedImageFormat.Bmp ? SKData.CreateCopy(Factory.BmpEncoder.Encode(SKBitmap.FromImage(image))) : image.Encode(_format, 100))
            {
                // The stream is written at its current position and is neither rewound nor closed
                // here. The caller owns it.
                data.SaveTo(stream);
            }
        }

        /// <summary>
        /// Converts a chart object to a byte array with a Bitmap format.
        /// </summary>
        /// <param name="chart">The chart to be saved</param>
        /// <returns>A byte array containing the bitmap representation of the chart</returns>
        public byte[] SaveToByteArray(IChart chart)
        {
            using MemoryStream stream = new();
            SaveToStream(chart, stream);
            // ToArray copies the whole buffer regardless of the stream position.
            return stream.ToArray();
        }

        /// <summary>
        /// Saves a chart object to a specified file path with a Bitmap format.
        /// </summary>
        /// <param name="chart">The chart to be saved</param>
        /// <param name="filepath">The file path to save the chart's bitmap data to</param>
        /// <param name="overrideFile">If true, the image will be saved at the specified path, even if there is already a file with the same name</param>
        /// <exception cref="ArgumentException">The specified file path is invalid or a file with the same name already exists and override file is set to false</exception>
        public void SaveToFile(IChart chart, string filepath, bool overrideFile)
        {
            // A null or empty path is always rejected. An existing file is only rejected when
            // overrideFile is false. Otherwise File.Create truncates and replaces it.
            if (string.IsNullOrEmpty(filepath) || (!overrideFile && System.IO.File.Exists(filepath)))
            {
                throw new ArgumentException($"The specified file path '{filepath}' is invalid or the file already exists and overrideFile is set to false.");
            }
            using FileStream fs = System.IO.File.Create(filepath);
            SaveToStream(chart, fs);
        }

        /// <summary>
        /// Save the current state to bitmap format 
        /// </summary>
        internal static SKBitmap ConvertCanonicalToBitmapObjects(IViewport viewport)
        {
            // Casting truncates fractional view box values. A width of 800.7 gives an
            // 800-pixel-wide bitmap.
            var boxExtends = (int)viewport.ViewBoxX;
            var boxOrigin = (int)viewport.ViewBoxY;
            var boxWidth = (int)viewport.ViewBoxWidth;
            var boxHeight = (int)viewport.ViewBoxHeight;

            var info = new SKImageInfo(boxWidth, boxHeight);
            RectangleI canvasArea = new(0, 0, boxWidth, boxHeight);
            using SKSurface surface = SKSurface.Create(info);
            using SKCanvas canvas = surface.Canvas;

            using SKRegion region = new(RectangleIExtensions.FromRectangleI(canvasArea));
            // Clearing without a colour leaves every pixel fully transparent.
            canvas.Clear();
            // The clip is set before the translate, so it covers exactly the surface in pixel
            // coordinates.
            canvas.ClipRegion(region, SKClipOperation.Intersect);
            // Shifts the view box origin onto pixel (0,0). With ViewBoxX = 50 and ViewBoxY = 20, a
            // shape at (50,20) lands on the top-left pixel.
            canvas.Translate(-boxExtends, -boxOrigin);

            // Children are painted in list order, so later items cover earlier ones. Types not
            // listed here are skipped without error.
            foreach (IDrawable item in viewport.Childrens)
            {
                switch (item)
                {
                    case Circle circle: canvas.DrawCircle(circle); break;
                    case RectangleShape rectangle: canvas.DrawRectangle(rectangle); break;
                    case Line line: canvas.DrawLine(line); break;
                    case Text text: canvas.DrawText(text); break;
                    case Image image: canvas.DrawImage(image); break;
                    case Polygon polygon: canvas.DrawPolygon(polygon); break;
                    case Polyline polyline: canvas.DrawPolyline(polyline); break;
                    default: continue;
                };
            }

            using SKImage snapshot = surface.Snapshot();
            using SKData encodedData = snapshot.Encode();
            using SKMemoryStream memoryStream = new(encodedData.ToArray());

            return SKBitmap.Decode(memoryStream);
        }
    }
}
