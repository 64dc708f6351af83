/*
 * Writes a value of any type into the cell at the given column and row of the model.
 */
using Landeno.ExcelLibrary.Modeling;

namespace Landeno.ExcelLibrary.CellWriting.Abstractions
{
    public interface ICellWriter
    {
        void SetCellValue<T>(uint columnIndex, uint rowIndex, T value, ExcelLibraryModel excelLibraryModel);
    }
}
