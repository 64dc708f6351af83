using System;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    public class Image : Interface.Base.Image
    {
        public Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null) :
            base(x, y, width, height, stream, clipPath)
        {
        }

        /// <summary>
        /// The bytes are inlined as a base64 data URI, as in the XAML back end, and stretched to the box.
        /// </summary>
        public override void Draw(IGfxDevice gfx)
        {
            var builder = (StringBuilder)gfx.Device;
            var clip = ClipPath.AppendTo(builder);
            builder.AppendLine($"<image x='{X}' y='{Y}' width='{Width}' height='{Height}' preserveAspectRatio='none' " +
                               $"xlink:href='data:image/png;base64,{Convert.ToBase64String(Stream)}'{clip} />");
        }
    }
}
