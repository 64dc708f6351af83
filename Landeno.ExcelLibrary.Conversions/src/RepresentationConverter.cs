/*
 * Converts between spreadsheet address forms (1-based column numbers, column letters and row
 * numbers) and finds a worksheet by sheet name in the model's Open XML document.
 */
namespace Landeno.ExcelLibrary.Conversions
{
    using System;
    using System.Linq;
    using Landeno.ExcelLibrary.Conversions.Abstractions;
    using Landeno.ExcelLibrary.Modeling;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Spreadsheet;
    using DocumentFormat.OpenXml.Packaging;

    public class RepresentationConverter : IRepresentationConverter
    {
        public string ColumnNameFromColumnIndex(int columnIndex)
        {
            // Zero or negative indexes give an empty name.
            if (columnIndex > 0)
            {
                return this.ColumnNameFromColumnIndex(Convert.ToUInt32(columnIndex));
            }

            return string.Empty;
        }

        public string ColumnNameFromColumnIndex(uint columnIndex)
        {
            var columnNameBuilder = string.Empty;

            while (columnIndex > 0)
            {
                // Subtracting 1 makes the letters a base-26 system without a zero digit: 28 gives
                // remainder 1 ("B") and index 1, then remainder 0 ("A"), so the result is "AB".
                var remainder = (columnIndex - 1) % 26;

                columnNameBuilder = Convert.ToChar(65 + remainder) + columnNameBuilder;
                columnIndex = (columnIndex - remainder) / 26;
            }

            return columnNameBuilder;
        }

        public uint ColumnIndexFromExcelAddress(string excelAddress)
        {
            var returnValue = 0U;
            excelAddress = excelAddress.ToUpper();

            for (var i = 0; i < excelAddress.Length; i++)
            {
                // Letters count as base-26 digits until the first character below 'A'; "AB12"
                // gives 1*26+2 = 28.
                if (excelAddress[i] >= 'A')
                {
                    returnValue *= 26;
                    returnValue += (uint)(excelAddress[i] - 'A' + 1);
                }
                else
                {
                    break;
                }
            }

            return returnValue;
        }

        public uint RowIndexFromExcelAddress(string excelAddress)
        {
            // All digits are kept, so "AB12" gives 12; with no digits, the empty string makes the
            // conversion throw.
            return Convert.ToUInt32(new string(excelAddress.ToCharArray().Where(c => char.IsDigit(c)).ToArray()));
        }

        public Worksheet WorksheetFromWorksheetName(string worksheetName, ExcelLibraryModel excelLibraryModel)
        {
            var workbookPart = excelLibraryModel.SpreadsheetDocument.WorkbookPart;
            // Id holds a relationship id, which GetPartById resolves to the sheet's WorksheetPart.
            var sheetId = workbookPart.Workbook.Descendants<Sheet>().FirstOrDefault(s => s.Name.Equals(worksheetName))?.Id;
            var worksheet = ((WorksheetPart)workbookPart.GetPartById(sheetId)).Worksheet;
            return worksheet;
        }
    }
}
