/*
 * Flips y for PostScript's upward axis: y 30 in a viewport 400 high becomes 370.
 */
namespace Landeno.PhotometrySuite.Gfx.Eps
{
    internal static class CoordinateHelper
    {
        public static double DefaultHeight { get; set; }
        public static double TransformY(double y,double viewportHeight)
        {
            return viewportHeight - y;
        }
    }
}
