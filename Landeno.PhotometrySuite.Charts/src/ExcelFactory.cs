/*
 * Builds a one-worksheet spreadsheet from a nested dictionary of rows and columns and returns it
 * as an in-memory stream, and can reopen such a stream and save it to a path. Row keys fill the
 * first column from row 2 down; values fill the columns to their right in dictionary order.
 */
using Landeno.ExcelLibrary.Facializing;

namespace Landeno.PhotometrySuite.Charts;

public class ExcelFactory
{
    internal MemoryStream CreateExcelFile(Dictionary<string, Dictionary<string, double>> dataTableRaw)
    {
        ExcelDocument excelDocument = new ExcelDocument();
        const string worksheetName = "Results";
        excelDocument.AddWorksheet(worksheetName);
        excelDocument.SelectWorksheetForProcessing(worksheetName);

        // Row 1 is kept free for the column names, which are written while the first row is
        // processed.
        int rowCount = 2;
        var isFirstRow = true;
        foreach ((string key, Dictionary<string, double> rowCollection) in dataTableRaw)
        {
            var columnCount = 1;
            excelDocument.Write.ToCell(rowCount, columnCount).TheValue(key);
            columnCount++;
            foreach ((string column, double value) in rowCollection)
            {
                // Column names come only from the first row's inner keys, so later rows are placed
                // under them by position, not by name.
                if (isFirstRow)
                {
                    excelDocument.Write.ToCell(1, columnCount).TheValue(column);
                }
                excelDocument.Write.ToCell(rowCount, columnCount).TheValue(value);
                columnCount++;
            }
            isFirstRow = false;
            rowCount++;
        }
        return new MemoryStream(excelDocument.SaveAsByteArray());
    }

    internal void SaveToFile(MemoryStream memoryStream, string filepath)
    {
        ExcelDocument excelDocument = new ExcelDocument();
        excelDocument.OpenDocument(memoryStream);
        excelDocument.SaveAs(filepath);
    }
}
