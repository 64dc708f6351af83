/*
 * Builds a one-sheet Excel workbook named Results from nested dictionaries, and writes a saved
 * workbook to a file. Each outer key labels a row in column 1, starting at row 2. Its inner values
 * fill the following columns.
 */
using Landeno.ExcelLibrary.Facializing;
using System;
using System.Collections.Generic;
using System.IO;

namespace Landeno.PhotometrySuite.Charts.DataTable.Factory
{
    internal class ExcelFactory
    {
        internal MemoryStream CreateExcelFile(Dictionary<string,Dictionary<string,double>> dataTableRaw)
        {
            ExcelDocument excel = new ExcelDocument();
            string worksheet = "Results";
            excel.AddWorksheet(worksheet);
            excel.SelectWorksheetForProcessing(worksheet);

            int row = 2;
            Boolean first = true;

            foreach (KeyValuePair<string, Dictionary<string,double>> rowData in dataTableRaw) {
                int col = 1;
                excel.Write.ToCell(row, col).TheValue(rowData.Key);
                col++;
                foreach (KeyValuePair<string,double> columnData in rowData.Value)
                {
                    // Header row 1 is filled only from the first outer entry's inner keys, so
                    // later rows line up with the headers by position, not by key. For
                    // {"A":{"x":1,"y":2}}, row 1 gets x and y in columns 2 and 3, row 2 gets A, 1
                    // and 2, and cell (1,1) stays empty.
                    if (first)
                    {
                        excel.Write.ToCell(1, col).TheValue(columnData.Key);
                    }
                    excel.Write.ToCell(row, col).TheValue(columnData.Value);
                    col++;
                }
                first = false;
                row++;
            }

            return new MemoryStream(excel.SaveAsByteArray());
        }

        /// <summary>
        /// Loads the given stream into a new document and saves it to filepath.
        /// </summary>
        internal void SaveToFile(MemoryStream memoryStream,string filepath)
        {
            ExcelDocument excel = new ExcelDocument();
            excel.OpenDocument(memoryStream);
            excel.SaveAs(filepath);
        }
    }
}
