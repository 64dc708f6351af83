/*
 * Tests that drive the spreadsheet library end to end. Each workbook is built through
 * ExcelDocument's writer, saved to bytes, reopened with the Open XML SDK, and read back through
 * CellReader and ColumnOperator. Those readers work on an ExcelLibraryModel, and its
 * CurrentWorksheet must be set by sheet name before any read. The last test checks column-name and
 * address conversion on its own.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Validation;
using Landeno.ExcelLibrary.CellReading;
using Landeno.ExcelLibrary.ColumnOperating;
using Landeno.ExcelLibrary.Conversions;
using Landeno.ExcelLibrary.Facializing;
using Landeno.ExcelLibrary.Modeling;
using Xunit;

namespace Landeno.Tests.Excel;

public class ExcelTests
{
	/// <summary>
	/// One converter instance feeds the reader services, the reader and every ColumnOperator built
	/// below, so all of them convert addresses the same way.
	/// </summary>
	private static readonly RepresentationConverter Converter = new();
	private static readonly CellReader Reader = new(new CellReaderServices(Converter), Converter);

	private static string Read(ExcelLibraryModel model, string address) =>
		Reader.TryGetCellValue(address, out var value, model) ? value : "<none>";

	[Fact]
	public void J47_WorkbookWrittenSavedReopenedAndRead()
	{
		var excel = new ExcelDocument();
		excel.AddWorksheet("Results");
		excel.AddWorksheet("Notes");
		excel.SelectWorksheetForProcessing("Results");
		// ToCell takes the row first, then the column: (1, 2) is read back below as B1, so row 1
		// holds the headers x and y in B1 and C1.
		excel.Write.ToCell(1, 2).TheValue("x");
		excel.Write.ToCell(1, 3).TheValue("y");
		excel.Write.ToCell(2, 1).TheValue("A");
		excel.Write.ToCell(2, 2).TheValue(1.5);
		excel.Write.ToCell(2, 3).TheValue(-2e-3);
		// The date is expected back as the current culture's short date string, not as a serial
		// number.
		excel.Write.ToCell(3, 1).TheValue(new DateTime(2023, 3, 15));
		excel.SelectWorksheetForProcessing("Notes");
		excel.Write.ToCell(1, 1).TheValue("A");

		// The workbook goes through a second ExcelDocument and a temp file, so the checks see what
		// survives a reopen and a second save.
		var reopened = new ExcelDocument();
		reopened.OpenDocument(new MemoryStream(excel.SaveAsByteArray()));
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
		reopened.SaveAs(path);
		try
		{
			using var document = SpreadsheetDocument.Open(path, true);
			// Validator errors are turned into "path: description" strings, so a failing assert
			// lists them.
			Assert.Empty(new OpenXmlValidator().Validate(document).Select(e => e.Path?.XPath + ": " + e.Description));
			var model = new ExcelLibraryModel { SpreadsheetDocument = document };
			model.CurrentWorksheet = Converter.WorksheetFromWorksheetName("Results", model);
			Assert.Equal("x|y|A|1.5|-0.002", string.Join("|", new[] { "B1", "C1", "A2", "B2", "C2" }.Select(a => Read(model, a))));
			Assert.Equal(new DateTime(2023, 3, 15).ToShortDateString(), Read(model, "A3"));
			// Looking up the header text "y" with 1 returns the value one row below it, C2.
			Assert.True(Reader.TryGetCellValue("y", 1, out var underY, model));
			Assert.Equal("-0.002", underY);

			// Deleting the column headed "x" (B) clears B1 and B2 while C2 keeps its value, so the
			// cells to the right are not shifted left.
			Assert.True(new ColumnOperator(new CellReaderServices(Converter), Converter).TryDeleteColumn("x", model));
			Assert.Equal("A|<none>|<none>|-0.002", string.Join("|", new[] { "A2", "B1", "B2", "C2" }.Select(a => Read(model, a))));

			model.CurrentWorksheet = Converter.WorksheetFromWorksheetName("Notes", model);
			// The Notes sheet is untouched by the deletion on Results.
			Assert.Equal("A|<none>", Read(model, "A1") + "|" + Read(model, "B1"));
		}
		finally { File.Delete(path); }
	}

	[Fact]
	public void J47_CellsAndRowsKeepSheetOrderAndRewritesReplaceTheValue()
	{
		var excel = new ExcelDocument();
		excel.AddWorksheet("Results");
		// Adding the same sheet name twice still gives one sheet, which is checked below.
		excel.AddWorksheet("Results");
		excel.SelectWorksheetForProcessing("Results");
		// Cells are written out of order, and A3 and B2 are written twice, to check the element
		// order and the replacement of a value.
		excel.Write.ToCell(3, 3).TheValue("b");
		excel.Write.ToCell(3, 1).TheValue("a");
		excel.Write.ToCell(1, 2).TheValue(true);
		excel.Write.ToCell(3, 2).TheValue(false);
		excel.Write.ToCell(3, 1).TheValue("b");
		excel.Write.ToCell(2, 2).TheValue(new DateTime(2023, 3, 15));
		excel.Write.ToCell(2, 2).TheValue(2.5);

		using var document = SpreadsheetDocument.Open(new MemoryStream(excel.SaveAsByteArray()), true);
		var model = new ExcelLibraryModel { SpreadsheetDocument = document };
		Assert.Single(document.WorkbookPart.Workbook.Sheets.Elements<Sheet>());
		model.CurrentWorksheet = Converter.WorksheetFromWorksheetName("Results", model);
		// Cells and rows come back sorted by row and then by column, whatever the order of the
		// writes.
		Assert.Equal("B1 B2 A3 B3 C3", string.Join(" ", model.CurrentWorksheet.Descendants<Cell>().Select(c => c.CellReference.Value)));
		Assert.Equal("1 2 3", string.Join(" ", model.CurrentWorksheet.Descendants<Row>().Select(r => r.RowIndex.Value)));
		Assert.Equal("1 2 3", string.Join(" ", model.CurrentWorksheet.Descendants<Column>().Select(c => c.Min.Value)));
		// The two cells holding "b" share one entry. "a" keeps its entry even though A3 was
		// rewritten to "b", and the entries stay in first-use order.
		Assert.Equal("b a", string.Join(" ", document.WorkbookPart.SharedStringTablePart.SharedStringTable.Select(i => i.InnerText)));
		// Booleans read back as "true" and "false". B2 shows only the last value written to it,
		// 2.5.
		Assert.Equal("true|false|b|b|2.5", string.Join("|", new[] { "B1", "B3", "A3", "C3", "B2" }.Select(a => Read(model, a))));
		Assert.False(Reader.TryGetCellValue("none", 1, out var missing, model));
		Assert.Null(missing);
		// Column 4 was never written, so deleting it reports false.
		Assert.False(new ColumnOperator(new CellReaderServices(Converter), Converter).TryDeleteColumn(4, model));
	}

	[Fact]
	public void J47_AWorkbookWithoutSharedStringsTakesItsFirstString()
	{
		var source = new ExcelDocument();
		source.AddWorksheet("Results");
		var stream = new MemoryStream();
		var bytes = source.SaveAsByteArray();
		stream.Write(bytes, 0, bytes.Length);
		// Disposing the SDK package writes the removal of the shared string part into the stream
		// before the stream is rewound and opened by ExcelDocument.
		using (var bare = SpreadsheetDocument.Open(stream, true))
			bare.WorkbookPart.DeletePart(bare.WorkbookPart.SharedStringTablePart);
		stream.Position = 0;
		var excel = new ExcelDocument();
		excel.OpenDocument(stream);
		excel.SelectWorksheetForProcessing("Results");
		excel.Write.ToCell(1, 1).TheValue("s");

		using var document = SpreadsheetDocument.Open(new MemoryStream(excel.SaveAsByteArray()), false);
		var model = new ExcelLibraryModel { SpreadsheetDocument = document };
		model.CurrentWorksheet = Converter.WorksheetFromWorksheetName("Results", model);
		// A string written to a workbook without a shared string table is still read back.
		Assert.Equal("s", Read(model, "A1"));
	}

	[Fact]
	public void J47_ColumnNamesAndAddressesConvertBothWays()
	{
		// Bijective base 26 with no zero digit: 27 is AA, 702 is ZZ and 703 is AAA. Index 0 gives
		// an empty name.
		Assert.Equal("A Z AA AZ ZZ AAA", string.Join(" ", new[] { 1, 26, 27, 52, 702, 703 }.Select(Converter.ColumnNameFromColumnIndex)));
		Assert.Equal(string.Empty, Converter.ColumnNameFromColumnIndex(0));
		// Lower-case letters are accepted: AB is 1·26 + 2 = 28.
		Assert.Equal(28u, Converter.ColumnIndexFromExcelAddress("ab12"));
		Assert.Equal(12u, Converter.RowIndexFromExcelAddress("AB12"));
		// Every index from 1 to 1000 survives name → address → index, with a row number appended.
		Assert.All(Enumerable.Range(1, 1000), i => Assert.Equal((uint)i, Converter.ColumnIndexFromExcelAddress(Converter.ColumnNameFromColumnIndex(i) + "7")));
	}
}
