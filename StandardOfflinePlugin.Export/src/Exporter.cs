/*
 * Exports catalogue articles for a plugin. Selected articles can be written as photometry files,
 * collected into one PDF data sheet in a temp folder, or built into a ULD and sent to a project
 * through ULDEngine. Each export method opens the DBA connection, loads each article by node id
 * through the file cache, and closes the connection again. Per-article or per-file errors are
 * logged and swallowed, so callers see a count or nothing rather than an exception. The folder
 * browser and photometry exporter are created on first use and then kept, so the chosen folder
 * carries over to later exports.
 */
using Landeno.Infrastructure.Logging;
using Landeno.PlugInComponents.Model;
using PdfStandardDocument;
using PhotometryExport;
using StandardOfflinePlugin.Translations.Repository;
using StandardOfflinePlugin.Translations.Resources;
using Structure;
using System;
using System.Collections.Generic;
using System.IO;
using Article = Landeno.PlugInComponents.Model.Article;
using DALux = Structure;
using File = System.IO.File;

namespace StandardOfflinePlugin.Export
{
    /// <summary>
    /// Exports catalogue articles as photometry files or PDF data sheets, or sends one to RalneRen.
    /// Each public method opens the database connection of the given DBA itself before loading
    /// articles.
    /// </summary>
    public class Exporter
    {
        /// <summary>
        /// Created lazily by the first ExportPhotometry call and reused afterwards; it is bound to
        /// the database file path read at that moment.
        /// </summary>
        private PhotometryExporter _photometryExporter;
        /// <summary>
        /// Kept for the lifetime of the exporter so FolderPath and InitialFolder survive between
        /// exports.
        /// </summary>
        private PhotometricFolderBrowser _photometricFolderBrowser;
        private DBA _dba;
        private readonly ILogger _logger;

        /// <summary>
        /// initializes the exporter
        /// </summary>
        public Exporter(DBA dba, ILoggerFactory loggerFactory)
        {
            // The DBA is stored as given; ExportPdf returns early on null, but the other methods
            // use it directly.
            this._dba = dba;

            // The folder is created under the user's Personal folder before the logger exists.
            var logpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Example Vendor\\Logs");
            if (!Directory.Exists(logpath))
                Directory.CreateDirectory(logpath);

            _logger = loggerFactory.CreateForType<Exporter>();
        }

