/*
 * An axis-aligned rectangle given by corner, width and height, with a test for overlap between two
 * such boxes.
 */
namespace Landeno.PhotometrySuite.Charts.Basics;

internal struct BoundingBox2D
{
    public double X { get; }
    public double Y { get; }
    public double Width { get; }
    public double Height { get; }

    public BoundingBox2D(double x, double y, double width, double height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public bool IsCollidingWith(BoundingBox2D boundingBox2D)
    {
        // All comparisons are inclusive, so boxes that only share an edge or a corner count as
        // colliding.
        return X + Width >= boundingBox2D.X && X <= boundingBox2D.X + boundingBox2D.Width && Y + Height >= boundingBox2D.Y && Y <= boundingBox2D.Y + boundingBox2D.Height;
    }
}
