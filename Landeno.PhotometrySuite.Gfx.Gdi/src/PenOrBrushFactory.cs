/*
 * Builds a GDI+ pen from the stroke colour, the width and an optional solid/gap dash pattern;
 * Circle and Rectangle use it, and the caller owns and must dispose the pen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	internal class PenOrBrushFactory
	{
		public static Pen GetFromStrokeAndFillStyle(IStrokeAndFillStyle strokeAndFillStyle)
		{
			Pen pen = new Pen(strokeAndFillStyle.StrokeColor.ToGdi(), (float)strokeAndFillStyle.Width);

			if (strokeAndFillStyle.DashArray != null)
			{
				pen.DashStyle = DashStyle.Custom;
				pen.DashPattern = new float[] { (float)strokeAndFillStyle.DashArray.Solid, (float)strokeAndFillStyle.DashArray.Gap };
			}

			return pen;
		}
	}
}
