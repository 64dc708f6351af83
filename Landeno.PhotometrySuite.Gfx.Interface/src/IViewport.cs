using System.Collections.Generic;

namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// The root of a drawing: the view box, the size to render at, the shapes (Childrens) and the
    /// shared definitions such as gradients. Transform gives the whole drawing in the back end's form.
    /// </summary>
    public interface IViewport : INonDrawable
    {
        double ViewBoxX { get; set; }
        double ViewBoxY { get; set; }
        double ViewBoxWidth { get; set; }
        double ViewBoxHeight { get; set; }
        double RenderWidth { get; set; }
        double RenderHeight { get; set; }
        RenderingUnit UnitForRendering { get; set; }
        ICollection<IDrawable> Childrens { get; set; }
        ICollection<INonDrawable> Definitions { get; set; }

        /// <summary>
        /// A font size in points as the back end's drawing units.
        /// </summary>
        int PtToPx(double fontSizeInPt);
    }

    /// <summary>
    /// The unit of RenderWidth and RenderHeight: user units of the output (EPS points, SVG user
    /// units) or device pixels.
    /// </summary>
    public enum RenderingUnit
    {
        User = 0,
        Pixel = 1,
    }
}
