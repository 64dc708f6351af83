/*
 * Serves as the device handle for the XAML output. Device is the StringBuilder that each shape's
 * Draw casts and appends its markup to.
 */
namespace Landeno.PhotometrySuite.Gfx.Xaml;

internal class GfxDevice(StringBuilder builder, int viewportX, int viewportY, int width, int height) : IGfxDevice
{
    public int ViewportX { get; } = viewportX;

    public int ViewportY { get; } = viewportY;

    public int Width { get; } = width;

    public int Height { get; } = height;

    public object Device { get; } = builder;
}
