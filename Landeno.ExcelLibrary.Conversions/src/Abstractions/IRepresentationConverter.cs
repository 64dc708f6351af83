/*
 * Converts between index and text forms of sheet positions: a column name from an index, column
 * and row indices from an address, and a worksheet from its name.
 */
namespace Landeno.ExcelLibrary.Conversions.Abstractions
{
    using Landeno.ExcelLibrary.Modeling;
    using DocumentFormat.OpenXml.Spreadsheet;

    public interface IRepresentationConverter
    {
        string ColumnNameFromColumnIndex(uint columnIndex);

        uint ColumnIndexFromExcelAddress(string excelAddress);

        uint RowIndexFromExcelAddress(string excelAddress);

        Worksheet WorksheetFromWorksheetName(string worksheetName, ExcelLibraryModel excelLibraryModel);
    }
}
