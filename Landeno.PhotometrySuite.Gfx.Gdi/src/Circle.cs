/*
 * Draws a circle onto the GDI+ Graphics held by the device, optionally restricted to a clip shape
 * built by ClippingPathFactory. A non-transparent fill colour gives a filled disc with no outline;
 * otherwise only the outline is stroked with a pen from PenOrBrushFactory. After drawing, the clip
 * is set back to the device's viewport rectangle. The pen, brush and clip path are disposed in the
 * finally block.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public class Circle : Interface.Base.Circle
	{
		public Circle(
			Point2D p,
			double radius,
			IStrokeAndFillStyle strokeAndFill,
			IClipPath clipPath = null) : base(p, radius, strokeAndFill, clipPath)
		{
		}

		public Circle(double x, double y, double radius, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null)
			: base(x, y, radius, strokeAndFill, clipPath)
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

				// GDI+ ellipses take a bounding box, so the centre and radius become its top-left
				// corner and side; X=10, Y=20, Radius=5 gives a box at (5,15) of size 10.
				double xPos = X - Radius;
				double yPos = Y - Radius;
				double diameter = Radius + Radius;

				// Fill and stroke are exclusive here, so a filled circle never gets an outline
				// even when the stroke has a width.
				if (StrokeAndFillStyle.FillColor.ToGdi() != Color.Transparent)
				{
					brush = new SolidBrush(StrokeAndFillStyle.FillColor.ToGdi());
					target.FillEllipse(brush, (float)xPos, (float)yPos, (float)diameter, (float)diameter);
				}
				else
				{
					target.DrawEllipse(pen, (float)xPos, (float)yPos, (float)diameter, (float)diameter);
				}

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
