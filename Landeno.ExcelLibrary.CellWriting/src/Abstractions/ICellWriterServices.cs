/*
 * Shared-string table access and typed cell writing for cell writers: finding or adding a string,
 * and setting a cell's value with an explicit CellValues type.
 */
using DocumentFormat.OpenXml.Spreadsheet;

using Landeno.ExcelLibrary.Modeling;

namespace Landeno.ExcelLibrary.CellWriting.Abstractions
{
    public interface ICellWriterServices
    {
        int IndexOfSharedString(string element, ExcelLibraryModel excelLibraryModel);

        void AddSharedString(string element, ExcelLibraryModel excelLibraryModel);

        void SetCellValue(uint columnIndex, uint rowIndex, CellValues valueType, string value, ExcelLibraryModel excelLibraryModel);
    }
}
