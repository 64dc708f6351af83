using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Landeno.ExcelLibrary.Modeling
{
    /// <summary>
    /// The state every Excel library service works on: the open document, the worksheet that
    /// reads and writes go to, and the row that holds the column headers.
    /// </summary>
    public class ExcelLibraryModel
    {
        public SpreadsheetDocument SpreadsheetDocument { get; set; }

        public Worksheet CurrentWorksheet { get; set; }

        /// <summary>
        /// Sheet rows start at 1, and the headers stand in the first row unless set otherwise.
        /// </summary>
        public uint HeaderRowIndex { get; set; } = 1;
    }
}
