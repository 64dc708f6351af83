/*
 * Defines the ImageFormat enumeration: five image formats plus an unknown fallback.
 */
namespace Landeno.Graphics
{
    public static class DialImageFormats
    {
        public enum ImageFormat
        {
            bmp,
            jpeg,
            gif,
            tiff,
            png,
            unknown
        }
    }
}
