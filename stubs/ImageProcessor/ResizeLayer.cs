// Stands in for ResizeLayer and ResizeMode of the ImageProcessor package (not served); only what
// the search tables (SearchTableWorks) call.
using System.Drawing;

namespace ImageProcessor.Imaging
{
    public enum ResizeMode
    {
        Max
    }

    public class ResizeLayer
    {
        public ResizeLayer(Size size, ResizeMode resizeMode)
        {
            Size = size;
            ResizeMode = resizeMode;
        }

        public Size Size { get; set; }

        public ResizeMode ResizeMode { get; set; }
    }
}
