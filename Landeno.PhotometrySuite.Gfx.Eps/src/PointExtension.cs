/*
 * Turns a point array into path text: the first point is followed by npmt and each later point by
 * lto, with y flipped and '.' decimals.
 */
using System.Globalization;
using System.Linq;
using System.Text;

using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Eps
{
    internal static class PointExtension
    {
        /// <summary>
        /// Points (0, 0) and (10, 5) at height 100 give 0 100 npmt 10 95 lto. An empty array throws
        /// on points[0].
        /// </summary>
        public static string Transform(this Point2D[] points,double viewportHeight)
        {
            var nfi = new NumberFormatInfo()
            {
                NumberDecimalSeparator = "."
            };
            var builder = new StringBuilder();
            builder.Append(string.Format(CultureInfo.InvariantCulture, points[0].X.ToString(nfi) + " " + CoordinateHelper.TransformY(points[0].Y,viewportHeight).ToString(nfi)+" "+ "npmt "));
            foreach (var point in points.Skip(1))
            {
                builder.Append(string.Format(CultureInfo.InvariantCulture, point.X.ToString(nfi) + " " + CoordinateHelper.TransformY(point.Y,viewportHeight).ToString(nfi) + " " + "lto "));
            }

            return builder.ToString();
        }
    }
}
