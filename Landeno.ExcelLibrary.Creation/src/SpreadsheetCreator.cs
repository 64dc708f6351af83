/*
 * Sets up an empty workbook inside the model's spreadsheet document: a workbook part holding a new
 * workbook, a shared string table part beneath it, and an empty Sheets collection, saving the
 * workbook after each stage.
 */
using Landeno.ExcelLibrary.Creation.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Landeno.ExcelLibrary.Creation
{
    public class SpreadsheetCreator : ISpreadsheetCreator
    {
        public void CreateEmptySpreadsheetDocument(
            ExcelLibraryModel excelLibraryModel)
        {
            excelLibraryModel.SpreadsheetDocument.AddWorkbookPart();
            excelLibraryModel.SpreadsheetDocument.WorkbookPart.Workbook =
                new Workbook();
            excelLibraryModel.SpreadsheetDocument.WorkbookPart.Workbook.Save();
            // The workbook part must already exist here, since the string table part is added
            // under it.
            AddStringTablePart(excelLibraryModel.SpreadsheetDocument);
            // Worksheets added later are appended to this Sheets element, which the worksheet
            // creator looks up as the workbook's first Sheets child.
            excelLibraryModel.SpreadsheetDocument.WorkbookPart.Workbook
                .Sheets = new Sheets();
            excelLibraryModel.SpreadsheetDocument.WorkbookPart.Workbook.Save();
        }
        
        public void AddStringTablePart(
            SpreadsheetDocument spreadsheetDocument)
        {
            SharedStringTablePart sharedStringTablePart =
                spreadsheetDocument.WorkbookPart?.AddNewPart
                    <SharedStringTablePart>();
            sharedStringTablePart.SharedStringTable =
                new SharedStringTable();
            sharedStringTablePart.SharedStringTable.Save();
        }
    }
}
