namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// The target a viewport hands to its children: the view box and the back end's device, which
    /// is a StringBuilder (EPS, XAML, SVG), a System.Drawing.Graphics (GDI) or an SKCanvas (bitmap).
    /// </summary>
    public interface IGfxDevice
    {
        int ViewportX { get; }
        int ViewportY { get; }
        int Width { get; }
        int Height { get; }
        object Device { get; }
    }
}
