namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// An element that is not drawn by itself (styles, gradients, clip paths, clip shapes). Transform
    /// gives its form in the back end's output: markup or PostScript text, or null where the back
    /// end draws directly.
    /// </summary>
    public interface INonDrawable
    {
        object Transform();
    }
}
