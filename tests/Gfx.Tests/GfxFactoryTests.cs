/*
 * Tests that draw one scene through GfxFactory in each output format and check the result. SVG and
 * XAML are parsed as XML, EPS is matched as PostScript text, and PNG, BMP and JPEG are decoded
 * with SkiaSharp and sampled. Markup and EPS are built under de-DE, whose decimal comma would show
 * up if numbers were formatted by culture. The last test covers the format-specific branches of
 * the factory.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Gfx.Factory;
using Landeno.PhotometrySuite.Gfx.Interface;
using Landeno.PhotometrySuite.Gfx.Interface.Base;
using SkiaSharp;
using Xunit;

namespace Landeno.Tests.Gfx;

public class GfxFactoryTests
{
	/// <summary>
	/// A 16 by 16 all-lime PNG, also used by GdiTests as image data.
	/// </summary>
	internal static readonly byte[] GreenPng = MakePng();

	private static byte[] MakePng()
	{
		using var bitmap = new SKBitmap(16, 16);
		bitmap.Erase(SKColors.Lime);
		using var image = SKImage.FromBitmap(bitmap);
		using var data = image.Encode(SKEncodedImageFormat.Png, 100);
		return data.ToArray();
	}

	private static Point2D P(double x, double y) => new(x, y);

	/// <summary>
	/// Rectangle clipped to a circle of radius 25 at 30,30, dashed line at y 95 (width 4), gradient polygon 100..140, polyline,
	/// lime circle at 170,30, text, green image at 180,60.
	/// </summary>
	private static IViewport Scene(GfxFactory gfx)
	{
		// The canvas is 200 by 100 pixels, the size the bitmap tests decode.
		var canvas = gfx.Viewport(200, 100, 200, 100, RenderingUnit.Pixel, 0, 0);
		var gradient = gfx.LinearGradient("grad", new List<Tuple<DialColorWrapper, int>> { Tuple.Create(DialColors.Red, 0), Tuple.Create(DialColors.Blue, 100) });
		// The gradient is registered in Definitions so the markup can refer to it by its id:
		// "url(#grad)" in SVG, a StaticResource key in XAML.
		canvas.Definitions.Add(gradient);
		var clip = gfx.ClipPath("clip", gfx.Circle(30, 30, 25, gfx.StrokeAndFillStyle()));
		canvas.Childrens.Add(gfx.Rectangle(10, 10, 80, 40, gfx.StrokeAndFillStyle(1.5, DialColors.Black, DialColors.Red), clip));
		canvas.Childrens.Add(gfx.Line(0, 95, 200, 95, gfx.StrokeStyle(4, DialColors.Blue, gfx.DashArray(8, 4))));
		canvas.Childrens.Add(gfx.Polygon(new[] { P(100, 10), P(140, 10), P(140, 50), P(100, 50) }, gfx.StrokeAndFillStyle(0, DialColors.Black, gradient)));
		// 80.5 checks that a fractional coordinate keeps its point under de-DE.
		canvas.Childrens.Add(gfx.Polyline(new[] { P(0, 70), P(50, 80.5), P(90, 70) }, gfx.StrokeStyle(1, DialColors.Black)));
		canvas.Childrens.Add(gfx.Circle(170, 30, 15, gfx.StrokeAndFillStyle(1, DialColors.Black, DialColors.Lime)));
		canvas.Childrens.Add(gfx.Text("E < 500 lx", 100, 75, 60, new TextStyle { FontSize = 10.5, FontName = "DejaVu Sans" }));
		canvas.Childrens.Add(gfx.Image(180, 60, 16, 16, GreenPng));
		return canvas;
	}

	/// <summary>
	/// Sets the current culture to de-DE for the run and restores the previous culture in finally,
	/// even if run throws.
	/// </summary>
	private static T InCommaCulture<T>(Func<T> run)
	{
		var culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { return run(); }
		finally { CultureInfo.CurrentCulture = culture; }
	}

	private static XDocument Markup(GfxFormat format)
	{
		var gfx = new GfxFactory(format);
		var bytes = InCommaCulture(() => gfx.SaveToByteArray((string)Scene(gfx).Transform()));
		// The saved markup must begin with the UTF-8 byte order mark.
		Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, bytes.Take(3));
		return XDocument.Load(new MemoryStream(bytes));
	}

	[Fact]
	public void J39_SvgHoldsTheScene()
	{
		var svg = Markup(GfxFormat.Svg);
		XNamespace ns = "http://www.w3.org/2000/svg";
		// The clipped rectangle is picked out by its width of 80.
		var rect = svg.Descendants(ns + "rect").Single(r => (string)r.Attribute("width") == "80");
		Assert.Equal("url(#clip)", (string)rect.Attribute("clip-path"));
		Assert.Equal("1.5", (string)rect.Attribute("stroke-width"));
		Assert.Equal("#FF0000", (string)rect.Attribute("fill"));
		Assert.Equal("25", (string)svg.Descendants(ns + "clipPath").Single(c => (string)c.Attribute("id") == "clip").Element(ns + "circle").Attribute("r"));
		Assert.Equal("8,4", (string)svg.Descendants(ns + "line").Single().Attribute("stroke-dasharray"));
		Assert.Equal("url(#grad)", (string)svg.Descendants(ns + "polygon").Single().Attribute("fill"));
		Assert.Equal(2, svg.Descendants(ns + "linearGradient").Single(g => (string)g.Attribute("id") == "grad").Elements(ns + "stop").Count());
		Assert.Equal("0,70 50,80.5 90,70", (string)svg.Descendants(ns + "polyline").Single().Attribute("points"));
		// Only one circle carries a fill attribute, the lime one with radius 15. The clip circle
		// is checked separately above.
		Assert.Equal("15", (string)svg.Descendants(ns + "circle").Single(c => c.Attribute("fill") != null).Attribute("r"));
		var text = svg.Descendants(ns + "text").Single();
		// The text keeps its "<" once parsed, and the size 10.5 is written in pt.
		Assert.Equal(("E < 500 lx", "10.5pt"), (text.Value, (string)text.Attribute("font-size")));
		// The PNG is embedded inline as a base64 data URI in xlink:href.
		Assert.StartsWith("data:image/png;base64,", (string)svg.Descendants(ns + "image").Single().Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")));
	}

	[Fact]
	public void J39_XamlHoldsTheScene()
	{
		var xaml = Markup(GfxFormat.Xaml);
		XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
		var canvas = xaml.Root.Element(ns + "Canvas");
		// The gradient becomes a resource keyed "grad" through x:Key.
		Assert.Equal("grad", (string)canvas.Descendants(ns + "LinearGradientBrush").Single().Attribute(XName.Get("Key", "http://schemas.microsoft.com/winfx/2006/xaml")));
		Assert.Equal("1.5", (string)canvas.Elements(ns + "Rectangle").Single(r => (string)r.Attribute("Width") == "80").Attribute("StrokeThickness"));
		Assert.Equal("8,4", (string)canvas.Element(ns + "Line").Attribute("StrokeDashArray"));
		Assert.Equal("{StaticResource grad}", (string)canvas.Element(ns + "Polygon").Attribute("Fill"));
		Assert.Equal("0,70 50,80.5 90,70", ((string)canvas.Element(ns + "Polyline").Attribute("Points")).Trim());
		// An Ellipse of width 30 is the diameter of the radius-15 circle.
		Assert.Equal("30", (string)canvas.Element(ns + "Ellipse").Attribute("Width"));
		Assert.Equal(("E < 500 lx", "10.5pt"), ((string)canvas.Element(ns + "TextBlock").Attribute("Text"), (string)canvas.Element(ns + "TextBlock").Attribute("FontSize")));
		Assert.Single(canvas.Elements(ns + "Image"));
	}

	[Fact]
	public void J39_EpsHoldsTheOperatorsWithInvariantNumbers()
	{
		var gfx = new GfxFactory(GfxFormat.Eps);
		var eps = InCommaCulture(() => (string)Scene(gfx).Transform());
		Assert.StartsWith("%!PS-Adobe-3.0 EPSF-3.0", eps);
		Assert.Contains("%%BoundingBox: 0 0 200 100", eps);
		// Whitespace is collapsed to single spaces, so line breaks in the output do not affect the
		// matches.
		var ps = Regex.Replace(eps, @"\s+", " ");
		// EPS flips the y axis with y' = 100 − y: the clip circle at 30,30 becomes 30 70, and the
		// rectangle's corner at 10,10 becomes 10 90. The fill and the stroke are each wrapped in
		// gs/gr inside the clip.
		Assert.Contains("gs 30 70 25 0 360 arc cp gs stroke gr clip gs 0 40 -80 0 0 -40 80 0 10 90 rectangle gs 1 0 0 srgb fi gr 0 0 0 srgb 1.5 slw sk gr", ps);
		// The line at y 95 becomes y 5, and the dash array 8,4 becomes [8 4].
		Assert.Contains("gs 200 5 0 5 line 0 0 1 srgb 4 slw [8 4] 0 setdash sk gr", ps);
		Assert.Contains("gs 100 90 npmt 140 90 lto 140 50 lto 100 50 lto cp 0 0 0 srgb 0 slw sk gr", ps);
		// The polyline point 50,80.5 becomes 50 19.5 under the same flip.
		Assert.Contains("gs 0 30 npmt 50 19.5 lto 90 30 lto 0 0 0 srgb 1 slw sk gr", ps);
		Assert.Contains("gs np 170 70 15 0 360 arc cp gs 0 1 0 srgb fi gr 0 0 0 srgb 1 slw sk gr", ps);
		Assert.Contains("gs 0 0 0 srgb /HelveticaIL1 10.5 sf 100 21 npmt (E < 500 lx) s gr", ps);
		Assert.EndsWith("gr sp", eps);
		// No digit–comma–digit anywhere proves that numbers are written in the invariant culture
		// despite de-DE.
		Assert.DoesNotMatch(new Regex(@"\d,\d"), eps);

		var file = Path.GetTempFileName();
		// GetTempFileName has already created the file. With false as the third argument the save
		// reports false; with true it writes the file, and the file reads back unchanged as ASCII.
		Assert.False(gfx.SaveToFile(eps, file, false));
		Assert.True(gfx.SaveToFile(eps, file, true));
		Assert.Equal(eps, File.ReadAllText(file, Encoding.ASCII));
		File.Delete(file);
	}

	/// <summary>
	/// Lossless formats must match exactly. JPEG may drift by up to 40 per channel.
	/// </summary>
	[Theory]
	[InlineData(GfxFormat.Png, SKEncodedImageFormat.Png, 0)]
	[InlineData(GfxFormat.Bmp, SKEncodedImageFormat.Bmp, 0)]
	[InlineData(GfxFormat.Jpeg, SKEncodedImageFormat.Jpeg, 40)]
	public void J39_BitmapFormatsDecodeWithTheDrawnPixels(GfxFormat format, SKEncodedImageFormat encoded, int tolerance)
	{
		var gfx = new GfxFactory(format);
		var bytes = gfx.SaveToByteArray(new BitmapWrapper(Scene(gfx).Transform()));

		// The codec reports the container format that was actually written.
		using var codec = SKCodec.Create(new SKMemoryStream(bytes));
		Assert.Equal(encoded, codec.EncodedFormat);
		using var bitmap = SKBitmap.Decode(bytes);
		Assert.Equal((200, 100), (bitmap.Width, bitmap.Height));
		void Near(SKColor expected, int x, int y)
		{
			var c = bitmap.GetPixel(x, y);
			Assert.True(Math.Abs(c.Red - expected.Red) <= tolerance && Math.Abs(c.Green - expected.Green) <= tolerance
				&& Math.Abs(c.Blue - expected.Blue) <= tolerance, $"{format} ({x},{y}) is {c}, not {expected}");
		}
		Near(SKColors.Red, 30, 30);
		Near(SKColors.Lime, 170, 30);
		Near(SKColors.Lime, 188, 68);
		Near(SKColors.Blue, 1, 95);
		// (75,30) lies outside the clip circle, so it must not be red.
		Assert.NotEqual(SKColors.Red, bitmap.GetPixel(75, 30));
		// Across the polygon at x 100..140, the left edge is red and the right edge is blue.
		Assert.True(bitmap.GetPixel(102, 30).Red > 200 && bitmap.GetPixel(138, 30).Blue > 200);
	}

	[Fact]
	public void J39_BitmapFillsRectanglesAndCirclesWithTheirGradient()
	{
		var gfx = new GfxFactory(GfxFormat.Png);
		var canvas = gfx.Viewport(200, 100, 200, 100, RenderingUnit.Pixel, 0, 0);
		var gradient = gfx.LinearGradient("grad", new List<Tuple<DialColorWrapper, int>> { Tuple.Create(DialColors.Red, 0), Tuple.Create(DialColors.Blue, 100) });
		// No fill colour: the gradient alone paints, from red on the left to blue on the right.
		var style = gfx.StrokeAndFillStyle(0, DialColors.Black, gradient);
		canvas.Childrens.Add(gfx.Rectangle(10, 10, 80, 40, style));
		canvas.Childrens.Add(gfx.Circle(150, 30, 20, style));

		using var bitmap = SKBitmap.Decode(gfx.SaveToByteArray(new BitmapWrapper(canvas.Transform())));
		// Rectangle (x 10..90) and circle (x 130..170) each run red to blue across their own
		// width, so here the gradient follows each shape's bounds.
		Assert.True(bitmap.GetPixel(12, 30).Red > 200 && bitmap.GetPixel(88, 30).Blue > 200, $"{bitmap.GetPixel(12, 30)} {bitmap.GetPixel(88, 30)}");
		Assert.True(bitmap.GetPixel(132, 30).Red > 200 && bitmap.GetPixel(168, 30).Blue > 200, $"{bitmap.GetPixel(132, 30)} {bitmap.GetPixel(168, 30)}");
	}

	[Fact]
	public void J39_FormatBranches()
	{
		// Bitmap saving takes only the raster formats; markup saving writes nothing for them.
		Assert.Throws<InvalidOperationException>(() => new GfxFactory(GfxFormat.Svg).SaveToByteArray(new BitmapWrapper(new SKBitmap(1, 1))));
		Assert.Empty(new GfxFactory(GfxFormat.Png).SaveToByteArray("<svg/>"));
		// Some shape kinds yield null in some formats: a XAML clip path and an EPS group.
		Assert.Null(new GfxFactory(GfxFormat.Xaml).ClipPath("c", null));
		Assert.Null(new GfxFactory(GfxFormat.Eps).Group(new IDrawable[0]));

		var svg = new GfxFactory(GfxFormat.Svg);
		var canvas = svg.Viewport();
		// The attribute text is passed as a raw string and appears as a transform attribute on the
		// SVG g element, which holds the circle with radius 3.
		canvas.Childrens.Add(svg.Group(new IDrawable[] { svg.Circle(1, 2, 3, svg.StrokeAndFillStyle()) }, "transform='translate(5,5)'"));
		XNamespace ns = "http://www.w3.org/2000/svg";
		var group = XDocument.Parse((string)canvas.Transform()).Descendants(ns + "g").Single(g => g.Attribute("transform") != null);
		Assert.Equal("3", (string)group.Element(ns + "circle").Attribute("r"));
	}
}
