// Stands in for the output formats of the ImageProcessor package (not served); only what the
// search tables (SearchTableWorks) call. ImageFactory.Save encodes by them.
namespace ImageProcessor.Imaging.Formats
{
    public interface ISupportedImageFormat
    {
        int Quality { get; set; }
    }

    public class JpegFormat : ISupportedImageFormat
    {
        public int Quality { get; set; } = 90;
    }

    public class PngFormat : ISupportedImageFormat
    {
        public int Quality { get; set; } = 90;
    }
}

// Named by a using in SearchTableWorks; nothing of it is called.
namespace ImageProcessor.Common.Exceptions
{
}
