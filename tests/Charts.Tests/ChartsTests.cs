using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Landeno.PhotometrySuite.Charts;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.LightDistributionChart;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using Landeno.PhotometrySuite.Gfx.Bitmap;
using Landeno.PhotometrySuite.Gfx.Eps;
using Landeno.PhotometrySuite.Gfx.Xaml;
using SkiaSharp;
using Xunit;
using Polygon = Landeno.PhotometrySuite.Charts.Abstractions.GfxBase.Polygon;
using ChartsModule = Landeno.PhotometrySuite.Charts.Module;
using OldGfxFactory = Landeno.PhotometrySuite.Gfx.Factory.GfxFactory;
using OldGfxFormat = Landeno.PhotometrySuite.Gfx.Factory.GfxFormat;

namespace Landeno.Tests.Charts;

/// <summary>
/// The charts are drawn from an EULUMDAT file imported through Import.Module: a rotationally
/// symmetric downlight of 300, 260, 150 cd/klm at gamma 0°, 30°, 60° and nothing from 90° on.
/// </summary>
public class ChartsTests
{
	private static IPhotometryData Import(params int[] intensities)
	{
		var head = "Test\n1\n1\n4\n90\n7\n30\nR-1\nDownlight\nD1\nd.ldt\n2026-12-14\n100\n0\n50\n100\n0\n0\n0\n0\n0\n100\n100\n1\n0\n1\n1\nLED\n1000\n3000\n80\n10\n"
			+ string.Concat(Enumerable.Repeat("0.5\n", 10)) + "0\n90\n180\n270\n0\n30\n60\n90\n120\n150\n180\n";
		var text = head + string.Join("\n", intensities) + "\n";
		var parser = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser();
		// So that a file without flux reaches the charts.
		parser.AllowLuminousFluxZero(true);
		return parser.Parse(new MemoryStream(Encoding.ASCII.GetBytes(text.Replace("\n", "\r\n"))));
	}

	internal static IPhotometryData Downlight() => Import(300, 260, 150, 0, 0, 0, 0);

	/// <summary>One red C0/C180 plane, 3 px wide, on a 400 x 360 canvas.</summary>
	private static T OnePlane<T>(T settings) where T : LdcSettings
	{
		settings.Dimensions = new CanvasSize(400, 360);
		settings.PlaneConfiguration = [new PathSettings(0, 3, DialColors.Red, DialColors.Transparent, new DashStyle(1, 0), LineType.Solid)];
		settings.ShowIntensities = false;
		return settings;
	}

	private static SKBitmap Png(IChart chart) => SKBitmap.Decode(new BitmapRenderer(GfxFormat.PNG).SaveToByteArray(chart));

	private static bool IsRed(SKColor c) => c.Red > 200 && c.Green < 80 && c.Blue < 80;

	private static double Distance(MutablePoint2D p, MutablePoint2D q) => Math.Sqrt(Math.Pow(p.X - q.X, 2) + Math.Pow(p.Y - q.Y, 2));

	[Fact]
	public void J22_PolarLdcChartDrawsTheCurveWhereTheIntensitySays()
	{
		var chart = new PolarLdcChart(Downlight(), OnePlane(new PolarLdcSettings()));
		Assert.True(chart.IsAvailable());
		// Text of a font that is not installed (the default Tahoma) is measured with DejaVu Sans.
		Assert.Equal(Chart.MeasureText("360°", "DejaVu Sans", 10), Chart.MeasureText("360°", "No Such Font", 10));
		Assert.True(Chart.MeasureText("360°", "No Such Font", 10).Width > 10);
		var bitmap = Png(chart);

		Assert.Equal((400, 360), (bitmap.Width, bitmap.Height));
		// The curve runs from C180 gamma 179° through gamma 0° (index 180) to C0 gamma 180°.
		var points = chart.Canvas.Childrens.OfType<Polygon>().Single().Points;
		MutablePoint2D centre = chart.AoI.Centre, g0 = points[180], g15 = points[195], g30 = points[210], g60 = points[240];
		Assert.Equal(centre.X, g0.X);
		Assert.True(g0.Y > centre.Y);
		Assert.Equal(300.0 / 150.0, Distance(g0, centre) / Distance(g60, centre), 1);
		// Between two measured angles the curve is interpolated, not held at the nearest one.
		Assert.InRange(Distance(g15, centre), Distance(g30, centre) + 2, Distance(g0, centre) - 2);
		Assert.True(IsRed(bitmap.GetPixel(g0.X, g0.Y)));
		Assert.True(IsRed(bitmap.GetPixel(g60.X, g60.Y)));
		// Above the centre (gamma 180°) there is no light and no curve.
		Assert.False(IsRed(bitmap.GetPixel(centre.X, centre.Y - 40)));

		// The default C90/C270 plane is drawn dashed, as its legend sample, and C0/C180 solid.
		var planes = new PolarLdcChart(Downlight(), new PolarLdcSettings { Dimensions = new CanvasSize(400, 360) });
		var dashed = Png(planes);
		var outlines = planes.Canvas.Childrens.OfType<Polygon>().ToArray();
		Assert.Equal(new double?[] { null, 8 }, outlines.Select(p => p.StrokeAndFillStyle.DashArray?.Solid));
		// On the picture the dashes leave gaps along the curve.
		var c90 = outlines[1].Points.Where(p => Distance(p, centre) > 20).ToArray();
		Assert.InRange(c90.Count(p => dashed.GetPixel(p.X, p.Y) is { Blue: > 200, Red: < 80 }), c90.Length / 3, c90.Length * 3 / 4);
	}

