/*
 * Returns the SVG markup as UTF-8 bytes with no byte-order mark; both label classes use it as
 * their default render option.
 */
using System.Text;
using Landeno.EecLabelGenerator.Contract;

namespace Landeno.EecLabelGenerator.Impl
{
    public class SvgRenderOption : IRenderOption
    {
        public byte[] Render(string svgContent)
        {
            return Encoding.UTF8.GetBytes(svgContent);
        }
    }
}
