/*
 * Adapts the base image type to the EPS backend, passing position, size, byte data and an optional
 * clip path straight to the base constructor.
 */
using Landeno.PhotometrySuite.Gfx.Interface;
using INonDrawable = Landeno.PhotometrySuite.Gfx.Interface.INonDrawable;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    public class Image : Interface.Base.Image
    {
        public Image(int x, int y, int width, int height, byte[] stream, IClipPath clipPath = null) :
            base(x, y, width, height, stream, clipPath)
        {
        }

        public override void Draw(IGfxDevice gfx)
        {
            
        }
    }
}