        /// <summary>
        /// fires a dialog to handle photometry export
        /// </summary>
        /// <param name="articles">list of articles for export</param>
        public int ExportPhotometry(List<Article> articles, int lcid, string manufacturer, string fileNamePattern, string defaultPath = "", PhotometryType photometryType = PhotometryType.NONE)
        {
            var exportCounter = 0;

            // Both are created only on the first call; later calls reuse them with their earlier
            // state.
            _photometricFolderBrowser ??= new PhotometricFolderBrowser();
            _photometryExporter ??= new PhotometryExporter(_dba.PathToDatabaseFile);

            _photometricFolderBrowser.AllowFolderCreation = true;
            _photometricFolderBrowser.CancelText = ResourceRepository.Cancel;
            _photometricFolderBrowser.ExportFormatText = ResourceRepository.ExportFormat;
            _photometricFolderBrowser.OKText = ResourceRepository.Ok;
            _photometricFolderBrowser.TitleText = ResourceRepository.PhotometryExportTitle;

            // FolderPath is empty only before any folder was picked, so the desktop is offered
            // just the first time and later dialogs start where the user left off.
            if (string.IsNullOrEmpty(_photometricFolderBrowser.FolderPath))
            {
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)))
                {
                    _photometricFolderBrowser.InitialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }
            }

            // A non-blank defaultPath short-circuits the condition, so the dialog is not shown at
            // all; otherwise the export only runs if the user confirms with OK, and a cancel
            // returns 0.
            if (!string.IsNullOrWhiteSpace(defaultPath) || _photometricFolderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // This runs even when the dialog was skipped, so InitialFolder then takes whatever
                // FolderPath the browser last held.
                _photometricFolderBrowser.InitialFolder = _photometricFolderBrowser.FolderPath;

                var path = string.Empty;
                if (!string.IsNullOrWhiteSpace(defaultPath))
                {
                    path = defaultPath;
                }
                else
                {
                    path = _photometricFolderBrowser.FolderPath;
                }

                PhotometryType type;
                // NONE acts as "not specified": only then does the format chosen in the browser
                // apply.
                if (photometryType != PhotometryType.NONE)
                {
                    type = photometryType;
                }
                else
                {
                    type = _photometricFolderBrowser.PhotometryType;
                }

                // The connection stays open for the whole loop; exceptions thrown for a single
                // article are caught inside the loop, so the close below is still reached.
                _dba.OpenDBConnection();
                foreach (var article in articles)
                {
                    try
                    {
                        // The export works on a clone of the cached luminaire rather than the
                        // cached instance itself; lcid selects the language for the lookup.
                        var eulumdat = _dba.GetLuminaireUsingFileCache(article.NodeId, lcid).Clone() as DALux.Article;
                        var exportList = new List<DALux.Article>
                    {
                        eulumdat
                    };

                        // Only an exactly empty pattern omits FileNamePattern; a null pattern
                        // takes the else branch and is passed through as null. RotateIes always
                        // comes from the browser's current setting, even when the dialog was
                        // skipped.
                        if (fileNamePattern == string.Empty)
                            exportCounter += _photometryExporter.ExportPhotometries(exportList, path, manufacturer, new PhotometryExportSettings { FileType = type, RotateIes = _photometricFolderBrowser.RotateBy90 });
                        else
                            exportCounter += _photometryExporter.ExportPhotometries(exportList, path, manufacturer, new PhotometryExportSettings { FileType = type, RotateIes = _photometricFolderBrowser.RotateBy90, FileNamePattern = fileNamePattern });

                        _logger.Info("Successfully exported Photometry");
                    }
                    catch (Exception ex)
                    {
                        // A failing article is logged with its name and node id and the loop moves
                        // on, so the returned count only includes successful exports.
                        _logger.Error(ex, string.Format(ErrorMessages.WhileExportingPhotometry, article.Name, article.NodeId));
                    }
                }
                _dba.CloseDBConnection();
            }

            return exportCounter;
        }

        /// <summary>
        /// merge and format the filename patterns
        /// </summary>
        public string BuildPhotometryFileNamePattern(List<string> patternElements)
        {
            // Elements are joined with underscores, e.g. ["Name", "Id"] gives "Name_Id"; an empty
            // list yields an empty string, which ExportPhotometry treats as "no pattern".
            var pattern = string.Empty;
            foreach (var element in patternElements)
            {
                if (pattern != string.Empty)
                {
                    pattern = string.Format(pattern + "_" + element);
                }
                else
                {
                    pattern = element;
                }
            }
            return pattern;
        }

        /// <summary>
        /// creates a pdf of the given articles in the temporary pdf folder
        /// </summary>
        /// <param name="articles">The articles to export into PDF</param>
        public void ExportPdf(List<Article> articles, int lcid, string manufacturerName, string manufacturerMail, string manufacturerUrl, string manufacturerAdress, string catalogueVersion, byte[] PDFLogo, string font = "Arial")
        {
            // Nothing is created or logged when there is no DBA or no article.
            if (_dba == null || articles == null || articles.Count == 0) return;

            var manuInfoFallback = GetPdfManuFallbackInfo(manufacturerMail, manufacturerUrl, manufacturerAdress, catalogueVersion, PDFLogo);
            // The temp folder is created and a free file name is picked before the database is
            // touched.
            var tmpPdfPath = GetTmpPdfPath(manufacturerName);

            IPdfCreator pdfcreator = new StandardPdf();
            pdfcreator.Translation = GetPdfTranslations();
            pdfcreator.Font = font;

            var exportList = new List<DALux.Article>();

            try
            {
                _dba.OpenDBConnection();
                foreach (Article article in articles)
                {
                    // Articles are loaded with 0 as the lookup language, while lcid is only handed
                    // on to CreatePdf.
                    exportList.Add(_dba.GetLuminaireUsingFileCache(article.NodeId, 0));
                }

                // All articles go into a single PDF; any failure, including one while loading,
                // loses the whole export and is only logged.
                pdfcreator.CreatePdf(exportList, lcid, _dba, tmpPdfPath, manuInfoFallback);
                _logger.Info("Pdf successfully exported");
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ErrorMessages.WhileExportingPDF);
            }
            finally
            {
                // The finally block closes the connection on every path once it was opened.
                _dba.CloseDBConnection();
            }
        }

        /// <summary>
        /// fill the manufacturer fallback for exporters
        /// </summary>
        private ManuInfoFallback GetPdfManuFallbackInfo(string manufacturerMail, string manufacturerUrl, string manufacturerInformation, string catalogueVersion, byte[] PDFLogo)
        {
            var manuInfoFallback = new ManuInfoFallback();
            // The name comes from the resource repository, not from a parameter; the manufacturer
            // information text is stored as the address.
            manuInfoFallback.Name = ResourceRepository.ManufName;
            manuInfoFallback.Mail = manufacturerMail;
            manuInfoFallback.Url = manufacturerUrl;
            manuInfoFallback.Adress = manufacturerInformation;
            manuInfoFallback.Description = string.Empty;
            manuInfoFallback.DbVersion = catalogueVersion;
            manuInfoFallback.Logo = PDFLogo;

            return manuInfoFallback;
        }

        /// <summary>
        /// build path that doesn't already exist
        /// </summary>
        /// <param name="manufacturerName">Name of the manufacturer for userfriendly filenaming</param>
        private string GetTmpPdfPath(string manufacturerName)
        {
            var tmpPdfOutputPath = GetPathToPdfFolder();

            int i = 0;
            string fileName;
            do
            {
                // The first candidate has no suffix; after it i jumps from 0 to 2, so the sequence
                // for "M" is "M.pdf", "M (2).pdf", "M (3).pdf", and the first one that does not
                // exist is returned.
                if (i > 0) fileName = manufacturerName + " (" + i + ")" + ".pdf";
                else fileName = manufacturerName + ".pdf";
                fileName = Path.Combine(tmpPdfOutputPath, fileName);
                if (i == 0) i = 1;
                i++;
            }
            while (File.Exists(fileName));

            return fileName;
        }

        /// <summary>
        /// build path to PDF folder; create directory if it doesn't exist
        /// </summary>
        private static string GetPathToPdfFolder()
        {
            // All PDFs share one "TmpPdfOutput" folder in the user's temp path.
            var tmpPdfOutput = Path.GetTempPath();
            tmpPdfOutput = Path.Combine(tmpPdfOutput, "TmpPdfOutput");

            if (!Directory.Exists(tmpPdfOutput))
                Directory.CreateDirectory(tmpPdfOutput);

            return tmpPdfOutput;
        }

        /// <summary>
        /// fill pdftranslation
        /// </summary>
        private Translation GetPdfTranslations()
        {
            // Each notice and headline text of the PDF is filled from the resource repository, so
            // it follows the current UI language.
            return new Translation
            {
                Dimension = ResourceRepository.Dimension,
                ErrorPdfIsOpen = ResourceRepository.PdfIsAlreadyOpen,
                NoticeCreatedByDial = ResourceRepository.PdfExportCreatedByRalnerenPlugin,
                NoticeDescription = ResourceRepository.PleaseReferToTheCatalogueForFurtherInfo,
                NoticeDesignSpecification = ResourceRepository.TechnicalAndDesignSpecificationsSubjectToChange,
                NoticeEquipment = ResourceRepository.MultipleEquipmentAvailable,
                NoticeLdcPart = ResourceRepository.PdfExportLdcPartNotice,
                PdfEquipmentSingleHeadline = ResourceRepository.Equipment,
                PdfEquipmentMultiHeadline = ResourceRepository.MultipleEquipmentHeadline
            };
        }

        /// <summary>
        /// deletes old PDF's
        /// </summary>
        public void DeleteOldPdfFiles(string manufacturerName)
        {
            // GetPathToPdfFolder creates the folder, so the existence check below only fails if it
            // vanished in between.
            var tmpPdfPath = GetPathToPdfFolder();
            if (Directory.Exists(tmpPdfPath) == false) return;

            var myFiles = Directory.GetFiles(tmpPdfPath);
            foreach (var fileName in myFiles)
            {
                // Both tests match anywhere in the full path, not just the file name; an empty
                // manufacturer name therefore matches every file whose path contains ".pdf".
                if (fileName.Contains(manufacturerName) && fileName.Contains(".pdf"))
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (Exception ex)
                    {
                        // A file that cannot be deleted, for example because it is still open, is
                        // logged and skipped, and the loop carries on.
                        _logger.Error(ex, string.Format(ErrorMessages.CouldNotDeletePdf, fileName));
                    }
                }
            }
        }

        /// <summary>
        /// Provides a connection-established access to the given article to send it to RalneRen
        /// </summary>
        /// <param name="nodeId">The node id of the article to send</param>
        public void SendToRalneren(int nodeId)
        {
            try
            {
                // The connection is held only for the load; the validity check and sending below
                // work on the loaded article alone.
                _dba.OpenDBConnection(); // important!
                var article = _dba.GetLuminaireUsingFileCache(nodeId, 0);
                _dba.CloseDBConnection(); // important!!
                // Articles with invalid photometries are logged by name and ID and not sent; no
                // exception reaches the caller.
                if (DALux.ULDEngine.HasArticleInvalidPhotometries(article) == true)
                {
                    _logger.Error("Article has invalid photometrys and cant be send to RalneRen: " + article.Name + "||" + article.ID);
                    return;
                }

                DALux.ULDEngine.CreateULDAndSendToProject(article, false);
                _logger.Info("Article was send to RalneRen");
            }
            catch (Exception ex)
            {
                // When there is an inner exception, its message is logged instead of the outer
                // one.
                if (ex.InnerException != null)
                {
                    _logger.Error(ex, ex.InnerException.Message);
                }
                else
                {
                    _logger.Error(ex, ex.Message);
                }
            }
        }
    }
}
