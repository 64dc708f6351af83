/*
 * Describes how lines are stroked: their width, color and dash pattern.
 */
using Landeno.PhotometrySuite.Core.DataInterface;

namespace Landeno.PhotometrySuite.Gfx.Interface
{
    public interface IStrokeStyle : INonDrawable
    {
        double Width { get; set; }
        DialColorWrapper StrokeColor { get; set; }
        IDashArray DashArray { get; set; }
    }
}
