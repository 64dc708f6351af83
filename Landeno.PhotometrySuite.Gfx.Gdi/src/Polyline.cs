/*
 * Strokes the points as a smooth cardinal spline through every point using DrawCurve, rather than
 * as straight segments, with an optional solid/gap dash. The pen is disposed in finally.
 */
using System.Drawing;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public class Polyline : Interface.Base.Polyline
	{
		public Polyline(Point2D[] points, IStrokeStyle strokeStyle, IClipPath clipPath = null) :
			base(points, strokeStyle, clipPath)
		{
		}

		public override void Draw(IGfxDevice gfx)
		{
			Pen pen = null;
			try
			{
				pen = new System.Drawing.Pen(StrokeStyle.StrokeColor.ToGdi(), (float)StrokeStyle.Width);

				System.Drawing.Graphics target = (System.Drawing.Graphics)gfx.Device;

				if (StrokeStyle.DashArray != null)
				{
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
					pen.DashPattern = new float[] { (float)StrokeStyle.DashArray.Solid, (float)StrokeStyle.DashArray.Gap };
				}

				// DrawCurve uses the GDI+ default tension of 0.5, so the curve can bulge past the
				// straight path between neighbouring points.
				target.DrawCurve(pen, Points.Transform());
			}
			finally
			{
				pen?.Dispose();
			}
		}
	}
}
