/*
 * Draws an axis-aligned rectangle from its top-left X,Y and its size, optionally clipped. A
 * non-transparent fill colour is painted first; the outline is then drawn on top unless the stroke
 * width is 0, so fill and outline can both appear. The pen is always created, the clip is reset to
 * the viewport rectangle, and all GDI objects are disposed in finally.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public class Rectangle : Interface.Base.Rectangle
	{
		public Rectangle(
			Point2D p,
			double width,
			double height,
			IStrokeAndFillStyle strokeAndFill,
			IClipPath clipPath = null) : base(p, width, height, strokeAndFill, clipPath)
		{
		}

		public Rectangle(
			double x,
			double y,
			double width,
			double height,
			IStrokeAndFillStyle strokeAndFill,
			IClipPath clipPath = null) : base(x, y, width, height, strokeAndFill, clipPath)
		{
		}

		public override void Draw(IGfxDevice gfx)
		{
			Pen pen = null;
			SolidBrush brush = null;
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

				pen = PenOrBrushFactory.GetFromStrokeAndFillStyle(StrokeAndFillStyle);

				if (StrokeAndFillStyle.FillColor.ToGdi() != Color.Transparent)
				{
					brush = new SolidBrush(StrokeAndFillStyle.FillColor.ToGdi());

					target.FillRectangle(brush, (float)X, (float)Y, (float)Width, (float)Height);
				}
				
				// A GDI+ pen of width 0 still draws a one-pixel line, so this exact comparison is
				// what suppresses the outline; any non-zero width, however small, strokes it.
				if(!StrokeAndFillStyle.Width.Equals(0))
					target.DrawRectangle(pen, (float)X, (float)Y, (float)Width, (float)Height);

				// Reset the clipping after we are done!
				target.SetClip(new System.Drawing.Rectangle(gfx.ViewportX, gfx.ViewportY, gfx.Width, gfx.Height));
			}
			finally
			{
				clippingPath?.Dispose();
				brush?.Dispose();
				pen?.Dispose();
			}
		}

		public override object Transform()
		{
			return null;
		}

	}
}
