namespace PdfStandardDocument
{
    using System.Collections.Generic;

    using Landeno.Data.OleDatabases;
    using global::Structure;

    /// <summary>
    /// Creates the data sheet of catalogue articles as a PDF file.
    /// </summary>
    public interface IPdfCreator
    {
        Translation Translation { get; set; }

        string Font { get; set; }

        void CreatePdf(List<Article> articles, int lcid, DBA dba, string fileName, ManuInfoFallback manuInfoFallback);
    }
}