	[Fact]
	public void J23_CartesianLdcChartDrawsTheCurveWhereTheIntensitySays()
	{
		var chart = new CartesianLdcChart(Downlight(), OnePlane(new CartesianLdcSettings()));
		var bitmap = Png(chart);

		Assert.Equal((400, 360), (bitmap.Width, bitmap.Height));
		// A direct distribution spans -90°..90°: gamma 0° in the middle, gamma 60° two thirds out.
		var points = chart.Canvas.Childrens.OfType<Polygon>().Single().Points;
		int bottom = chart.AoI.Extension.Height, cx = chart.AoI.Centre.X;
		var g0 = points.First(p => p.X == cx && p.Y < bottom);
		var g30 = points.First(p => p.X == cx + (int)Math.Round(30.0 * cx / 90.0));
		var g60 = points.First(p => p.X == cx + (int)Math.Round(60.0 * cx / 90.0));
		// The peak reaches the top of the scale (300 cd/klm), the canvas' first row, under the frame.
		Assert.Equal(0, g0.Y);
		Assert.Equal(300.0 / 260.0, (double)(bottom - g0.Y) / (bottom - g30.Y), 1);
		Assert.Equal(300.0 / 150.0, (double)(bottom - g0.Y) / (bottom - g60.Y), 1);
		Assert.True(IsRed(bitmap.GetPixel(g30.X, g30.Y)));
		Assert.True(IsRed(bitmap.GetPixel(g60.X, g60.Y)));
		Assert.False(IsRed(bitmap.GetPixel(cx / 8, g0.Y)));
	}

	[Fact]
	public void J37_EveryRendererSavesToStreamBytesAndFile()
	{
		var chart = new PolarLdcChart(Downlight(), new PolarLdcSettings { Dimensions = new CanvasSize(300, 280) });
		IRenderer[] renderers = [new BitmapRenderer(GfxFormat.PNG), new BitmapRenderer(GfxFormat.JPEG), new BitmapRenderer(GfxFormat.BMP), new EpsRenderer(), new XamlRenderer()];
		var path = Path.GetTempFileName();
		try
		{
			foreach (var renderer in renderers)
			{
				var stream = new MemoryStream();
				Assert.True(renderer.TrySaveToStream(chart, stream));
				Assert.True(renderer.TrySaveToByteArray(chart, out var bytes));
				Assert.Equal(stream.ToArray(), bytes);
				// The file exists: it is replaced only when asked to.
				Assert.False(renderer.TrySaveToFile(chart, path, false));
				Assert.Throws<ArgumentException>(() => renderer.SaveToFile(chart, path, false));
				Assert.True(renderer.TrySaveToFile(chart, path, true));
				Assert.Equal(bytes.Length, new FileInfo(path).Length);
			}
		}
		finally
		{
			File.Delete(path);
		}

		Assert.Equal((300, 280), (Png(chart).Width, Png(chart).Height));
		Assert.Equal(SKEncodedImageFormat.Jpeg, SKCodec.Create(new MemoryStream(new BitmapRenderer(GfxFormat.JPEG).SaveToByteArray(chart))).EncodedFormat);
		Assert.Equal(SKEncodedImageFormat.Bmp, SKCodec.Create(new MemoryStream(new BitmapRenderer(GfxFormat.BMP).SaveToByteArray(chart))).EncodedFormat);
		Assert.Throws<NotSupportedException>(() => new BitmapRenderer((GfxFormat)7));
	}

