using System.Collections.Generic;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    /// <summary>
    /// A g element around the elements, with one clip path for all of them.
    /// </summary>
    public class Group : IGroup
    {
        /// <param name="elements">Drawn inside the group in their order.</param>
        /// <param name="arbitraryCode">Attributes written into the g element as given, e.g. a transform.</param>
        /// <param name="clipPath">Clips the whole group.</param>
        public Group(IEnumerable<IDrawable> elements, string arbitraryCode = null, IClipPath clipPath = null)
        {
            Elements = elements;
            ArbitraryCode = arbitraryCode;
            ClipPath = clipPath;
        }

        public IEnumerable<IDrawable> Elements { get; set; }
        public string ArbitraryCode { get; set; }
        public IClipPath ClipPath { get; set; }

        public void Draw(IGfxDevice gfx)
        {
            var builder = (StringBuilder)gfx.Device;
            var clip = ClipPath.AppendTo(builder);
            builder.AppendLine(string.IsNullOrEmpty(ArbitraryCode) ? $"<g{clip}>" : $"<g {ArbitraryCode}{clip}>");
            foreach (var element in Elements)
            {
                element.Draw(gfx);
            }
            builder.AppendLine("</g>");
        }

        public object Transform()
        {
            return null;
        }
    }
}
