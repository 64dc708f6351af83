/*
 * Adds a named, empty worksheet to the model's workbook by creating a worksheet part and a Sheet
 * entry that links to that part through its relationship id. If a sheet with the same name already
 * exists, nothing is added, so repeating a call with one name leaves one sheet. The entry is
 * appended only when the workbook already holds a Sheets element, as the spreadsheet creator sets
 * up.
 */
using Landeno.ExcelLibrary.Creation.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Linq;

namespace Landeno.ExcelLibrary.Creation
{
    public class WorksheetCreator : IWorksheetCreator
    {
        public void AddWorksheet(string worksheetName,
            ExcelLibraryModel excelLibraryModel)
        {
            Sheets sheets =
                excelLibraryModel.SpreadsheetDocument.WorkbookPart?
                    .Workbook.GetFirstChild<Sheets>();
            // Only when no existing Sheet carries this name does a new part get created.
            if(excelLibraryModel.SpreadsheetDocument.WorkbookPart.Workbook
            .Descendants<Sheet>().All(x => x.Name != worksheetName))
            {
                WorksheetPart worksheetPart =
                    excelLibraryModel.SpreadsheetDocument.WorkbookPart
                         .AddNewPart<WorksheetPart>();
                worksheetPart.Worksheet =
                    new Worksheet(new SheetData());
                worksheetPart.Worksheet.Save();
                // SheetId is the current sheet count plus one, so with two sheets present the new
                // one gets 3; Id ties the entry to the new worksheet part.
                Sheet newSheet = new Sheet()
                {
                    Id =
                        excelLibraryModel.SpreadsheetDocument
                            .WorkbookPart.GetIdOfPart(
                                worksheetPart),
                    SheetId =
                        (uint)(
                            excelLibraryModel.SpreadsheetDocument
                                  .WorkbookPart.Workbook
                                  .Sheets.Count() + 1),
                    Name = worksheetName
                };
                sheets?.Append(newSheet);
                // Saving writes the appended Sheet entry into the workbook part.
                excelLibraryModel.SpreadsheetDocument.WorkbookPart.Workbook.Save();
            }
        }
    }
}
