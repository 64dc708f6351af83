/*
 * Tests that render scenes with the Gdi shape classes straight into a System.Drawing bitmap and
 * check single pixels. The first test covers a clip path shared by two shapes, a dashed line, a
 * gradient fill, a polyline, a circle, text and an embedded PNG. The second test covers a gradient
 * whose first stop is not at 0.
 */
using System.Drawing;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Xunit;
using Gdi = Landeno.PhotometrySuite.Gfx.Gdi;

namespace Landeno.Tests.Gfx;

public class GdiTests
{
	[Fact]
	public void J39_GdiDrawsTheSceneIntoABitmap()
	{
		// The factory's styles for the bitmap formats are the ones the raster shapes take.
		var styles = new GfxFactory(GfxFormat.Png);
		// A 200 by 100 pixel canvas, the size checked on the bitmap below.
		var canvas = new Gdi.Viewport(0, 0, 200, 100, 200, 100, RenderingUnit.Pixel);
		// One clip instance is passed to both the rectangle and the first polygon.
		var clip = new Gdi.ClipPath("clip", new Gdi.Circle(30, 30, 25, styles.StrokeAndFillStyle()));
		var gradient = new Gdi.LinearGradient("grad", new List<Tuple<DialColorWrapper, int>> { Tuple.Create(DialColors.Red, 0), Tuple.Create(DialColors.Blue, 100) });
		canvas.Childrens.Add(new Gdi.Rectangle(10, 10, 80, 40, styles.StrokeAndFillStyle(1, DialColors.Black, DialColors.Red), clip));
		canvas.Childrens.Add(new Gdi.Polygon(new[] { new Point2D(50, 5), new Point2D(95, 5), new Point2D(95, 55), new Point2D(50, 55) }, styles.StrokeAndFillStyle(1, DialColors.Black, DialColors.Lime), clip));
		canvas.Childrens.Add(new Gdi.Line(0, 95, 200, 95, styles.StrokeStyle(4, DialColors.Blue, styles.DashArray(8, 4))));
		canvas.Childrens.Add(new Gdi.Polygon(new[] { new Point2D(100, 10), new Point2D(140, 10), new Point2D(140, 50), new Point2D(100, 50) }, styles.StrokeAndFillStyle(0, DialColors.Black, gradient)));
		canvas.Childrens.Add(new Gdi.Polyline(new[] { new Point2D(0, 70), new Point2D(50, 80), new Point2D(90, 70) }, styles.StrokeStyle(1, DialColors.Black)));
		canvas.Childrens.Add(new Gdi.Circle(170, 30, 15, styles.StrokeAndFillStyle(1, DialColors.Black, DialColors.Lime)));
		canvas.Childrens.Add(new Gdi.Text("E < 500 lx", 100, 80, 60, 10, "DejaVu Sans", Color.White, Color.Black));
		canvas.Childrens.Add(new Gdi.Image(180, 60, 16, 16, GfxFactoryTests.GreenPng));

		using var bitmap = (Bitmap)canvas.Transform();

		Assert.Equal((200, 100), (bitmap.Width, bitmap.Height));
		// (30,30) is the clip circle's centre and lies inside the red rectangle.
		Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(30, 30).ToArgb());
		// Both clipped to the circle: the polygon covers the rectangle inside it, and nothing is drawn outside.
		Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(52, 30).ToArgb());
		// (75,30) is inside both clipped shapes but 45 px from the circle's centre, beyond its
		// radius of 25, so it stays fully transparent.
		Assert.Equal(0, bitmap.GetPixel(75, 30).A);
		// The 4 px line at y 95 covers (1,95).
		Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(1, 95).ToArgb());
		Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(170, 30).ToArgb());
		// (188,68) lies in the 16 px green image placed at 180,60.
		Assert.Equal(Color.Lime.ToArgb(), bitmap.GetPixel(188, 68).ToArgb());
		// The gradient runs across the whole device, so the middle is a mix of red and blue.
		var mixed = bitmap.GetPixel(110, 30);
		Assert.True(mixed.R > 60 && mixed.B > 60, mixed.ToString());
		// The strip x 100..159, y 72..87 takes in the text placed at 100,80. It must hold the
		// white pixels and dark opaque pixels of the two colours passed to Gdi.Text.
		var text = Enumerable.Range(100, 60).SelectMany(x => Enumerable.Range(72, 16).Select(y => bitmap.GetPixel(x, y))).ToList();
		Assert.Contains(text, c => c.ToArgb() == Color.White.ToArgb());
		Assert.Contains(text, c => c.A == 255 && c.R < 100 && c.G < 100 && c.B < 100);
	}

	[Fact]
	public void J39_GdiFillsAGradientWhoseFirstStepIsNotAtTheStart()
	{
		var styles = new GfxFactory(GfxFormat.Png);
		var canvas = new Gdi.Viewport(0, 0, 200, 100, 200, 100, RenderingUnit.Pixel);
		// The first stop sits at 20, leaving the span from 0 to 20 without a stop of its own.
		var gradient = new Gdi.LinearGradient("grad", new List<Tuple<DialColorWrapper, int>> { Tuple.Create(DialColors.Red, 20), Tuple.Create(DialColors.Blue, 100) });
		canvas.Childrens.Add(new Gdi.Polygon(new[] { new Point2D(0, 0), new Point2D(200, 0), new Point2D(200, 100), new Point2D(0, 100) }, styles.StrokeAndFillStyle(0, DialColors.Black, gradient)));

		using var bitmap = (Bitmap)canvas.Transform();

		var left = bitmap.GetPixel(3, 50);
		var right = bitmap.GetPixel(196, 50);
		// Even at x 3, before the first stop, the fill is red, and it is blue at the right edge.
		Assert.True(left.R > 200 && left.B < 60, left.ToString());
		Assert.True(right.B > 200 && right.R < 60, right.ToString());
	}
}
