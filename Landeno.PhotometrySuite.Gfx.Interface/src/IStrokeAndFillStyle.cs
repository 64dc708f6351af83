using Landeno.PhotometrySuite.Core.DataInterface;

namespace Landeno.PhotometrySuite.Gfx.Interface
{
    /// <summary>
    /// A fill comes either from FillColor or, when set, from Gradient.
    /// </summary>
    public interface IStrokeAndFillStyle : INonDrawable
    {
        DialColorWrapper StrokeColor { get; set; }
        DialColorWrapper FillColor { get; set; }
        double Width { get; set; }
        IDashArray DashArray { get; set; }
        ILinearGradient Gradient { get; }
    }
}
