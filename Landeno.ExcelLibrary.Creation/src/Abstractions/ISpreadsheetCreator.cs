/*
 * Creates an empty spreadsheet document inside the given model.
 */
using Landeno.ExcelLibrary.Modeling;

namespace Landeno.ExcelLibrary.Creation.Abstractions
{
    public interface ISpreadsheetCreator
    {
        void CreateEmptySpreadsheetDocument(ExcelLibraryModel excelLibraryModel);
    }
}
