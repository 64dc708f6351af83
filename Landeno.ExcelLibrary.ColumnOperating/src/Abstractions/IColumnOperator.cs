/*
 * Column operations on the model's worksheet: reading its Columns element, inserting a column at
 * an index, and deleting a column by index or header name.
 */
using Landeno.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Landeno.ExcelLibrary.ColumnOperating.Abstractions
{
    public interface IColumnOperator
    {
        Columns FetchColumns(ExcelLibraryModel excelLibraryModel);

        void InsertNewColumn(Columns columns, uint columnIndex);

        bool TryDeleteColumn(uint columnIndex, ExcelLibraryModel excelLibraryModel);

        bool TryDeleteColumn(string headerName, ExcelLibraryModel excelLibraryModel);
    }
}
