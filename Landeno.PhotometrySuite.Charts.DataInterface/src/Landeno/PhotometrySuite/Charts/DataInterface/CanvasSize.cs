namespace Landeno.PhotometrySuite.Charts.DataInterface
{
    /// <summary>
    /// The size of a chart's canvas in pixels; one value gives a square.
    /// </summary>
    public class CanvasSize
    {
        public CanvasSize(int size) : this(size, size)
        {
        }

        public CanvasSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; set; }
        public int Height { get; set; }
    }
}
