namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// A class, not a struct: callers move points in place through get-only properties.
    /// </summary>
    public class Point2D
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public class Size2D
    {
        public Size2D(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }
}
