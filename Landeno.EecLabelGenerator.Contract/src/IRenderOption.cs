/*
 * Turns SVG markup, given as a string, into rendered bytes.
 */
namespace Landeno.EecLabelGenerator.Contract
{
    public interface IRenderOption
    {
        byte[] Render(string svgContent);
    }
}
