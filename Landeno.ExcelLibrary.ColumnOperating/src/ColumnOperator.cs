/*
 * Reads, adds and deletes column definitions and their cells in the current worksheet of an
 * ExcelLibraryModel using the OpenXml SDK. FetchColumns supplies the Columns container that
 * InsertNewColumn takes. Deleting by header name first resolves the header to an index through the
 * cell reader services.
 */
using Landeno.ExcelLibrary.CellReading.Abstractions;
using Landeno.ExcelLibrary.ColumnOperating.Abstractions;
using Landeno.ExcelLibrary.Conversions.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Linq;

namespace Landeno.ExcelLibrary.ColumnOperating
{
    public class ColumnOperator : IColumnOperator
    {
        private ICellReaderServices _cellReaderServices;
        private IRepresentationConverter _representationConverter;

        public ColumnOperator(ICellReaderServices cellReaderServices, IRepresentationConverter representationConverter)
        {
            _cellReaderServices = cellReaderServices;
            _representationConverter = representationConverter;
        }

        public Columns FetchColumns(ExcelLibraryModel excelLibraryModel)
        {
            // With no Columns element present, a new one is inserted as the worksheet's first
            // child and returned.
            return excelLibraryModel.CurrentWorksheet.Elements<Columns>()
                                    .FirstOrDefault()
                ?? excelLibraryModel.CurrentWorksheet.InsertAt(new Columns(), 0);
        }

        public void InsertNewColumn(Columns columns, uint columnIndex)
        {
            Column nearestPrevColumn = null;
            Column[] existingColumns = columns.Elements<Column>().ToArray();
            // Searches down from columnIndex - 1 to 1 for a Column whose Min equals the counter.
            // For index 5 with columns starting at 2 and 7, it checks 4, 3, then stops at 2.
            for (uint counter = columnIndex - 1; counter > 0; counter--)
            {
                nearestPrevColumn = existingColumns.FirstOrDefault(item => item.Min == counter);
                if (nearestPrevColumn != null)
                    break;
            }
            // If no earlier column was found, the reference child stays null.
            columns.InsertAfter(newChild: new Column
            {
                Min = columnIndex,
                Max = columnIndex,
                CustomWidth = true,
                Width = 9,
            }, referenceChild: nearestPrevColumn);
                
        }
        public bool TryDeleteColumn(uint columnIndex, ExcelLibraryModel excelLibraryModel)
        {
            var columns = excelLibraryModel.CurrentWorksheet.Elements<Columns>().FirstOrDefault();
            // Only a Column whose Min equals the index matches, so a range starting earlier is not
            // found.
            var deleteColumn = columns?.Elements<Column>().FirstOrDefault(item => item.Min == columnIndex);
            if (deleteColumn == null)
                return false;

            deleteColumn.Remove();
            var rowsCollection = excelLibraryModel.CurrentWorksheet.WorksheetPart?.Worksheet.GetFirstChild<SheetData>()?.Elements<Row>().ToArray();

            // Without sheet data or rows, only the definition is removed and the result is still
            // true.
            if (rowsCollection == null)
                return true;
            if (rowsCollection.Any() == false)
                return true;

            string columnName = _representationConverter.ColumnNameFromColumnIndex(columnIndex);
            foreach (var row in rowsCollection)
            foreach (var cell in row.Elements<Cell>().Where(x => new string(x.CellReference.Value.Where(char.IsLetter).ToArray()) == columnName))
                cell.Remove();

            return true;
        }
        public bool TryDeleteColumn(string headerName, ExcelLibraryModel excelLibraryModel)
        {
            var columnIndex = _cellReaderServices.GetColumnIndexFromHeaderName(headerName, excelLibraryModel);
            // An unresolved header gives no index, so nothing is deleted.
            if (columnIndex == null)
                return false;
            return TryDeleteColumn(columnIndex.Value, excelLibraryModel);
        }
    }
}
