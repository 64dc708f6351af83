/*
 * Draws a closed polygon: it sets an optional clip, fills with a horizontal gradient when one is
 * set and otherwise with a solid colour unless that colour is transparent, then strokes the
 * outline. The points are converted to integers at each use, and the clip is reset to the viewport
 * afterwards.
 */
using System.Drawing;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using System.Drawing.Drawing2D;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public class Polygon : Interface.Base.Polygon
	{
		public Polygon(Point2D[] points, IStrokeAndFillStyle strokeAndFill, IClipPath clipPath = null) :
				base(points, strokeAndFill, clipPath)
		{
		}

		/// <summary>
		/// Fills the polygon with a gradient or a solid colour, then always strokes its outline,
		/// optionally clipped to a clip shape.
		/// </summary>
		public override void Draw(IGfxDevice gfx)
		{
			Pen pen = null;
			SolidBrush brush = null;
			LinearGradientBrush brushGradient = null;
			GraphicsPath clippingPath = null;
			
			try
			{
				Graphics target = (Graphics)gfx.Device;

				if (ClipPath != null)
				{
					clippingPath = new GraphicsPath();
					ClippingPathFactory.SetupClippingPath(ClipPath.Shape, clippingPath);

					target.SetClip(clippingPath);
				}

				if (StrokeAndFillStyle.Gradient != null)
				{
					// The gradient always runs horizontally from x 0 to the device width, whatever
					// the polygon's bounds; the white and black end colours are replaced by
					// InterpolationColors.
					brushGradient = new LinearGradientBrush(new Point(0, 0), new Point(gfx.Width, 0), Color.White, Color.Black);

					var steps = StrokeAndFillStyle.Gradient.Steps;
					ColorBlend blend = new ColorBlend();
					Color[] colors = new Color[steps.Count];
					float[] position = new float[steps.Count];
					for (int i = 0; i < steps.Count; i++)
					{
						colors[i] = steps[i].Item1.ToGdi();
						// GDI+ requires blend positions to start at 0 and end at 1, so the end
						// steps are forced to those values: steps at 10, 50 and 90 become 0, 0.5
						// and 1.
						position[i] = (steps[i].Item2/100.0f);
						if (i == 0)
							position[i] = 0.0f;
						if (i == steps.Count-1)
							position[i] = 1.0f;
					}

					blend.Colors = colors;
					blend.Positions = position;

					brushGradient.InterpolationColors = blend;

					target.FillPolygon(brushGradient, Points.Transform());
				}
				else if (StrokeAndFillStyle.FillColor.ToGdi() != Color.Transparent)
				{
					brush = new SolidBrush(StrokeAndFillStyle.FillColor.ToGdi());
					target.FillPolygon(brush, Points.Transform());
				}

				// The outline is stroked unconditionally, unlike Rectangle, which skips the stroke
				// when the width is 0.
				pen = new Pen(StrokeAndFillStyle.StrokeColor.ToGdi(), (float)StrokeAndFillStyle.Width);

				if (StrokeAndFillStyle.DashArray != null)
				{
					pen.DashStyle = DashStyle.Custom;
					pen.DashPattern = new float[] { (float)StrokeAndFillStyle.DashArray.Solid, (float)StrokeAndFillStyle.DashArray.Gap };
				}

				target.DrawPolygon(pen, Points.Transform());

				// Reset the clipping after we are done!
				target.SetClip(new System.Drawing.Rectangle(gfx.ViewportX, gfx.ViewportY, gfx.Width, gfx.Height));
			}
			finally
			{
				clippingPath?.Dispose();
				pen?.Dispose();
				brush?.Dispose();
				brushGradient?.Dispose();
			}
		}

		public override object Transform()
		{
			return null;
		}
	}
}
