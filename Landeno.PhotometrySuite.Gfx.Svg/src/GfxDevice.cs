using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    /// <summary>
    /// Every shape appends its SVG element to the StringBuilder held in Device.
    /// </summary>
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
