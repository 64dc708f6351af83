using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

using Landeno.ExcelLibrary.CellReading;
using Landeno.ExcelLibrary.CellWriting;
using Landeno.ExcelLibrary.ColumnOperating;
using Landeno.ExcelLibrary.Conversions;
using Landeno.ExcelLibrary.Conversions.Abstractions;
using Landeno.ExcelLibrary.Creation;
using Landeno.ExcelLibrary.Creation.Abstractions;
using Landeno.ExcelLibrary.Modeling;
using Landeno.ExcelLibrary.RowOperating;

namespace Landeno.ExcelLibrary.Facializing
{
    /// <summary>
    /// One workbook held in memory, joined to the library's creators and writers: a new document
    /// starts empty, worksheets are added and selected by name, and cells are written through
    /// <see cref="Write"/> into the selected worksheet.
    /// </summary>
    public class ExcelDocument
    {
        private readonly ExcelLibraryModel _excelLibraryModel = new ExcelLibraryModel();
        private readonly IRepresentationConverter _representationConverter = new RepresentationConverter();
        private readonly IWorksheetCreator _worksheetCreator = new WorksheetCreator();
        private MemoryStream _documentStream = new MemoryStream();

        public ExcelDocument()
        {
            _excelLibraryModel.SpreadsheetDocument = SpreadsheetDocument.Create(_documentStream, SpreadsheetDocumentType.Workbook);
            ISpreadsheetCreator spreadsheetCreator = new SpreadsheetCreator();
            spreadsheetCreator.CreateEmptySpreadsheetDocument(_excelLibraryModel);

            var cellReaderServices = new CellReaderServices(_representationConverter);
            var columnOperator = new ColumnOperator(cellReaderServices, _representationConverter);
            var cellWriterServices = new CellWriterServices(_representationConverter, columnOperator, new RowOperator());
            Write = new ExcelDocumentWriter(new CellWriter(cellWriterServices, _representationConverter), _excelLibraryModel);
        }

        public ExcelDocumentWriter Write { get; }

        public void AddWorksheet(string worksheetName)
        {
            _worksheetCreator.AddWorksheet(worksheetName, _excelLibraryModel);
        }

        public void SelectWorksheetForProcessing(string worksheetName)
        {
            _excelLibraryModel.CurrentWorksheet = _representationConverter.WorksheetFromWorksheetName(worksheetName, _excelLibraryModel);
        }

        /// <summary>
        /// Replaces the document by a copy of the workbook in the stream, read from its current
        /// position; no worksheet is selected afterwards.
        /// </summary>
        public void OpenDocument(Stream stream)
        {
            _excelLibraryModel.SpreadsheetDocument.Dispose();
            _documentStream = new MemoryStream();
            stream.CopyTo(_documentStream);
            _excelLibraryModel.SpreadsheetDocument = SpreadsheetDocument.Open(_documentStream, true);
            _excelLibraryModel.CurrentWorksheet = null;
        }

        /// <summary>
        /// The workbook as the bytes of an .xlsx file; the document stays open for more work.
        /// </summary>
        public byte[] SaveAsByteArray()
        {
            _excelLibraryModel.SpreadsheetDocument.Save();
            return _documentStream.ToArray();
        }

        public void SaveAs(string path)
        {
            File.WriteAllBytes(path, SaveAsByteArray());
        }
    }
}
