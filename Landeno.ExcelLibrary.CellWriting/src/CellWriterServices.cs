using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using Landeno.ExcelLibrary.CellWriting.Abstractions;
using Landeno.ExcelLibrary.Conversions.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using Landeno.ExcelLibrary.ColumnOperating.Abstractions;
using Landeno.ExcelLibrary.RowOperating.Abstractions;

namespace Landeno.ExcelLibrary.CellWriting
{
    public class CellWriterServices : ICellWriterServices
    {
        private IRepresentationConverter _representationConverter;
        private IColumnOperator _columnOperator;
        private IRowOperator _rowOperator;

        public CellWriterServices(IRepresentationConverter representationConverter, IColumnOperator columnOperator, IRowOperator rowOperator)
        {
            _representationConverter = representationConverter;
            _columnOperator = columnOperator;
            _rowOperator = rowOperator;
        }

        /// <summary>
        /// Gets the index of a string on the SharedStringTable element.
        /// </summary>
        /// <param name="element">
        /// String to look for
        /// </param>
        /// <returns>
        /// Index of the item on the SharedStringTable element
        /// </returns>
        public int IndexOfSharedString(string element, ExcelLibraryModel excelLibraryModel)
        {
            // A workbook without a shared string table part holds no string yet: -1.
            var sharedStringTable = excelLibraryModel.SpreadsheetDocument.WorkbookPart.SharedStringTablePart?.SharedStringTable;
            if (sharedStringTable == null) return -1;
            var itemNotInSharedStringTable = false;
            var i = 0;
            foreach (var item in sharedStringTable.Elements<SharedStringItem>())
            {
                // Compares InnerText, so a rich text item matches on its joined plain text, and
                // the first match wins when duplicates exist.
                if (item.InnerText == element)
                {
                    itemNotInSharedStringTable = true;
                    break;
                }
                i++;
            }
            // The index is the zero-based position among SharedStringItem elements, which is the
            // value a shared string cell stores.
            return itemNotInSharedStringTable ? i : -1;
        }

        /// <summary>
        /// Adds String to SharedStringTable
        /// </summary>
        /// <param name="element">
        /// String to Add
        /// </param>
        public void AddSharedString(string element, ExcelLibraryModel excelLibraryModel)
        {
            // The workbook's first string brings the shared string table part.
            var workbookPart = excelLibraryModel.SpreadsheetDocument.WorkbookPart;
            if (workbookPart != null && workbookPart.SharedStringTablePart == null)
                workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable = new SharedStringTable();
            var sharedStringTable = excelLibraryModel.SpreadsheetDocument.WorkbookPart?.SharedStringTablePart?.SharedStringTable;
            // Appends nothing when the text is already present, so calling this twice never
            // creates a duplicate item.
            if (sharedStringTable != null &&
                sharedStringTable.Count(item => item.InnerText == element) == 0)
            {
                sharedStringTable.AppendChild(new SharedStringItem(new Text(element)));
                sharedStringTable.Save();
            }
        }

        /// <summary>
        /// Sets a Cell value regardless of what's currently on it. Saves the file at the end.
        /// </summary>
        /// <param name="columnIndex">the index of the Column to write the value</param>
        /// <param name="rowIndex">the index of the Row to write the value</param>
        /// <param name="valueType">the value's type</param>
        /// <param name="value">the value</param>
        public void SetCellValue(uint columnIndex, uint rowIndex, CellValues valueType, string value, ExcelLibraryModel excelLibraryModel)
        {
            // Row and cell are fetched or created first, then a column entry is added for this
            // index when no Column has a Min equal to it.
            var row = _rowOperator.FetchRow(excelLibraryModel, rowIndex);
            var cell = FetchCell(row, columnIndex, rowIndex);
            var columns = _columnOperator.FetchColumns(excelLibraryModel);

            if (columns.Elements<Column>().All(item => item.Min != columnIndex))
                _columnOperator.InsertNewColumn(columns, columnIndex);

            // The previous value and type are replaced regardless of what the cell held before.
            cell.CellValue = new CellValue(value);
            //-----This condition  is a hack.-----
            //Date cell can't have a type set; the short date style tells it from a number
            if (valueType != CellValues.Date)
                cell.DataType = new EnumValue<CellValues>(valueType);
            else
                cell.StyleIndex = FetchDateStyleIndex(excelLibraryModel);
            //-----
            excelLibraryModel.CurrentWorksheet.Save();
        }

