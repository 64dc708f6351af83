/*
 * Adds a worksheet with the given name to the model's workbook.
 */
using Landeno.ExcelLibrary.Modeling;

namespace Landeno.ExcelLibrary.Creation.Abstractions
{
    public interface IWorksheetCreator
    {
        void AddWorksheet(string worksheetName, ExcelLibraryModel excelLibraryModel);
    }
}
