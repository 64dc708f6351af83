using System;
using System.Linq;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Svg
{
    internal static class PointExtension
    {
        /// <summary>
        /// The points attribute of polygon and polyline: "x,y x,y ...".
        /// </summary>
        public static string Transform(this Point2D[] points)
        {
            return string.Join(" ", points.Select(p => FormattableString.Invariant($"{p.X},{p.Y}")));
        }
    }
}
