/*
 * Turns Open XML cell contents into strings according to each cell's data type, and finds a column
 * by matching header-row text. A cell with no data type is classed as date or number from its
 * style's number format. That check tries the built-in date ids first, then scans a workbook
 * format code for date tokens, then falls back to the CellFormats values. Shared strings are
 * looked up by position in the shared string table, and dates become short date strings from OLE
 * Automation serials. Header lookup runs each header cell through the same conversion before
 * comparing.
 */
using Landeno.ExcelLibrary.CellReading.Abstractions;
using Landeno.ExcelLibrary.Conversions.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Globalization;
using System.Linq;

namespace Landeno.ExcelLibrary.CellReading
{
    public class CellReaderServices : ICellReaderServices
    {
        private readonly IRepresentationConverter _representationConverter;

        public CellReaderServices(IRepresentationConverter representationConverter)
        {
            _representationConverter = representationConverter;
        }

        public string GetCellValueAccordingToDataType(Cell cell, ExcelLibraryModel excelLibraryModel)
        {
            // The chosen type is written onto the cell element itself, so later reads of the same
            // cell skip the style check.
            if (cell.DataType == null)
                cell.DataType = IsDataTypeDate(cell, excelLibraryModel) ? CellValues.Date : CellValues.Number;
            switch (cell.DataType.Value)
            {
                case CellValues.SharedString:
                    return GetCellValueForSharedString(cell.InnerText, excelLibraryModel);
                case CellValues.Boolean:
                    return GetCellValueForBoolean(cell.InnerText);
                case CellValues.Number:
                    return GetCellValueForNumber(cell.InnerText);
                case CellValues.String:
                    return cell.InnerText;
                case CellValues.InlineString:
                    return cell.InnerText;
                case CellValues.Date:
                    return GetCellValueForDate(cell.InnerText);
                // Error cells and any type not listed give an empty string.
                case CellValues.Error:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        public string GetCellValueForNumber(string value)
        {
            if (!Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var tryParseResult)) return value;
            // Reformats through "G" in the invariant culture, so "1.50" becomes "1.5"; text that
            // does not parse is returned unchanged.
            var cellValueForNumber = tryParseResult.ToString("G", CultureInfo.InvariantCulture);
            return cellValueForNumber;
        }

        public string GetCellValueForSharedString(string value, ExcelLibraryModel excelLibraryModel)
        {
            var recordFileSharedStringTablePart =
                excelLibraryModel.SpreadsheetDocument.WorkbookPart.GetPartsOfType<SharedStringTablePart>().FirstOrDefault();
            if (recordFileSharedStringTablePart == null) return string.Empty;
            // The value is the zero-based position in the shared string table, so "2" picks the
            // third item.
            var childElements = recordFileSharedStringTablePart.SharedStringTable.ElementAt(int.Parse(value));
            return childElements.InnerText;
        }

        public string GetCellValueForBoolean(string value)
        {
            // Any text other than "0" counts as true.
            return value == "0" ? "false" : "true";
        }

        public bool IsDataTypeDate(Cell cell, ExcelLibraryModel excelLibraryModel)
        {
            var isStyleNull = cell.StyleIndex == null;
            if (isStyleNull) return false;
            // StyleIndex is a position among the stylesheet's cell formats; the element there is
            // read as a CellFormat to get its number format id.
            uint? numberFormatId =
                ((excelLibraryModel.SpreadsheetDocument.WorkbookPart?.WorkbookStylesPart?.Stylesheet.CellFormats?.ChildElements[
                    int.Parse(cell.StyleIndex?.InnerText)] as CellFormat))?.NumberFormatId?.Value;
            // When the style chain, the format element or its id is absent, the cell is treated as
            // a number.
            if (!numberFormatId.HasValue) return false;
            var formatId = numberFormatId.Value;
            // Built-in date and time formats (14-22 and 45-47) count as dates.
            if ((formatId >= 14 && formatId <= 22) || (formatId >= 45 && formatId <= 47)) return true;
            // A workbook-specific format counts as a date when its code holds date or time tokens.
            var formatCode = excelLibraryModel.SpreadsheetDocument.WorkbookPart?.WorkbookStylesPart?.Stylesheet.NumberingFormats?
                .Elements<NumberingFormat>().FirstOrDefault(f => f.NumberFormatId?.Value == formatId)?.FormatCode?.Value;
            if (formatCode != null && IsDateFormatCode(formatCode)) return true;
            // Of the remaining ids, formats 165 and 166 count as dates; every other id falls to false.
            switch ((CellFormats)numberFormatId.GetValueOrDefault())
            {
                case CellFormats.Number:
                    return false;
                case CellFormats.Decimal:
                    return false;
                case CellFormats.Currency:
                    return false;
                case CellFormats.Accounting:
                    return false;
                case CellFormats.DateShort:
                    return true;
                case CellFormats.DateLong:
                    return true;
                case CellFormats.Time:
                    return true;
                case CellFormats.Percentage:
                    return false;
                case CellFormats.Fraction:
                    return false;
                case CellFormats.Scientific:
                    return false;
                case CellFormats.Text:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true at the first d, m, y, h or s, in either case, found outside literal text.
        /// Quoted text, the character after a backslash, underscore or asterisk, and bracketed
        /// sections are skipped. So "[Red]0.00" and "0\"days\"" are not dates, while "yyyy-mm-dd"
        /// is.
        /// </summary>
        private static bool IsDateFormatCode(string formatCode)
        {
            var inQuotes = false;
            var inBrackets = false;
            for (var i = 0; i < formatCode.Length; i++)
            {
                var c = formatCode[i];
                if (c == '"') { inQuotes = !inQuotes; continue; }
                if (inQuotes) continue;
                // Advances past the next character, which is a literal or padding character and
                // not a format token.
                if (c == '\\' || c == '_' || c == '*') { i++; continue; }
                if (c == '[') { inBrackets = true; continue; }
                if (c == ']') { inBrackets = false; continue; }
                if (inBrackets) continue;
                if ("dmyhsDMYHS".IndexOf(c) >= 0) return true;
            }
            return false;
        }

        public string GetCellValueForDate(string value)
        {
            var parsed = double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var parseValue);
            // The number is read as an OLE Automation date serial; the short date form follows the
            // current culture, and unparseable text is returned unchanged.
            return !parsed ? value : DateTime.FromOADate(parseValue).ToShortDateString();
        }

        public uint? GetColumnIndexFromHeaderName(string headerName, ExcelLibraryModel excelLibraryModel)
        {
            var sheetData = excelLibraryModel.CurrentWorksheet.GetFirstChild<SheetData>();
            // The header row is the row whose RowIndex equals the model's HeaderRowIndex; no sheet
            // data or no such row gives null.
            var row = sheetData?.Elements<Row>().FirstOrDefault(item => item.RowIndex == excelLibraryModel.HeaderRowIndex);
            if (row == null) return null;
            foreach (var currentCell in row.Elements<Cell>())
            {
                // Comparison is ordinal and case-sensitive, and the first matching cell wins;
                // converting a header cell may also set its DataType.
                if (!String.Equals(GetCellValueAccordingToDataType(currentCell, excelLibraryModel), headerName)) continue;
                var referenceCell = currentCell.CellReference;
                // The matched cell's reference, such as "C1", is turned back into a column index
                // by the converter.
                var columnIndex = _representationConverter.ColumnIndexFromExcelAddress(referenceCell);
                return columnIndex;
            }
            return null;
        }
    }
}
