/*
 * Holds the clipping area id "gfx" and an attribute string that references it by url.
 */
namespace Landeno.PhotometrySuite.Gfx.Eps
{
    internal static class CommonValues
    {
        public static string ClippingAreaId => "gfx";

        public static string ClippingAreaReference => "clip-path='url(#" + ClippingAreaId + ")'";
    }
}
