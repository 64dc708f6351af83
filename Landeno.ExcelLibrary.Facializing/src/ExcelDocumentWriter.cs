using Landeno.ExcelLibrary.CellWriting.Abstractions;
using Landeno.ExcelLibrary.Modeling;

namespace Landeno.ExcelLibrary.Facializing
{
    /// <summary>
    /// Write.ToCell(row, column).TheValue(value): rows and columns count from 1, so ToCell(2, 3)
    /// is the cell C2 of the selected worksheet.
    /// </summary>
    public class ExcelDocumentWriter
    {
        private readonly ICellWriter _cellWriter;
        private readonly ExcelLibraryModel _excelLibraryModel;

        public ExcelDocumentWriter(ICellWriter cellWriter, ExcelLibraryModel excelLibraryModel)
        {
            _cellWriter = cellWriter;
            _excelLibraryModel = excelLibraryModel;
        }

        public CellTarget ToCell(int row, int column)
        {
            return new CellTarget(this, (uint)row, (uint)column);
        }

        public class CellTarget
        {
            private readonly ExcelDocumentWriter _writer;
            private readonly uint _rowIndex;
            private readonly uint _columnIndex;

            internal CellTarget(ExcelDocumentWriter writer, uint rowIndex, uint columnIndex)
            {
                _writer = writer;
                _rowIndex = rowIndex;
                _columnIndex = columnIndex;
            }

            /// <summary>
            /// Writes text, a double, a date or a bool; the cell writer writes no other type.
            /// </summary>
            public void TheValue<T>(T value)
            {
                _writer._cellWriter.SetCellValue(_columnIndex, _rowIndex, value, _writer._excelLibraryModel);
            }
        }
    }
}
