using System.Linq;
using DocumentFormat.OpenXml.Spreadsheet;

using Landeno.ExcelLibrary.Modeling;
using Landeno.ExcelLibrary.RowOperating.Abstractions;

namespace Landeno.ExcelLibrary.RowOperating
{
    public class RowOperator : IRowOperator
    {
        /// <summary>
        /// Retrieves a Row from the current Worksheet, creating it when the sheet has none with this index.
        /// </summary>
        /// <param name="rowIndex">the index of the Row to search, if none is found it will be created with this index.</param>
        public Row FetchRow(ExcelLibraryModel excelLibraryModel, uint rowIndex)
        {
            var sheetData = excelLibraryModel.CurrentWorksheet.GetFirstChild<SheetData>();
            var rows = sheetData.Elements<Row>().ToArray();
            var row = rows.FirstOrDefault(item => item.RowIndex?.Value == rowIndex);
            if (row != null) return row;

            // Rows stay in ascending order: the new row goes after the last row with a lower
            // index, or first when there is none.
            var rowToInsertAfterThisOne = rows.LastOrDefault(item => item.RowIndex?.Value < rowIndex);
            row = new Row { RowIndex = rowIndex };
            sheetData.InsertAfter(row, rowToInsertAfterThisOne);
            return row;
        }
    }
}
