/*
 * Helpers for cell reading: turning a Cell into text according to its data type, and finding a
 * nullable column index by header name.
 */
using Landeno.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Landeno.ExcelLibrary.CellReading.Abstractions
{
    public interface ICellReaderServices
    {
        string GetCellValueAccordingToDataType(Cell cell, ExcelLibraryModel excelLibraryModel);

        uint? GetColumnIndexFromHeaderName(string headerName, ExcelLibraryModel excelLibraryModel);
    }
}
