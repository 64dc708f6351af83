/*
 * Reads a cell's text from the model's workbook, addressed by column and row index, by header name
 * and row, or by an address string.
 */
using Landeno.ExcelLibrary.Modeling;

namespace Landeno.ExcelLibrary.CellReading.Abstractions
{
    public interface ICellReader
    {
        bool TryGetCellValue(uint columnIndex, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel);

        bool TryGetCellValue(string headerName, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel);

        bool TryGetCellValue(string excelAddress, out string cellValue, ExcelLibraryModel excelLibraryModel);
    }
}
