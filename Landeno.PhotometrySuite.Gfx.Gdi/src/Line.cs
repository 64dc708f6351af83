/*
 * Draws a straight segment between two points with a pen built from the stroke colour, width and
 * optional dash pattern. It uses the same clip setup and the same reset to the viewport rectangle
 * as the other shapes, and disposes the pen and clip path in finally.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public class Line : Interface.Base.Line
	{
		public Line(Point2D start, Point2D target, IStrokeStyle strokeStyle, IClipPath clipPath = null) :
				base(start, target, strokeStyle, clipPath)
		{
		}

		public Line(double x1, double y1, double x2, double y2, IStrokeStyle strokeStyle, IClipPath clipPath = null) :
		   base(x1, y1, x2, y2, strokeStyle, clipPath)
		{
		}

		public override void Draw(IGfxDevice gfx)
		{
			Pen pen = null;
			GraphicsPath clippingPath = null;

			Graphics target = (Graphics)gfx.Device;

			try
			{
				if (ClipPath != null)
				{
					clippingPath = new GraphicsPath();
					ClippingPathFactory.SetupClippingPath(ClipPath.Shape, clippingPath);

					target.SetClip(clippingPath);
				}

				// The pen is built inline from an IStrokeStyle because PenOrBrushFactory only
				// accepts an IStrokeAndFillStyle.
				pen = new Pen(StrokeStyle.StrokeColor.ToGdi(), (float)StrokeStyle.Width);

				if (StrokeStyle.DashArray != null)
				{
					pen.DashStyle = DashStyle.Custom;
					// GDI+ scales dash pattern entries by the pen width: Width 2, Solid 3 and Gap
					// 1 give 6-unit dashes separated by 2-unit gaps.
					pen.DashPattern = new float[] { (float)StrokeStyle.DashArray.Solid, (float)StrokeStyle.DashArray.Gap };
				}

				target.DrawLine(pen, (float)X1, (float)Y1, (float)X2, (float)Y2);

				// Reset the clipping after we are done!
				target.SetClip(new System.Drawing.Rectangle(gfx.ViewportX, gfx.ViewportY, gfx.Width, gfx.Height));
			}
			finally
			{
				clippingPath?.Dispose();
				pen?.Dispose();
			}
		}
	}
}
