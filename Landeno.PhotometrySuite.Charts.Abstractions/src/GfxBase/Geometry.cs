namespace Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;

/// <summary>
/// A pixel position that the charts move in place (a class, so AoI.Centre.X += d changes the AoI's own point).
/// </summary>
public class MutablePoint2D
{
    public MutablePoint2D()
    {
    }

    public MutablePoint2D(int x, int y)
    {
        X = x;
        Y = y;
    }

    public int X { get; set; }
    public int Y { get; set; }
}

/// <summary>
/// A pixel extent that the charts change in place.
/// </summary>
public class MutableSize2D
{
    public MutableSize2D()
    {
    }

    public MutableSize2D(int width, int height)
    {
        Width = width;
        Height = height;
    }

    public int Width { get; set; }
    public int Height { get; set; }
}

/// <summary>
/// A position copied by value (text cursors hand back the point they were given).
/// </summary>
public struct Point2D
{
    public Point2D(float x, float y)
    {
        X = x;
        Y = y;
    }

    public float X { get; set; }
    public float Y { get; set; }
}

/// <summary>
/// An extent copied by value, e.g. a measured text box.
/// </summary>
public struct Size2D
{
    public Size2D(float width, float height)
    {
        Width = width;
        Height = height;
    }

    public float Width { get; set; }
    public float Height { get; set; }
}

/// <summary>
/// An integer rectangle given by its edges.
/// </summary>
public class RectangleI
{
    public RectangleI(int left, int top, int right, int bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public int Left { get; set; }
    public int Top { get; set; }
    public int Right { get; set; }
    public int Bottom { get; set; }
    public int Width => Right - Left;
    public int Height => Bottom - Top;
}

/// <summary>
/// The raster formats of the bitmap renderer.
/// </summary>
public enum GfxFormat
{
    PNG = 0,
    JPEG = 1,
    BMP = 2,
}
