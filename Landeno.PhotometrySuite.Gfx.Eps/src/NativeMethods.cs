/*
 * Converts point font heights and 96-DPI units into screen pixels, reading the DPI on every call
 * from a Graphics made for a zero window handle.
 */
namespace Landeno.PhotometrySuite.Gfx.Eps
{
    internal static class NativeMethods
    {
        public static int TransformFontHeightToPixels(double fontHeightInPt)
        {
            float dpiYFactor;
            using (var graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
            {
                dpiYFactor = graphics.DpiY;
            }
            // Points are 1/72 inch, so 12 pt at 96 DPI gives 16, times 1.2 gives 19.2, truncated
            // to 19.
            return (int)(dpiYFactor*(fontHeightInPt/72)*1.2);
        }

        public static void TransformToPixels(double unitX, double unitY, out int pixelX, out int pixelY)
        {
            float dpiYFactor;
            float dpiXFactor;
            using (var graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
            {
                dpiXFactor = graphics.DpiX;
                dpiYFactor = graphics.DpiY;
            }
            // Scales relative to 96 DPI: at 144 DPI, 100 units become 150 pixels.
            pixelX = (int)((dpiXFactor/96d)*unitX);
            pixelY = (int)((dpiYFactor/96d)*unitY);
        }
    }
}
