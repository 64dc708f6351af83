using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Core.Calculation;

/// <summary>
/// A luminaire placed in a room: its centre, its number and its size (m), lying along X.
/// </summary>
public class ProductPosition
{
    public ProductPosition(Point3D position, int index, double length, double width, double height)
    {
        Position = position;
        Index = index;
        Length = length;
        Width = width;
        Height = height;
    }

    public Point3D Position { get; set; }

    public int Index { get; set; }

    public double Length { get; }

    public double Width { get; }

    public double Height { get; }

    public double MinX => Position.X - Length / 2;

    public double MaxX => Position.X + Length / 2;

    public double MinY => Position.Y - Width / 2;

    public double MaxY => Position.Y + Width / 2;

    /// <summary>True if the footprints overlap.</summary>
    public bool Intersects(ProductPosition other) =>
        MinX < other.MaxX && other.MinX < MaxX && MinY < other.MaxY && other.MinY < MaxY;
}
