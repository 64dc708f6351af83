/*
 * Bundles the StringBuilder that shape Draw methods cast Device back to and append EPS text to,
 * along with the viewport origin and size. Height drives the y flip and Width bounds text x.
 */
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    internal class GfxDevice : IGfxDevice
    {
        public GfxDevice(StringBuilder builder, int viewportX, int viewportY, int width, int height)
        {
            Device = builder;
            ViewportX = viewportX;
            ViewportY = viewportY;
            Width = width;
            Height = height;
        }

        public int ViewportX { get; }
        public int ViewportY { get; }
        public int Width { get; }
        public int Height { get; }

        public object Device { get; }
    }
}
