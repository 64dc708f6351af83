/*
 * Tests the photometric charts end to end, starting from the parsed panel distribution. Each test
 * builds a chart or table, renders it to PNG through `BitmapRenderer` and decodes it with
 * SkiaSharp. It then checks the chart in two ways: the `Text` items left on the chart canvas, and
 * the count of pixels of a colour class. Tables written as xlsx are read back cell by cell through
 * `ReadXlsx`. The emergency and error tests also check `IsAvailable` and the exceptions raised by
 * `ValidateAndThrow`.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Landeno.ExcelLibrary.CellReading;
using Landeno.ExcelLibrary.Conversions;
using Landeno.ExcelLibrary.Modeling;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.CIE.Utilization;
using Landeno.PhotometrySuite.Charts;
using Landeno.PhotometrySuite.Charts.Abstractions.Enums;
using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Models;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Charts.DataInterface;
using Landeno.PhotometrySuite.Charts.GlareRatingChart;
using Landeno.PhotometrySuite.Charts.Isolux;
using Landeno.PhotometrySuite.Charts.Utilization;
using Landeno.PhotometrySuite.Core.DataInterface;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Gfx.Bitmap;
using SkiaSharp;
using Xunit;
using AnalyticsModule = Landeno.PhotometrySuite.Analytics.Module;
using DataTableFactory9 = Landeno.PhotometrySuite.Charts.DataTable.Factory.DataTableFactory;
using DataTableFormat9 = Landeno.PhotometrySuite.Charts.DataTable.Factory.DataTableFormat;
using Line = Landeno.PhotometrySuite.Charts.Abstractions.GfxBase.Line;
using Circle = Landeno.PhotometrySuite.Charts.Abstractions.GfxBase.Circle;
using Polygon = Landeno.PhotometrySuite.Charts.Abstractions.GfxBase.Polygon;
using Text = Landeno.PhotometrySuite.Charts.Abstractions.GfxBase.Text;

namespace Landeno.Tests.Charts2;

/// <summary>
/// The charts are drawn from Data/panel.ldt imported through Import.Module: a 600 mm panel (3000 lm,
/// LOR 80 %, C0-C180 symmetry) with I = 300·f(C)·cos(γ)^1.4 cd/klm below the horizon and nothing above;
/// f is 1 in C0 and 0.75 in C90.
/// </summary>
public class Charts2Tests
{
	/// <summary>
	/// The file is parsed again on every call, so no test shares a mutable data object with
	/// another.
	/// </summary>
	private static IPhotometryData Panel() =>
		Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser().Parse(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "panel.ldt"));

	/// <summary>The panel file with every intensity set to the given value.</summary>
	private static IPhotometryData PanelWithIntensity(double value)
	{
		// The first 103 lines are kept as they are, and every line after them is replaced by the
		// given value written with the invariant culture.
		var lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "panel.ldt"));
		var text = string.Join("\r\n", lines.Take(103).Concat(lines.Skip(103).Select(_ => value.ToString(System.Globalization.CultureInfo.InvariantCulture)))) + "\r\n";
		var parser = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser();
		// So that a dark distribution reaches the charts.
		parser.AllowLuminousFluxZero(true);
		return parser.Parse(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(text)));
	}

	/// <summary>
	/// Renders the chart to PNG bytes and decodes them, which also creates the chart's canvas
	/// children that `Texts` reads.
	/// </summary>
	private static SKBitmap Png(IChart chart) => SKBitmap.Decode(new BitmapRenderer(GfxFormat.PNG).SaveToByteArray(chart));

	/// <summary>
	/// Only direct children of the canvas that are `Text` items are collected.
	/// </summary>
	private static string[] Texts(IChart chart) => chart.Canvas.Childrens.OfType<Text>().Select(t => t.Content).ToArray();

	/// <summary>
	/// Visits every pixel once, so the cost is width × height calls to `match`.
	/// </summary>
	private static int Count(SKBitmap bitmap, Func<SKColor, bool> match)
	{
		var n = 0;
		for (var y = 0; y < bitmap.Height; y++)
			for (var x = 0; x < bitmap.Width; x++)
				if (match(bitmap.GetPixel(x, y))) n++;
		return n;
	}

	/// <summary>
	/// The three colour classes use fixed thresholds: red or blue above 200 with the other two
	/// channels below 90, or dark when all channels are below 100. Anti-aliased edge pixels may
	/// fall outside a class.
	/// </summary>
	private static bool IsRed(SKColor c) => c.Red > 200 && c.Green < 90 && c.Blue < 90;

	private static bool IsBlue(SKColor c) => c.Blue > 200 && c.Red < 90 && c.Green < 90;

	private static bool IsDark(SKColor c) => c.Red < 100 && c.Green < 100 && c.Blue < 100;

	[Fact]
	public void J24_ConeChartDrawsConesWithTheBeamAnglesAndCosineCubedIlluminances()
	{
		var data = Panel();
		var chart = new ConeChart(data, new ConeChartSettings { Dimensions = new CanvasSize(500, 500), Height = 5, StepCount = 5 });
		Assert.True(chart.IsAvailable());
		var bitmap = Png(chart);
		var texts = Texts(chart);
		Assert.True(data.Calculations.TryGetBeamAngleForCPlane(0, out var beam0, LdcType.Direct));
		// `F1` follows the current culture, so a decimal comma is swapped for a point before
		// comparing with the chart's text.
		Assert.Contains(texts, t => t.StartsWith("C0/C180") && t.Contains($"{beam0:F1}°".Replace(',', '.')));
		Assert.Contains(texts, t => t.StartsWith("C90/C270"));
		// Below the luminaire: E = I(0°) / h², 300 cd/klm × 3 klm = 900 cd: 900 lx at 1 m, 36 lx at 5 m.
		Assert.Contains("900", texts);
		Assert.Contains("36", texts);
		// The pixel counts are lower bounds only. They check that the red and blue elements were
		// actually drawn.
		Assert.True(Count(bitmap, IsRed) > 50);
		Assert.True(Count(bitmap, IsBlue) > 20);
	}

	[Fact]
	public void J25_IsoluxChartTracesMarchingSquaresContoursOfTheGridIlluminance()
	{
		var grid = new CalculationGrid(2, 2, 3, 3);
		// A peak of 10 in the middle, 0 elsewhere: the 5 lx line cuts each cell once, halfway.
		grid.Values[4] = 10;
		var segments = new MarchingSquares(grid).CalculateLineElements(5);
		Assert.Equal(4, segments.Count);
		// Every endpoint lies at Manhattan distance 0.5 from the centre (1, 1), such as (1.5, 1)
		// or (1, 0.5). The four segments therefore form a diamond around the peak.
		Assert.All(segments.SelectMany(s => s), p => Assert.Equal(0.5, Math.Abs(p.X - 1) + Math.Abs(p.Y - 1), 6));

		var settings = new IsoluxChartSettings { Dimensions = new CanvasSize(500, 500) };
		var chart = new IsoluxChart(Panel(), settings);
		Assert.True(chart.IsAvailable());
		var bitmap = Png(chart);
		// Three default levels are found from the grid and drawn black, blue and red.
		Assert.Equal(3, settings.IlluminanceThresholdValues.Count);
		var lines = chart.Canvas.Childrens.OfType<Line>().Select(l => l.StrokeStyle.StrokeColor).ToList();
		// The stroke colours are matched exactly, unlike the looser pixel thresholds.
		Assert.Contains(lines, c => c.Red == 255 && c.Green == 0 && c.Blue == 0);
		Assert.Contains(lines, c => c.Red == 0 && c.Green == 0 && c.Blue == 255);
		Assert.True(Count(bitmap, IsRed) > 0);
		Assert.Contains(Texts(chart), t => t.StartsWith("Light center height"));
	}

	[Fact]
	public void J26_LuminanceChartAndItsXlsxTable()
	{
		var data = Panel();
		var chart = new LuminanceChart(data, new LuminanceChartSettings { Dimensions = new CanvasSize(500, 500) });
		Assert.True(chart.IsAvailable());
		var bitmap = Png(chart);
		Assert.True(Count(bitmap, IsRed) > 100);
		Assert.True(Count(bitmap, IsBlue) > 100);

		// The Excel table comes back as a `MemoryStream`, and its bytes are read back with
		// `ReadXlsx`.
		var stream = (MemoryStream)chart.Create(DataTableFormat.Excel);
		var leo = data.ReadModel.Leos.First();
		// The same luminance is computed directly at C0, G65 with hyperbolic interpolation, to
		// compare with cell B2.
		var expected = data.Calculations.GetLuminance(leo, Landeno.PhotometrySuite.Core.Enums.InterpolationType.Hyperbolical, 0, 65, leo.Photometry.TotalFlux);
		Assert.True(expected > 0);
		// One row per curve (G65, G75, G85), one column per C angle, the luminance in cd/m².
		var cells = ReadXlsx(stream.ToArray(), "A2", "B1", "A4", "B2");
		Assert.Equal(new[] { "G65", "C0", "G85" }, cells.Take(3));
		Assert.Equal(expected, double.Parse(cells[3], System.Globalization.CultureInfo.InvariantCulture), 6);
	}

	private static string[] ReadXlsx(byte[] xlsx, params string[] addresses)
	{
		var converter = new RepresentationConverter();
		var reader = new CellReader(new CellReaderServices(converter), converter);
		using var document = SpreadsheetDocument.Open(new MemoryStream(xlsx), false);
		var model = new ExcelLibraryModel { SpreadsheetDocument = document };
		model.CurrentWorksheet = converter.WorksheetFromWorksheetName("Results", model);
		return addresses.Select(a => reader.TryGetCellValue(a, out var v, model) ? v : "<none>").ToArray();
	}

	[Fact]
	public void J27_UgrTablesPrintTheComputedValues()
	{
		var data = Panel();
		var ugr = AnalyticsModule.CreateUgrCalculator(data, UgrShr.Shr025, 0);
		// Only the crosswise values are checked here.
		var row = ugr.GetUgrTableResults().UgrValues[ViewDirection.Crosswise];
		foreach (IChart chart in new IChart[] { new UgrTableChart(data, new UgrTableSettings { Dimensions = new CanvasSize(600, 800) }, ugr), new UgrTableChartV2(data, new UgrTableSettings { Dimensions = new CanvasSize(600, 800) }, ugr) })
		{
			Assert.True(chart.IsAvailable());
			var bitmap = Png(chart);
			var texts = Texts(chart);
			// Every crosswise and endwise value of the first room size, and the room sizes in H.
			Assert.All(row.Take(5), v => Assert.Contains(texts, t => t == $"{v:F1}".Replace(',', '.')));
			// The crosswise block comes first, under its heading, in both layouts.
			Assert.Equal($"{row[0]:F1}".Replace(',', '.'), texts.First(t => System.Text.RegularExpressions.Regex.IsMatch(t, @"^\d+\.\d$")));
			Assert.Contains("2H", texts);
			Assert.DoesNotContain(texts, t => t.EndsWith("Bottom"));
			Assert.True(Count(bitmap, IsDark) > 1000);
		}
		// The first table's styles are kept apart: the title is bold and larger than the values.
		var v1 = new UgrTableChart(data, new UgrTableSettings(), ugr);
		// `Create()` fills the canvas without rendering, so the text styles can be read directly.
		v1.Create();
		var all = v1.Canvas.Childrens.OfType<Text>().ToList();
		var title = all.First(t => t.Content == new UgrTableSettings().TextForHeader);
		Assert.Equal(FontWeight.Bold, title.FontWeight);
		// The last text with a point and no space is taken to be a value cell.
		Assert.True(title.FontSize > all.Last(t => t.Content.Contains('.') && !t.Content.Contains(' ')).FontSize);
	}

	[Fact]
	public void J28_EmergencySpacingTables2019And2025()
	{
		var heights = new List<double> { 2.5, 3, 4 };
		var method = AnalyticsModule.CreateEmergencySpacingTableMethodV2();
		// The expected distances come from the same method object that the tables use, so both
		// sides compute the same way.
		var distances = method.CalculateEmergencyDistancesDinEn1838_2019(new Landeno.PhotometrySuite.Core.Models.PhotometryData(Panel()), heights.ToArray(), 1, 0.5, 40, 2);
		foreach (var isV2 in new[] { false, true })
		{
			var settings = new EmergencySpacingTableSettings { Dimensions = new CanvasSize(600, 500), LuminaireMountingHeights = heights };
			IChart chart = isV2 ? new EmergencySpacingTableV2(Panel(), settings, method) : new EmergencySpacingTable(Panel(), settings, method);
			Assert.True(chart.IsAvailable());
			var bitmap = Png(chart);
			var texts = Texts(chart);
			Assert.Contains(texts, t => t.StartsWith("Spacing table for escape routes"));
			// "3" is the label of the middle mounting height.
			Assert.Contains("3", texts);
			Assert.True(Count(bitmap, IsDark) > 500);
			if (!isV2)
				Assert.Contains(Math.Round(distances[1].DistanceAxialAxial, 2).ToString(System.Globalization.CultureInfo.CurrentCulture), texts);
		}
	}

	[Fact]
	public void J28_AntiPanicTableRowsKeepTheOrderOfTheGivenHeights()
	{
		// Heights given high to low: each row shows the distances computed for its own height.
		var heights = new List<double> { 4, 2.5 };
		var method = AnalyticsModule.CreateEmergencySpacingTableMethodV2();
		foreach (var isV2 in new[] { false, true })
		{
			var settings = new EmergencySpacingTableSettings { Dimensions = new CanvasSize(600, 500), LuminaireMountingHeights = heights, IsEscapeRoute = false };
			var p = settings.SpacingTableInputParams;
			var expected = method.CalculateAntiPanicDistancesDinEn1838(Panel(), heights.ToArray(), p.EMinCenterLine, p.MaxDiversity);
			// The two heights must give different distances, otherwise swapped rows would still
			// pass.
			Assert.NotEqual(expected[0].DistanceAxialAxial, expected[1].DistanceAxialAxial);
			IChart chart = isV2 ? new EmergencySpacingTableV2(Panel(), settings, method) : new EmergencySpacingTable(Panel(), settings, method);
			Png(chart);
			var texts = Texts(chart);
			// Labels use the current culture, so 2.5 may be written with a decimal comma.
			var labels = heights.Select(h => h.ToString(System.Globalization.CultureInfo.CurrentCulture)).ToArray();
			// Each row is five texts: the height, then the wall and the luminaire distance along the route, ...
			var first = Enumerable.Range(0, texts.Length - 5).Single(j => texts[j] == labels[0] && texts[j + 5] == labels[1]);
			for (var i = 0; i < heights.Count; i++)
				Assert.Equal(Math.Round(expected[i].DistanceAxialAxial, 2).ToString(System.Globalization.CultureInfo.CurrentCulture), texts[first + 5 * i + 2]);
		}
	}

	[Fact]
	public void J29_LightDistributionDataTableListsTheIntensities()
	{
		var settings = new LightDistributionDataTableSettings { CIncrement = 45, GIncrement = 15 };
		var chart = new LightDistributionDataTableChart(Panel(), settings);
		var bitmap = Png(chart);
		// The calculator sized the canvas and the cells from the texts.
		Assert.True(settings.CellWidth > 0 && settings.CellHeight > 0);
		Assert.Equal((settings.Dimensions.Width, settings.Dimensions.Height), (bitmap.Width, bitmap.Height));
		var texts = Texts(chart);
		// "300" is the C0 intensity at γ 0 in cd/klm, and "C90°" is a column header at the 45° C
		// step.
		Assert.Contains("300", texts);
		Assert.Contains("C90°", texts);
		Assert.True(Count(bitmap, IsDark) > 300);
	}

	/// <summary>
	/// The four rating values face 0°, 90°, 180° and 270°, and `max` sits at 90°. The critical
	/// value is 45.
	/// </summary>
	private static GlareRatingObserverData Observer(int x, int y, double max) => new()
	{
		Position = new MutablePoint2D(x, y),
		CriticalValue = 45,
		GlareRatingCalcResult = new GlareRatingCalcResult
		{
			GlareRatingValues = [20, max, 30, 25],
			Directions = [0, Math.PI / 2, Math.PI, 1.5 * Math.PI]
		}
	};

	[Fact]
	public void J34_GlareRatingPointAndGridCharts()
	{
		var point = new GlareRatingPointChart(new GlareRatingPointChartSettings { Observer = Observer(0, 0, 50), Center = new MutablePoint2D(150, 150) });
		var bitmap = Png(point);
		// The larger side of the point chart is 600 pixels, whatever the centre given.
		Assert.Equal(600, Math.Max(bitmap.Width, bitmap.Height));
		var texts = Texts(point);
		// The maximum in the badge, the angle labels, and the class circles below the critical value.
		Assert.Contains("50", texts);
		Assert.Contains("90°", texts);
		Assert.Contains("25", texts);
		Assert.True(Count(bitmap, IsRed) > 20);

		var grid = new GlareRatingGridChart(new GlareRatingGridChartSettings { Observers = [Observer(100, 100, 40), Observer(400, 100, 35)], Width = 500, Height = 300 });
		Png(grid);
		Assert.Contains("40", Texts(grid));
		Assert.Contains("35", Texts(grid));
		// Exactly one four-cornered polygon must appear across both observers.
		Assert.Single(grid.Canvas.Childrens.OfType<Polygon>(), p => p.Points.Length == 4);
	}

	[Fact]
	public void J35_RoomViewsWithDimensioning()
	{
		var data = Panel();
		// A 6 × 4 m room with a 3 × 2 field gives six luminaires.
		var room = Room.Create(new RoomParams { Length = 6, Width = 4, Height = 2.8, WorkplaneHeight = 0.8, RhoCeiling = 0.7, RhoWalls = 0.5, RhoFloor = 0.2, Origin = new Point3D(0, 0, 0) }).Value;
		var field = FieldArrangement.Create(new FieldArrangementParams { Length = 6, Width = 4, LumLength = 0.6, LumWidth = 0.6, LumHeight = 0.06, Suspension = 0, Origin = new Point3D(0, 0, 0) }, 3, 2).Value;
		var result = new UtilizationCalculator(room, field, data).GetIlluminanceForExistingArrangement(0.8).Value;
		foreach (var view in new[] { ViewType.Top, ViewType.Side, ViewType.Front })
		{
			var chart = new ViewChart(room, result, data, new ViewSettings { View = view, Dimensions = new CanvasSize(600, 450) });
			Assert.True(chart.IsAvailable());
			var bitmap = Png(chart);
			var texts = Texts(chart);
			// The room's extent is dimensioned in m.
			Assert.Contains(view == ViewType.Front ? "4 m" : "6 m", texts);
			if (view == ViewType.Top)
			{
				Assert.Contains("2 m", texts);
				// The top view draws each of the six luminaires as a circle of radius 2.
				Assert.Equal(6, chart.Canvas.Childrens.OfType<Circle>().Count(c => c.Radius == 2));
			}
			else
				Assert.Contains(texts, t => t == "0.8 m");
			Assert.True(Count(bitmap, IsDark) > 200);
		}
	}

	[Fact]
	public void J36_DataTableFactoriesWriteXlsx()
	{
		var table = new Dictionary<string, Dictionary<string, double>>
		{
			["G65"] = new() { ["C0"] = 1.5, ["C15"] = 2.5 },
			["G75"] = new() { ["C0"] = 3, ["C15"] = 4 }
		};
		// The two factory versions must give identical cells: C angles across row 1, and G labels
		// down column A with their values.
		var from7 = new DataTableFactory(DataTableFormat.Excel).CreateDataTable(table).ToArray();
		var from9 = new DataTableFactory9(DataTableFormat9.Xlsx).CreateDataTable(table).ToArray();
		foreach (var xlsx in new[] { from7, from9 })
			Assert.Equal(new[] { "C0", "C15", "G65", "1.5", "2.5", "G75", "4" }, ReadXlsx(xlsx, "B1", "C1", "A2", "B2", "C2", "A3", "C3"));

		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
		try
		{
			var factory = new DataTableFactory9(DataTableFormat9.Xlsx);
			// The first save creates the file. The second returns false because the file now
			// exists and overwriting is off.
			Assert.True(factory.SaveToFile(new MemoryStream(from9), path, false));
			Assert.False(factory.SaveToFile(new MemoryStream(from9), path, false));
			Assert.Equal(new[] { "G75" }, ReadXlsx(File.ReadAllBytes(path), "A3"));
		}
		finally { File.Delete(path); }
	}

	[Fact]
	public void ConeChartRefusesABeamOf180DegreesOrMore()
	{
		// A constant intensity of 100 in every direction makes the beam reach 180° or more.
		var chart = new ConeChart(PanelWithIntensity(100), new ConeChartSettings());
		Assert.False(chart.IsAvailable());
		// The chart's own exception wraps the specific cause as its inner exception.
		var error = Assert.Throws<ConeChartRenderingException>(() => chart.ValidateAndThrow());
		Assert.IsType<AtLeastOneBeamAngle180OrAboveException>(error.InnerException);
	}

	[Fact]
	public void ChartsWithoutFluxReportItWithTheirOwnMessage()
	{
		// With every intensity at 0, the parser's zero-flux allowance lets the file load, so the
		// charts receive a distribution with no flux.
		var dark = PanelWithIntensity(0);
		var method = AnalyticsModule.CreateEmergencySpacingTableMethodV2();
		Assert.False(new ConeChart(dark, new ConeChartSettings()).IsAvailable());
		Assert.False(new EmergencySpacingTableV2(dark, new EmergencySpacingTableSettings(), method).IsAvailable());
		foreach (var table in new IChart[] { new EmergencySpacingTable(dark, new EmergencySpacingTableSettings(), method), new EmergencySpacingTableV2(dark, new EmergencySpacingTableSettings(), method) })
		{
			// Both table layouts must report the same default message with a zero-flux inner
			// exception.
			var error = Assert.Throws<EmergencySpacingTableRenderingException>(() => table.ValidateAndThrow());
			Assert.Equal(Landeno.PhotometrySuite.Charts.Abstractions.Defaults.EmergencySpacingTableRenderIssue, error.Message);
			Assert.IsType<LuminaireFluxIsZeroException>(error.InnerException);
		}
	}

	[Fact]
	public void J35_RoomViewsOfASingleRowAndOfASingleLuminaire()
	{
		var data = Panel();
		var room = Room.Create(new RoomParams { Length = 6, Width = 3, Height = 2.8, WorkplaneHeight = 0.8, RhoCeiling = 0.7, RhoWalls = 0.5, RhoFloor = 0.2, Origin = new Point3D(0, 0, 0) }).Value;
		// Three luminaires in one row, then a single luminaire, so a spacing is missing in one or
		// both directions.
		foreach (var (inLength, inWidth) in new[] { (3, 1), (1, 1) })
		{
			var field = FieldArrangement.Create(new FieldArrangementParams { Length = 6, Width = 3, LumLength = 0.6, LumWidth = 0.6, LumHeight = 0.06, Suspension = 0, Origin = new Point3D(0, 0, 0) }, inLength, inWidth).Value;
			var result = new UtilizationCalculator(room, field, data).GetIlluminanceForExistingArrangement(0.8).Value;
			foreach (var view in new[] { ViewType.Top, ViewType.Side, ViewType.Front })
			{
				// No second row (or no neighbour) to dimension a spacing: the view is drawn all the same.
				var chart = new ViewChart(room, result, data, new ViewSettings { View = view, Dimensions = new CanvasSize(600, 450) });
				Assert.True(Count(Png(chart), IsDark) > 200);
				Assert.Contains(view == ViewType.Front ? "3 m" : "6 m", Texts(chart));
			}
		}
	}
}
