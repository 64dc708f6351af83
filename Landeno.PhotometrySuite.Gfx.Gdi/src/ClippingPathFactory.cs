/*
 * Turns a clip shape into GDI+ geometry added to a GraphicsPath that the caller creates and
 * disposes. Rectangles, polygons and circles are recognised; any other shape adds nothing.
 * Coordinates become integers before they are added.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	internal static class ClippingPathFactory
	{
		public static void SetupClippingPath(INonDrawable shape, GraphicsPath path)
		{
			switch (shape)
			{
				case IRectangle rectangle:
					SetupGraphicsPath(rectangle, path);
					break;
				case IPolygon polygon:
					SetupGraphicsPath(polygon, path);
					break;
				case ICircle circle:
					SetupGraphicsPath(circle, path);
					break;
			}
		}

		private static void SetupGraphicsPath(ICircle circle, GraphicsPath path)
		{
			// Convert.ToInt32 rounds half to even, and the radius is rounded before the corner is
			// computed: Radius 2.5 becomes 2, so a centre X of 10 gives xPos 8 and a diameter of
			// 4.
			int radius = System.Convert.ToInt32(circle.Radius);
			int xPos = System.Convert.ToInt32(circle.X - radius);
			int yPos = System.Convert.ToInt32(circle.Y - radius);

			path.AddEllipse(xPos, yPos, radius * 2, radius * 2);
		}

		private static void SetupGraphicsPath(IPolygon polygon, GraphicsPath path)
		{
			// Points is enumerated once for Count and again by ElementAt for every index.
			Point[] gdiPolygon = new Point[polygon.Points.Count()];

			for (int i = 0; i < gdiPolygon.Length; i++)
			{
				var point = polygon.Points.ElementAt(i);
				// Casts truncate toward zero, unlike the rounding used for circles and rectangles,
				// so 3.9 becomes 3.
				gdiPolygon[i] = new Point((int)point.X, (int)point.Y);
			}

			path.AddPolygon(gdiPolygon);
		}

		private static void SetupGraphicsPath(IRectangle rectangle, GraphicsPath path)
		{
			int xPos = System.Convert.ToInt32(rectangle.X);
			int yPos = System.Convert.ToInt32(rectangle.Y);
			int width = System.Convert.ToInt32(rectangle.Width);
			int height = System.Convert.ToInt32(rectangle.Height);

			path.AddRectangle(new System.Drawing.Rectangle(xPos, yPos, width, height));
		}
	}
}
