/*
 * Converts Point2D arrays to integer GDI points by truncating toward zero, so (3.9,-1.7) becomes
 * (3,-1); Polygon and Polyline call it each time they draw.
 */
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	internal static class PointExtension
	{
		public static global::System.Drawing.Point[] Transform(
			this Point2D[] points)
		{
			global::System.Drawing.Point[] gdiPolygon = new global::System.Drawing.Point[points.Length];
			for (int i = 0; i < gdiPolygon.Length; i++)
			{
				var point = points[i];
				gdiPolygon[i] = new global::System.Drawing.Point((int)point.X, (int)point.Y);
			}
			return gdiPolygon;
		}
	}
}