	[Fact]
	public void J37_EpsAndXamlAreWellFormed()
	{
		var chart = new PolarLdcChart(Downlight(), new PolarLdcSettings { Dimensions = new CanvasSize(300, 280) });

		var eps = Encoding.UTF8.GetString(new EpsRenderer().SaveToByteArray(chart));
		Assert.StartsWith("%!PS-Adobe-3.0 EPSF-3.0", eps);
		Assert.Contains("%%BoundingBox: 0 0 300 280", eps);
		Assert.EndsWith("gr sp", eps);
		// The dashed C90/C270 plane: dash 8 and gap 4 in the array, phase 0.
		Assert.Contains("[8 4] 0 setdash", eps);
		var tokens = eps.Split([' ', '\n', '\r'], StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(tokens.Count(t => t == "gs"), tokens.Count(t => t == "gr"));

		var xaml = XDocument.Parse(Encoding.UTF8.GetString(new XamlRenderer().SaveToByteArray(chart)));
		XNamespace ns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
		var canvas = xaml.Root!.Element(ns + "Canvas")!;
		Assert.Equal("UserControl", xaml.Root.Name.LocalName);
		Assert.Equal(("300", "280"), ((string)canvas.Attribute("Width"), (string)canvas.Attribute("Height")));
		Assert.NotEmpty(canvas.Elements(ns + "Polygon"));
		Assert.Contains(canvas.Elements(ns + "TextBlock"), t => (string)t.Attribute("Text") == "cd/klm");
	}

	[Fact]
	public void J37_AChartWithoutLuminaireFluxGivesItsMessageAndException()
	{
		var data = Import(0, 0, 0, 0, 0, 0, 0);
		var polar = new PolarLdcChart(data, new PolarLdcSettings());
		var cartesian = new CartesianLdcChart(data, new CartesianLdcSettings());

		Assert.False(polar.IsAvailable());
		Assert.False(cartesian.IsAvailable());
		Assert.Equal([MessageType.Warning, MessageType.Info], data.MsgHandler.Messages.Select(m => m.MessageType));
		Assert.All(data.MsgHandler.Messages, m => Assert.Equal("The luminaire flux is zero.", m.Message));
		var e = Assert.Throws<PolarLdcChartRenderingException>(polar.ValidateAndThrow);
		Assert.IsType<LuminaireFluxIsZeroException>(e.InnerException);
		Assert.IsType<LuminaireFluxIsZeroException>(Assert.Throws<CartesianLdcChartRenderingException>(cartesian.ValidateAndThrow).InnerException);
		// Allowed to draw empty, the chart is available; the message is still sent.
		Assert.True(new PolarLdcChart(data, new PolarLdcSettings { DoCreateEmptyChartWhenLuminaireFluxIsZero = true }).IsAvailable());
		Assert.Equal(3, data.MsgHandler.Messages.Count);
		// A failing Create makes the Try forms return false.
		Assert.False(new EpsRenderer().TrySaveToByteArray(new PolarLdcChart(data, new PolarLdcSettings { PlaneConfiguration = [] }), out var bytes));
		Assert.Null(bytes);
	}

	[Fact]
	public void J38_OldChartEntryGivesPngBytesForTheCallersSettings()
	{
		var png = new OldGfxFactory { GfxFormat = OldGfxFormat.Png };
		SKBitmap Render(IPolarLdcSettings settings) =>
			SKBitmap.Decode(png.SaveToByteArray(ChartsModule.Charts.CreatePolarLdcChart(Downlight(), settings).Create(OldGfxFormat.Png)));

		// PdfStandardDocument: light grey cross lines, no frame, 13 pt fonts.
		var pdf = ChartsModule.ChartSettings.CreateForPolarLdc();
		pdf.CrossLineColor = (SKColorWrapper)new SKColor(211, 211, 211);
		pdf.DrawFrame = false;
		pdf.FontSizeHugeInPt = pdf.FontSizeNormalInPt = pdf.FontSizeSmallInPt = 13;
		var pdfChart = Render(pdf);
		Assert.Equal((600, 600), (pdfChart.Width, pdfChart.Height));
		// The vertical cross line through the centre is light grey, antialiased across two columns:
		// on white it gives 233 (the default grey cross line gives 191).
		int LightGrey(SKBitmap b) => Enumerable.Range(0, b.Height).Count(y => b.GetPixel(299, y) is var c && c.Red == c.Green && c.Red is > 225 and < 240);
		Assert.True(LightGrey(pdfChart) > 100);
		Assert.True(LightGrey(Render(ChartsModule.ChartSettings.CreateForPolarLdc())) < 10);

		// Landeno.Fennorix.Catalogue.Services: a square of the asked size, no border, only the curves.
		var service = ChartsModule.ChartSettings.CreateForPolarLdc();
		service.Dimensions = new CanvasSize(128, 128);
		service.FrameWidth = 0;
		service.ShowPlanesLegend = service.ShowLegend = service.ShowAngles = service.ShowIntensities = false;
		Assert.Equal((128, 128), (Render(service).Width, Render(service).Height));

		// PdfDocument.StructureArticle: a large chart with its own flux.
		var sheet = ChartsModule.ChartSettings.CreateForPolarLdc();
		sheet.DrawFrame = false;
		sheet.Dimensions = new CanvasSize(1500, 1500);
		sheet.DoAutoscaleFontSizeAndLineThickness = true;
		sheet.OtherFlux = 2000;
		Assert.Equal(1500, Render(sheet).Width);

		// Vector formats give no bitmap.
		Assert.Throws<NotSupportedException>(() => ChartsModule.Charts.CreatePolarLdcChart(Downlight(), pdf).Create(OldGfxFormat.Eps));
	}
}
