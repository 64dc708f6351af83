/*
 * Reads a cell's text from the model's current worksheet by column and row number, by header name
 * and row offset, or by address. The number and header overloads each build an address and pass it
 * down to the address overload. The address overload finds the cell and hands it to the services
 * for type-aware conversion.
 */
using Landeno.ExcelLibrary.CellReading.Abstractions;
using Landeno.ExcelLibrary.Conversions.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Linq;

namespace Landeno.ExcelLibrary.CellReading
{
    public class CellReader : ICellReader
    {
        private readonly IRepresentationConverter _representationConverter;
        private readonly ICellReaderServices _cellReaderServices;

        public CellReader(ICellReaderServices cellReaderServices, IRepresentationConverter representationConverter)
        {
            _representationConverter = representationConverter;
            _cellReaderServices = cellReaderServices;
        }

        /// <summary>
        /// Takes a integer as column index and a row index and concatenates them to an excel cell address.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="cellValue"></param>
        public bool TryGetCellValue(uint columnIndex, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel)
        {
            // The address is the converter's column name followed by the row number; a column name
            // "C" with row 5 gives "C5".
            var excelAdress = $"{_representationConverter.ColumnNameFromColumnIndex(columnIndex)}{rowIndex.ToString()}";
            return TryGetCellValue(excelAdress, out cellValue, excelLibraryModel);
        }

        public bool TryGetCellValue(string headerName, uint rowIndex, out string cellValue, ExcelLibraryModel excelLibraryModel)
        {
            var columnIndex = _cellReaderServices.GetColumnIndexFromHeaderName(headerName, excelLibraryModel);
            // A header text not found in the header row ends the lookup with false and a null
            // value.
            if (columnIndex == null) { cellValue = null; return false; }
            // The row index counts from the header row: with HeaderRowIndex 1 and rowIndex 3 the
            // sheet row read is 4.
            return TryGetCellValue((uint)columnIndex, rowIndex + excelLibraryModel.HeaderRowIndex, out cellValue, excelLibraryModel);
        }

        public bool TryGetCellValue(string excelAddress, out string cellValue, ExcelLibraryModel excelLibraryModel)
        {
            cellValue = null;

            // Scans every cell of the worksheet in document order and takes the first whose
            // reference equals the address exactly.
            var cell =
                excelLibraryModel.CurrentWorksheet.Descendants<Cell>()
                    .FirstOrDefault(c => c.CellReference == excelAddress);

            // A missing cell or one with empty inner text gives false and leaves cellValue null.
            if (cell == null || cell.InnerText.Length <= 0) return false;
            cellValue = _cellReaderServices.GetCellValueAccordingToDataType(cell, excelLibraryModel);
            return true;
        }
    }
}