        /// <summary>
        /// Index of the cell format with the short date number format (14), added to the workbook's
        /// styles (created when missing) if no cell format has it yet.
        /// </summary>
        private static uint FetchDateStyleIndex(ExcelLibraryModel excelLibraryModel)
        {
            var workbookPart = excelLibraryModel.SpreadsheetDocument.WorkbookPart;
            var stylesPart = workbookPart.WorkbookStylesPart ?? workbookPart.AddNewPart<WorkbookStylesPart>();
            if (stylesPart.Stylesheet == null)
                stylesPart.Stylesheet = new Stylesheet(new Fonts(new Font()),
                    new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }), new Fill(new PatternFill { PatternType = PatternValues.Gray125 })),
                    new Borders(new Border()), new CellStyleFormats(new CellFormat()), new CellFormats(new CellFormat()));
            var cellFormats = stylesPart.Stylesheet.CellFormats.Elements<CellFormat>().ToList();
            var dateStyleIndex = cellFormats.FindIndex(item => item.NumberFormatId?.Value == 14);
            if (dateStyleIndex != -1) return (uint)dateStyleIndex;
            stylesPart.Stylesheet.CellFormats.AppendChild(new CellFormat { NumberFormatId = 14, ApplyNumberFormat = true });
            stylesPart.Stylesheet.Save();
            return (uint)cellFormats.Count;
        }

        /// <summary>
        /// Retrieves a Cell from the current Worksheet
        /// </summary>
        /// <param name="row">the Row that the Cell is in (or should be).</param>
        /// <param name="columnIndex">the index of the Column to search a cell, if none is found it will be created in this index.</param>
        /// <param name="rowIndex">the index of the Row to search a cell, if none is found it will be created in this index.</param>
        public Cell FetchCell(Row row, uint columnIndex, uint rowIndex)
        {
            // Builds the address from the column name and the row number, e.g. column 2, row 3
            // gives "B3"; cells are matched by this reference only.
            var cellAddress = _representationConverter.ColumnNameFromColumnIndex(columnIndex) + rowIndex;
            var rowChildren = row.Elements<Cell>().ToArray();
            if (rowChildren.Count(item => item.CellReference?.Value == cellAddress) > 0)
            {
                return (from t1 in rowChildren
                        where t1.CellReference?.Value == cellAddress
                        select t1).First();
            }
            return InsertNewCell(row, columnIndex, rowIndex, cellAddress);
        }

        /// <summary>
        /// Inserts a new Cell in the specified Row.
        /// </summary>
        /// <param name="row">the Row to insert the Cell.</param>
        /// <param name="columnIndex">the index of the Column where the cell should be created.</param>
        /// <param name="rowIndex">the index of the Row where the cell should be created.</param>
        /// <param name="cellAddress">the address of the Cell to create.</param>
        public Cell InsertNewCell(Row row, uint columnIndex, uint rowIndex, string cellAddress)
        {
            Cell cellToInsertAfterThisOne = null;
            var rowChildren = row.Elements<Cell>().ToArray();
            // Walks left from the column before the target to find the nearest existing cell, so
            // the new cell stays in column order within the row.
            for (var auxiliaryColumnCount = columnIndex - 1; auxiliaryColumnCount > 0; auxiliaryColumnCount--)
            {
                var columnName = _representationConverter.ColumnNameFromColumnIndex(auxiliaryColumnCount);
                cellToInsertAfterThisOne =
                    rowChildren.FirstOrDefault(item => item.CellReference?.Value == columnName + rowIndex);

                if (cellToInsertAfterThisOne != null) break;
            }
            var cell = new Cell { CellReference = cellAddress };
            // When no cell to the left exists, the reference is null and the new cell goes in as
            // the first child of the row.
            row.InsertAfter(cell, cellToInsertAfterThisOne);
            return cell;
        }
    }
}
