// Stands in for ImageFactory of the ImageProcessor package (not served), over SixLabors.ImageSharp;
// only the members the search tables (SearchTableWorks) call to shrink catalogue pictures.
using System;
using System.IO;
using ImageProcessor.Imaging;
using ImageProcessor.Imaging.Formats;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using SixLabors.ImageSharp.Formats.Jpeg;
using JpegFormat = ImageProcessor.Imaging.Formats.JpegFormat;
using PngFormat = ImageProcessor.Imaging.Formats.PngFormat;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Processing;

namespace ImageProcessor
{
    public class ImageFactory : IDisposable
    {
        private Image _image;
        private IImageFormat _loadedFormat;
        private ISupportedImageFormat _format;

        /// <summary>
        /// Both flags are ignored, so metadata is kept and resizing has no gamma step, whereas
        /// ImageProcessor drops EXIF data unless preserveExifData is true and corrects gamma when
        /// fixGamma is set.
        /// </summary>
        public ImageFactory(bool preserveExifData, bool fixGamma)
        {
        }

        public ImageFactory Load(Stream stream)
        {
            _image?.Dispose();
            _image = Image.Load(stream, out _loadedFormat);
            return this;
        }

        public ImageFactory Resize(ResizeLayer resizeLayer)
        {
            _image.Mutate(x => x.Resize(new ResizeOptions
            {
                Size = new Size(resizeLayer.Size.Width, resizeLayer.Size.Height),
                Mode = SixLabors.ImageSharp.Processing.ResizeMode.Max
            }));
            return this;
        }

        public ImageFactory Format(ISupportedImageFormat format)
        {
            _format = format;
            return this;
        }

        public ImageFactory Save(Stream stream)
        {
            if (_format is JpegFormat)
                _image.SaveAsJpeg(stream, new JpegEncoder { Quality = _format.Quality });
            else if (_format is PngFormat)
                _image.SaveAsPng(stream, new PngEncoder());
            else
                _image.Save(stream, _loadedFormat);
            return this;
        }

        public void Dispose()
        {
            _image?.Dispose();
            _image = null;
        }
    }
}
