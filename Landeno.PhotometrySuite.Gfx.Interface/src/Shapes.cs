namespace Landeno.PhotometrySuite.Gfx.Interface
{
    // Every shape is drawn as a child and can also serve as the shape of a clip path.

    public interface ICircle : IDrawable, INonDrawable
    {
        double X { get; }
        double Y { get; }
        double Radius { get; }
    }

    public interface IRectangle : IDrawable, INonDrawable
    {
        double X { get; }
        double Y { get; }
        double Width { get; }
        double Height { get; }
    }

    public interface ILine : IDrawable, INonDrawable
    {
        double X1 { get; }
        double Y1 { get; }
        double X2 { get; }
        double Y2 { get; }
    }

    public interface IPolygon : IDrawable, INonDrawable
    {
        Point2D[] Points { get; }
    }

    public interface IPolyline : IDrawable, INonDrawable
    {
        Point2D[] Points { get; }
    }

    public interface IImage : IDrawable, INonDrawable
    {
        int X { get; }
        int Y { get; }
        int Width { get; }
        int Height { get; }
    }

    public interface IText : IDrawable, INonDrawable
    {
        string Content { get; }
        double X { get; }
        double Y { get; }
    }

    /// <summary>
    /// Elements drawn together, with one clip and any extra markup the caller passes.
    /// </summary>
    public interface IGroup : IDrawable, INonDrawable
    {
    }
}
