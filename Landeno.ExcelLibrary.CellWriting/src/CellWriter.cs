/*
 * Writes one typed value into a worksheet cell. The value's runtime type picks a cell type and a
 * text form, and the cell writer services store it, with strings going through the shared string
 * table. The address overload turns an address into column and row indexes, then calls the index
 * overload.
 */
using System;
using System.Globalization;
using DocumentFormat.OpenXml.Spreadsheet;

using Landeno.ExcelLibrary.CellWriting.Abstractions;
using Landeno.ExcelLibrary.Conversions.Abstractions;
using Landeno.ExcelLibrary.Modeling;

namespace Landeno.ExcelLibrary.CellWriting
{
    public class CellWriter : ICellWriter
    {
        private readonly ICellWriterServices _cellWriterServices;
        private readonly IRepresentationConverter _representationConverter;

        public CellWriter(ICellWriterServices cellWriterServices, IRepresentationConverter representationConverter)
        {
            _cellWriterServices = cellWriterServices;
            _representationConverter = representationConverter;
        }

        public void SetCellValue<T>(uint columnIndex, uint rowIndex, T value, ExcelLibraryModel excelLibraryModel)
        {
            // The runtime type, not T, picks the branch, so value must not be null. Types other
            // than string, double, DateTime and bool match no branch, and nothing is written.
            var type = value.GetType();
            if (type == typeof(string))
            {
                var stringValue = value.ToString();
                var cellIndex = _cellWriterServices.IndexOfSharedString(stringValue, excelLibraryModel);
                if (cellIndex == -1)
                {
                    _cellWriterServices.AddSharedString(stringValue, excelLibraryModel);
                    // After the add, a second lookup returns the string's position in the table.
                    // The cell stores this position instead of the text.
                    cellIndex = _cellWriterServices.IndexOfSharedString(stringValue, excelLibraryModel);
                }
                _cellWriterServices.SetCellValue(columnIndex, rowIndex, CellValues.SharedString, cellIndex.ToString(), excelLibraryModel);
            }
            else if (type == typeof(double))
            {
                var doubleValue = Convert.ToDouble(value);
                // Invariant culture keeps a dot as the decimal separator, so 1.5 is written as
                // "1.5" on every machine.
                _cellWriterServices.SetCellValue(columnIndex, rowIndex, CellValues.Number, doubleValue.ToString(CultureInfo.InvariantCulture), excelLibraryModel);
            }
            else if (type == typeof(DateTime))
            {
                var dateTimeValue = Convert.ToDateTime(value);
                // Dates are stored as OLE Automation day numbers; for example, 1900-01-01 becomes
                // "2".
                _cellWriterServices.SetCellValue(columnIndex, rowIndex, CellValues.Date, dateTimeValue.ToOADate().ToString(CultureInfo.InvariantCulture), excelLibraryModel);
            }
            else if (type == typeof(bool))
            {
                var boolValue = Convert.ToBoolean(value);
                // Booleans are stored as "1" or "0".
                _cellWriterServices.SetCellValue(columnIndex, rowIndex, CellValues.Boolean, boolValue ? "1" : "0", excelLibraryModel);
            }
        }

        public void SetCellValue<T>(string excelAddress, T value, ExcelLibraryModel excelLibraryModel)
        {
            var columnIndex = _representationConverter.ColumnIndexFromExcelAddress(excelAddress);
            var rowIndex = _representationConverter.RowIndexFromExcelAddress(excelAddress);
            SetCellValue(columnIndex, rowIndex, value, excelLibraryModel);
        }
    }
}
