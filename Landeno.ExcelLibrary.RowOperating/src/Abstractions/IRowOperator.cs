/*
 * Fetches the Row element with the given index from the model's worksheet.
 */
using DocumentFormat.OpenXml.Spreadsheet;
using Landeno.ExcelLibrary.Modeling;

namespace Landeno.ExcelLibrary.RowOperating.Abstractions
{
    public interface IRowOperator
    {
        Row FetchRow(ExcelLibraryModel excelLibraryModel, uint rowIndex);
    }
}
