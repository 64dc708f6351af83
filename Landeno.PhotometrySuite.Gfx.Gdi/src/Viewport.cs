/*
 * Holds a view box, a render size and lists of drawables and definitions. Transform renders the
 * children, in collection order, into a new premultiplied-ARGB bitmap the size of the view box.
 * Each child receives a GfxDevice carrying the view box rectangle, which the shapes use to restore
 * the clip after setting their own.
 */
using System;
using Landeno.PhotometrySuite.Charts.DataInterface;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Landeno.PhotometrySuite.Gfx.Interface;

namespace Landeno.PhotometrySuite.Gfx.Gdi
{
	public class Viewport : IViewport, INonDrawable
	{
		/// <summary>
		/// The default is a 500×500 pixel view box at the origin with empty child and definition
		/// lists.
		/// </summary>
		public Viewport()
		{
			ViewBoxX = 0;
			ViewBoxY = 0;
			ViewBoxWidth = 500;
			ViewBoxHeight = 500;
			RenderWidth = 500;
			RenderHeight = 500;
			UnitForRendering = RenderingUnit.Pixel;
			Childrens = new List<IDrawable>();
			Definitions = new List<INonDrawable>();
		}

		public Viewport(double viewBoxX, double viewBoxY, double viewBoxWidth, double viewBoxHeight, double renderWidth,
			double renderHeight, RenderingUnit unit)
		{
			ViewBoxX = viewBoxX;
			ViewBoxY = viewBoxY;
			ViewBoxWidth = viewBoxWidth;
			ViewBoxHeight = viewBoxHeight;
			RenderWidth = renderWidth;
			RenderHeight = renderHeight;
			UnitForRendering = unit;
			Childrens = new List<IDrawable>();
			Definitions = new List<INonDrawable>();
		}

		public double ViewBoxX { get; set; }

		public double ViewBoxY { get; set; }

		public double ViewBoxWidth { get; set; }

		public double ViewBoxHeight { get; set; }

		public double RenderWidth { get; set; }

		public double RenderHeight { get; set; }

		public RenderingUnit UnitForRendering { get; set; }

		public ICollection<IDrawable> Childrens { get; set; }

		public ICollection<INonDrawable> Definitions { get; set; }

		/// <summary>
		/// DpiY cancels out, so the result is pt×96/72 truncated: 12 pt gives 16 and 10 pt gives
		/// 13, whatever the screen DPI.
		/// </summary>
		public int PtToPx(double fontSizeInPt)
		{
			using (var g = Graphics.FromHwnd(IntPtr.Zero))
			{
				var pixel = g.DpiY * (fontSizeInPt * 96 / g.DpiY / 72);
				return (int) pixel;
			}
		}

		public object Transform()
		{
			// The casts truncate toward zero; a view box width below 1 becomes 0, and the Bitmap
			// constructor throws for a zero size.
			int viewBoxX = (int) ViewBoxX;
			int viewBoxY = (int) ViewBoxY;
			int viewBoxWidth = (int) ViewBoxWidth;
			int viewBoxHeight = (int) ViewBoxHeight;

			Bitmap bitmap = new Bitmap(viewBoxWidth, viewBoxHeight, PixelFormat.Format32bppPArgb);

			using (Graphics g = Graphics.FromImage(bitmap))
			{
				IGfxDevice gfx = new GfxDevice(g, viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight);

				// The translation moves the view box origin to bitmap pixel (0,0), so a shape at
				// x=100 in a view box starting at 100 lands in column 0.
				g.TranslateTransform(-viewBoxX, -viewBoxY, MatrixOrder.Append);
				g.CompositingMode = CompositingMode.SourceOver;
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.PixelOffsetMode = PixelOffsetMode.None;
				g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
				g.InterpolationMode = InterpolationMode.Bilinear;
				// The clip is given in world coordinates, so after the translation it covers
				// exactly the bitmap; shapes reset to this same rectangle after clipping.
				g.SetClip(new System.Drawing.Rectangle(viewBoxX, viewBoxY, viewBoxWidth, viewBoxHeight));

				// Children draw in collection order, so later ones paint over earlier ones.
				foreach (IDrawable drawable in Childrens)
				{
					drawable.Draw(gfx);
				}
			}

			// The caller receives a new Bitmap and owns its disposal.
			return bitmap;
		}
	}
}
