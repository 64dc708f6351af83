using System.Drawing;
using Landeno.Graphics.ImageResizing.Resizers;
using Xunit;

namespace Landeno.Tests.Gfx;

public class ImagingTests
{
	/// <summary>Left half red, right half blue.</summary>
	private static Bitmap Halves(int width, int height)
	{
		var bitmap = new Bitmap(width, height);
		using var g = System.Drawing.Graphics.FromImage(bitmap);
		g.FillRectangle(Brushes.Red, 0, 0, width / 2, height);
		g.FillRectangle(Brushes.Blue, width / 2, 0, width - width / 2, height);
		return bitmap;
	}

	private static void Is(Color expected, Image image, int x, int y) =>
		Assert.Equal(expected.ToArgb(), ((Bitmap)image).GetPixel(x, y).ToArgb());

	[Fact]
	public void J40_FixSizeAndFreeRatioFitTheWholePicture()
	{
		using var original = Halves(400, 200);

		// 300x200 less a border of 10: a 280x180 canvas with the picture scaled to 280x140 in its middle.
		var fixSize = new FixSizeResizer { TargetSize = new Size(300, 200), BorderWidth = 10, BackgroundColor = Color.White }.GetScaledImage(original);
		Assert.Equal(new Size(280, 180), fixSize.Size);
		Is(Color.White, fixSize, 140, 5);
		Is(Color.Red, fixSize, 5, 90);
		Is(Color.Blue, fixSize, 274, 90);

		var freeRatio = new FreeRatioResizer { TargetSize = new Size(200, 200) }.GetScaledImage(original);
		Assert.Equal(new Size(200, 100), freeRatio.Size);
		Is(Color.Red, freeRatio, 10, 50);
		Is(Color.Blue, freeRatio, 190, 50);
	}

	[Fact]
	public void J40_ColumnGridTakesTheWidestFittingSpan()
	{
		using var original = Halves(400, 200);
		var resizer = new ColumnGridResizer { ColumnContentWidth = 100, ColumnSpacing = 20, MaxColumnCount = 4, BorderWidth = 5 };

		// Spans of 100, 220, 340, 460: 340 fits 400, less the border on both sides gives 330.
		Assert.Equal(new Size(330, 165), resizer.GetScaledImage(original).Size);

		resizer.MaxColumnCount = 0;
		Assert.Throws<ArgumentOutOfRangeException>(() => resizer.GetScaledImage(original));
	}

	[Fact]
	public void J40_CutOutCropsFromTheUpperLeftOrCentresOnThePassepartout()
	{
		var resizer = new CutOutResizer { TargetSize = new Size(200, 200), BackgroundColor = Color.White };

		// 800x400 shrinks by the milder 0.5 to 400x200 and loses its right (blue) half.
		using var large = Halves(800, 400);
		var cut = resizer.GetScaledImage(large);
		Assert.Equal(new Size(200, 200), cut.Size);
		Is(Color.Red, cut, 190, 100);

		// A smaller picture is not enlarged but centred on the background.
		using var small = Halves(100, 50);
		var centred = resizer.GetScaledImage(small);
		Assert.Equal(new Size(200, 200), centred.Size);
		Is(Color.White, centred, 10, 10);
		Is(Color.Red, centred, 60, 100);
		Is(Color.Blue, centred, 140, 100);
	}
}
