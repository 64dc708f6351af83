/*
 * Builds datasheet PDFs for a list of articles or a list of lamps by filling a stylesheet-driven
 * document converter with texts, pictures and article or lamp lists, then rendering it to a file.
 * Each run sets the language and database on static holders and writes a stylesheet: the built-in
 * resource with its font swapped, or a caller-supplied file. It then prepares chart settings and
 * builds the converter from both. Per item, images are shrunk, names and descriptions are wrapped
 * and cut to fit, and notice texts are attached as extra language-dependent entries. After
 * rendering, the file is opened with the default program and a temporary stylesheet is deleted.
 */
namespace PdfStandardDocument
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Landeno.Graphics;
    using Landeno.PhotometrySuite.Charts.DataInterface;
    using Landeno.PhotometrySuite.Charts.Module;
    using Landeno.Data.OleDatabases;
    using global::EcrionReporter;
    using global::EcrionReporter.GroupRule;
    using global::EcrionReporter.Structure;
    using global::Structure;

    using PdfStandardDocument.Properties;

    using SkiaSharp;

    using System.IO;
    using File = System.IO.File;

    public class StandardPdf : IPdfCreator
    {
        /// <summary>
        /// The lamp ignore-rule strings stay null with this constructor, and both hide flags stay
        /// false.
        /// </summary>
        public StandardPdf()
        {
            Translation = new Translation();
        }

        public StandardPdf(string lampIgnoreRule, string logic, string ignoreGroupName, string excludeGroupName, string ignoreLampDataRuleGroups, string ignoreLampDataRuleExludeGroups)
        {
            Translation = new Translation();

          _lampIgnoreRule = lampIgnoreRule;
          _lampIgnoreRuleLogic = logic;
          _lampIgnoreGroupName = ignoreGroupName;
          _lampExcludeGroupName = excludeGroupName;
          _lampIgnoreDataRuleGroups = ignoreLampDataRuleGroups;
          _lampIgnoreDataRuleExcludeGroups = ignoreLampDataRuleExludeGroups;
        }

        /// <summary>
        /// The two hide flags arrive as text; bool.Parse accepts only "true" or "false"
        /// (case-insensitive) and throws on anything else, including null.
        /// </summary>
        public StandardPdf(
            string lampIgnoreRule,
            string logic,
            string ignoreGroupName,
            string excludeGroupName,
            string ignoreLampDataRuleGroups,
            string ignoreLampDataRuleExludeGroups,
            string hideGroup1,
            string hideGroup2)
        {
            Translation = new Translation();

          _lampIgnoreRule = lampIgnoreRule;
          _lampIgnoreRuleLogic = logic;
          _lampIgnoreGroupName = ignoreGroupName;
          _lampExcludeGroupName = excludeGroupName;
          _lampIgnoreDataRuleGroups = ignoreLampDataRuleGroups;
          _lampIgnoreDataRuleExcludeGroups = ignoreLampDataRuleExludeGroups;
          HideGroup1 = bool.Parse(hideGroup1);
          HideGroup2 = bool.Parse(hideGroup2);
        }

        /// <summary>
        /// Either built by InitPolarSettings on each run or supplied once through
        /// OverridePolarLdcSettings; it is captured into the converter settings, so it must be
        /// ready before InitEcrionSettings.
        /// </summary>
        private IPolarLdcSettings _polarLdcSettings;
        private EcrionSettings _ecrionSettings;
        private IEcrionStructure _ecrion;
        /// <summary>
        /// Shared scratch list for AssignNoticeLdc; it is cleared and refilled for every article
        /// and created lazily by GetPhotometricGeometries.
        /// </summary>
        private List<int> _photometricGeometryIds;
        /// <summary>
        /// Static, so it is shared by all instances; IsUnicode reads it during font selection, and
        /// the lamp path sets it to an empty list.
        /// </summary>
        private static List<Article> _articles;
        /// <summary>
        /// Static backing field of Font, so setting Font on one instance changes the font for every
        /// instance.
        /// </summary>
        private static string _font;

        public Translation Translation { get; set; }

        public Dictionary<string, string> AdditionalTranslations { get; set; }

        public string DatasheetStylePath { get; set; }

        /// <summary>
        /// Cleared only by OverridePolarLdcSettings and never set back, so a supplied settings
        /// object is reused by every later run of this instance.
        /// </summary>
        private bool _useStandardPolarLdcSettings = true;

        private string _lampIgnoreRule { get; set; }

        private string _lampIgnoreRuleLogic { get; set; }

        private string _lampIgnoreGroupName { get; set; }

        private string _lampExcludeGroupName { get; set; }

        private string _lampIgnoreDataRuleGroups { get; set; }

        private string _lampIgnoreDataRuleExcludeGroups { get; set; }

        /// <summary>
        /// Read by GetFontName, so it must be set before the stylesheet is written or any text is
        /// measured.
        /// </summary>
        private int _lcid { get; set; }

        /// <summary>
        /// Gets or sets the Font. 
        /// Use name of installed font
        /// </summary>
        public string Font
       {
          // When non-empty this name wins over every font GetFontName would choose otherwise.
          get { return _font; }
          set { _font = value; }
       }

        public bool HideGroup1 { get; set; }

        public bool HideGroup2 { get; set; }

        /// <summary>
        /// Order matters: _articles and _lcid are set before the stylesheet is written because the
        /// font choice reads them, and polar settings precede the converter settings that capture
        /// them.
        /// </summary>
        public void CreatePdf(List<Article> articles, int lcid, DBA dba, string fileName, ManuInfoFallback manuInfoFallback)
        {
            // Initialize
            _articles = articles;
            // A zero language id is replaced by 2057 before anything reads it, so the static
            // holders, font choice and date format all use the substituted value.
            if (lcid == 0)
            {
                lcid = 2057;
            }

            _lcid = lcid;
            DatabaseInfos.Dba = dba;
            DatabaseInfos.LangId = lcid;

            // Save xsl file
            string stylesheet = SaveXslFileFromResource(lcid, false);

            // Init Polar Settings
            InitPolarSettings();

            // Init Ecrion
            _ecrionSettings = InitEcrionSettings(stylesheet, fileName);
            // The converter is rebuilt on every run, so texts assigned in an earlier run do not
            // carry over.
            _ecrion = new EcrionStructureConverter(_ecrionSettings, dba);

            ManuInfo manuInfo = GetManuInfos(dba, lcid, manuInfoFallback);

            // With an empty article list the loop body never runs; headlines, manufacturer info,
            // date and the empty list are still assigned and rendered.
            foreach (Article article in articles)
            {
                if (string.IsNullOrEmpty(stylesheet))
                {
                    MessageBox.Show(Translation.ErrorPdfIsOpen);
                    return;
                }

                // Set before the notice helpers run; AssignLampInformation returns early when this
                // static holder is null.
                ArticleInfo.SelectedArticle = article;
                if (article.Picture != null)
                {
                    var image = Imaging.ByteToImage(article.Picture.BinaryContent);
                    var mediumWidth = 250;
                    // Pictures larger than 250 in either direction are passed to the helper with a
                    // 250 by 250 box; smaller ones are re-encoded at their own size, so every
                    // picture goes through the helper.
                    if (image.Width > mediumWidth || image.Height > mediumWidth)
                    {
                        article.Picture.BinaryContent = GetImageByteArrayForPdf(image, mediumWidth, mediumWidth);
                    }
                    else
                    {
                        article.Picture.BinaryContent = GetImageByteArrayForPdf(image, image.Width, image.Height);
                    }
                }

                // For mounting type 4 the first geometry's sizes are rotated in place: X takes Y,
                // Y takes Z, Z takes the old X, so (1, 2, 3) becomes (2, 3, 1). The article object
                // is changed, so a second run on the same list rotates again.
                if (article.MountingNode != null && article.MountingNode.RalnerenMountingType == 4)
                {
                    // Travers
                    Geometry geometry = article.Geometries.FirstOrDefault();
                    if (geometry != null)
                    {
                        double sizeX = geometry.SizeX;
                        geometry.SizeX = geometry.SizeY;
                        geometry.SizeY = geometry.SizeZ;
                        geometry.SizeZ = sizeX;
                    }
                }

                // Each helper may also rewrite the article's description or name in place; a
                // non-blank return is stored as an extra entry under the given type name, and a
                // blank return adds nothing.
                AssignCustomAttribute(article, "NoticeDescription", AssignArticleDescription(article, lcid));
                AssignCustomAttribute(article, "NoticeLdcDescription", AssignNoticeLdc(article));
                AssignCustomAttribute(article, "NoticeEquipment", AssignLampInformation(article, lcid));
                AssignCustomAttribute(article, "NoticeArticleName", AssignArticleName(article, lcid));

                // A new processor is built per article over the shared converter, and both hide
                // flags are passed on every time.
                GroupRuleProcessor groupRuleProcessor = new GroupRuleProcessor(_ecrion);
                groupRuleProcessor.ProcessRules(HideGroup1, HideGroup2);
            }

           _ecrion.AssignText("EquipmentHeadlineSingle", Translation.PdfEquipmentSingleHeadline);
           _ecrion.AssignText("EquipmentHeadlineMultiple", Translation.PdfEquipmentMultiHeadline);

            AssignManufacturerInfo(manuInfo, lcid);

           _ecrion.AssignText("NoticeDesign", Translation.NoticeDesignSpecification);

           // The short date pattern "d" of the run's language id, so the date format follows the
           // datasheet language, not the machine's culture.
           _ecrion.AssignText("Date", DateTime.Now.ToString("d", new System.Globalization.CultureInfo(lcid)));

           // Receives the articles after their names, descriptions and extra entries were edited
           // above.
           _ecrion.AssignArticleList("ArticleList", articles, lcid);

            // Runs after every standard text, so a caller key that matches a standard key is
            // assigned to the converter again, after the standard value.
            AssignAdditionalTranslations();

            // Render to pdf
            RenderPdf(fileName);

            // Any failure to launch a viewer is ignored, so a missing PDF association does not
            // fail the run. The finally block still removes the temporary stylesheet.
            try
            {
                // Start pdf with default programm
                Process pdf = new Process
                                  {
                                      StartInfo =
                                          {
                                              FileName = fileName
                                          }
                                  };

                pdf.Start();
            }
            catch (Exception)
            {
                // Do nothing
            }
            finally
            {
                // Remove temp xsl
                if (stylesheet != DatasheetStylePath && File.Exists(stylesheet))
                {
                    // The comparison keeps a caller-supplied stylesheet from being deleted; only
                    // the file written to the temp folder is removed.
                    File.Delete(stylesheet);
                }
            }

          // Clears the static search table on the shared holder so later runs start without it.
          ArticleInfo.ArticleSearchTable = null;
        }

        /// <summary>
        /// Same flow as CreatePdf for lamps, with a 180 cap on pictures, no geometry rotation and
        /// extra lamp-specific label texts.
        /// </summary>
        public void CreateLampPdf(List<LampGeometry> lamps, int lcid, DBA dba, string fileName, ManuInfoFallback manuInfoFallback)
        {
            // An empty list makes IsUnicode return false, so the font choice here depends only on
            // the installed fonts, the language id and Font.
            _articles = new List<Article>();
            if (lcid == 0)
            {
                lcid = 2057;
            }

            _lcid = lcid;
            DatabaseInfos.Dba = dba;
            DatabaseInfos.LangId = lcid;

            // Save xsl file
            string stylesheet = SaveXslFileFromResource(lcid, true);

            // Init Polar Settings
            InitPolarSettings();

            // Init Ecrion
            _ecrionSettings = InitEcrionSettings(stylesheet, fileName);
            _ecrion = new EcrionStructureConverter(_ecrionSettings, dba);
            ManuInfo manuInfo = GetManuInfos(dba, lcid, manuInfoFallback);

            // Unlike CreatePdf, this check runs once before the loop, so it applies even to an
            // empty lamp list.
            if (string.IsNullOrEmpty(stylesheet))
            {
                MessageBox.Show(Translation.ErrorPdfIsOpen);
                return;
            }

            var mediumWidth = 180;

            foreach (LampGeometry lamp in lamps)
            {
                ArticleInfoLamp.SelectedArticle = lamp;
                if (lamp.Picture != null)
                {
                    var image = Imaging.ByteToImage(lamp.Picture.BinaryContent);
                    if (image.Width > mediumWidth || image.Height > mediumWidth)
                    {
                        lamp.Picture.BinaryContent = GetImageByteArrayForPdf(image, mediumWidth, mediumWidth);
                    }
                    else
                    {
                        lamp.Picture.BinaryContent = lamp.Picture.BinaryContent;
                    }
                }

                // Converts the lamp's sizes in place, before the dimension label is chosen and
                // before the lamp list is handed to the converter.
                ConvertLampDimensions(lamp);
                // Only shapes 1 and 2 set the dimensions label; for any other shape
                // "PdfTextDimensions" is left unassigned.
                if (lamp.LampData.Shape == 1) // Box
                {
                   _ecrion.AssignText("PdfTextDimensions", Translation.PdfTextDimensionsLWH);
                }
                else if (lamp.LampData.Shape == 2) // Cylinder
                {
                   _ecrion.AssignText("PdfTextDimensions", Translation.PdfTextDimensionsDH);
                }
                
                AssignCustomLampAttribute(lamp, "NoticeDescription", AssignLampDescription(lamp, lcid));
                AssignCustomLampAttribute(lamp, "NoticeArticleName", AssignLampName(lamp, lcid));

                // A new processor is built per lamp over the shared converter, as in the article
                // path.
                GroupRuleProcessor groupRuleProcessor = new GroupRuleProcessor(_ecrion);
                groupRuleProcessor.ProcessRules(HideGroup1, HideGroup2);
            }
            AssignManufacturerInfo(manuInfo, lcid);
           _ecrion.AssignText("NoticeDesign", Translation.NoticeDesignSpecification);
           _ecrion.AssignText("Date", DateTime.Now.ToString("d", new System.Globalization.CultureInfo(lcid)));
           _ecrion.AssignLampList("ArticleList", lamps, lcid);

            // Additional Translations
            SetTranslationsForLampPdf();
            AssignAdditionalTranslations();

            RenderPdf(fileName);

            try
            {
                // Start pdf with default programm
                Process pdf = new Process
                {
                    StartInfo =
                                          {
                                              FileName = fileName
                                          }
                };

                pdf.Start();
            }
            catch (Exception)
            {
                // Do nothing
            }
            finally
            {
                // Remove temp xsl
                if (stylesheet != DatasheetStylePath && File.Exists(stylesheet))
                {
                    File.Delete(stylesheet);
                }
            }

          // Clears the article holder's search table even though this path sets only the lamp
          // holder's selected item.
          ArticleInfo.ArticleSearchTable = null;
        }

        /// <summary>
        /// A null argument is ignored and the built-in defaults stay in use; must be called before
        /// CreatePdf or CreateLampPdf to take effect.
        /// </summary>
        public void OverridePolarLdcSettings(IPolarLdcSettings polarLdcSettings)
        {
            if (polarLdcSettings != null)
            {
                _useStandardPolarLdcSettings = false;
                _polarLdcSettings = polarLdcSettings;
            }
        }

        private void AssignAdditionalTranslations()
        {
            // A null or empty dictionary assigns nothing.
            if (AdditionalTranslations != null && AdditionalTranslations.Any())
            {
                foreach (var additionalTranslation in AdditionalTranslations)
                {
                   _ecrion.AssignText(additionalTranslation.Key, additionalTranslation.Value);
                }
            }
        }

        /// <summary>
        /// Labels used only by the lamp stylesheet; called after the lamp loop and before the
        /// caller's additional translations.
        /// </summary>
        private void SetTranslationsForLampPdf()
        {
           _ecrion.AssignText("BallastNone", Translation.BallastNone);
           _ecrion.AssignText("BallastElectronic", Translation.BallastElectronic);
           _ecrion.AssignText("BallastMagnetic", Translation.BallastMagnetic);
           _ecrion.AssignText("BallastElectronicOrMagnetic", Translation.BallastElectronicOrMagnetic);
           _ecrion.AssignText("PdfTextColorRenderingIndex", Translation.PdfTextColorRenderingIndex);
           _ecrion.AssignText("PdfTextColorTemperature", Translation.PdfTextColorTemperature);
           _ecrion.AssignText("PdfTextEfficacy", Translation.PdfTextEfficacy);
           _ecrion.AssignText("PdfTextFlux", Translation.PdfTextFlux);
           _ecrion.AssignText("PdfTextIntegratedBallast", Translation.PdfTextIntegratedBallast);
           _ecrion.AssignText("PdfTextLampColor", Translation.PdfTextLampColor);
           _ecrion.AssignText("PdfTextLampType", Translation.PdfTextLampType);
           _ecrion.AssignText("PdfTextPower", Translation.PdfTextPower);
           _ecrion.AssignText("PdfTextSocket", Translation.PdfTextSocket);
           _ecrion.AssignText("PdfTextVoltage", Translation.PdfTextVoltage);
           _ecrion.AssignText("PdfTextRequiredBallast", Translation.PdfTextRequiredBallast);
           _ecrion.AssignText("PdfTextHalfSpreadDivergence", Translation.PdfTextHalfSpreadDivergence);
        }

        private void RenderPdf(string fileName)
        {
            // GetFileName returns an empty string for a path ending in a directory separator, and
            // then nothing is rendered.
            string fileNameOnly = Path.GetFileName(fileName);
            if (string.IsNullOrEmpty(fileNameOnly))
            {
                return;
            }

            // If any process with this name shows the target file name in its window title,
            // rendering is skipped without an error and the caller still tries to open the
            // existing file.
            foreach (Process process in Process.GetProcessesByName("AcroRd32"))
            {
                if (process.MainWindowTitle.Contains(fileNameOnly))
                {
                    // pdf already open with same name. This causes an error on saving!
                    return;
                }
            }

            try
            {
                // A render failure reaches the caller. Temp files are deleted whether or not
                // rendering succeeded.
                _ecrion.Render();
            }
            catch (Exception)
            {
                // Exception if Pdf is open
                _ecrion.DeleteTempFiles();
                throw;
            }

           _ecrion.DeleteTempFiles();
        }

        /// <summary>
        /// Rebuilt on every run unless an override was supplied, so changes made to the defaults
        /// outside this method do not persist between runs.
        /// </summary>
        private void InitPolarSettings()
        {
            if (_useStandardPolarLdcSettings)
            {
                // OverridePolarLdcSettings(can be used e.g. from dimmsettings)
                _polarLdcSettings = ChartSettings.CreateForPolarLdc();
                // Light grey (211, 211, 211) cross lines, no frame, and one 13 pt size for all
                // three font size settings.
                _polarLdcSettings.CrossLineColor = (SKColorWrapper)new SKColor(211, 211, 211);
                _polarLdcSettings.DrawFrame = false;
                _polarLdcSettings.FontSizeHugeInPt = 13;
                _polarLdcSettings.FontSizeNormalInPt = 13;
                _polarLdcSettings.FontSizeSmallInPt = 13;
            }
        }

        /// <summary>
        /// Copies the current field values, so the lamp rule strings and polar settings must be set
        /// before this call.
        /// </summary>
        private EcrionSettings InitEcrionSettings(string path, string pdfFilenName)
        {
            return new EcrionSettings
            {
                StyleSheet = path,
                OutputFile = pdfFilenName,
                PolarLdcSettings = _polarLdcSettings,
                IgnoreLampRule = _lampIgnoreRule,
                IgnoreLampRuleLogic = _lampIgnoreRuleLogic,
                IgnoreLampGroupName = _lampIgnoreGroupName,
                ExludeLampGroupName = _lampExcludeGroupName,
                LampIgnoreDataRuleGroups = _lampIgnoreDataRuleGroups,
                LampIgnoreDataRuleExcludeGroups = _lampIgnoreDataRuleExcludeGroups
            };
        }

        /// <summary>
        /// A caller-supplied stylesheet is used only if the file exists, and its font is left
        /// untouched; otherwise the built-in resource is written to a fresh random temp folder.
        /// </summary>
        private string SaveXslFileFromResource(int lcid, bool lampPdf = false)
        {
            // Check if path is given
            if (!string.IsNullOrEmpty(DatasheetStylePath) && File.Exists(DatasheetStylePath))
            {
                return DatasheetStylePath;
            }

            string stylesheetDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(stylesheetDirectory);
            string filePath = Path.Combine(stylesheetDirectory, lampPdf ? "StandardLampDatasheetStyle.xsl" : "StandardDatasheetStyle.xsl");

            // The folder was just created with a random name, so this file normally does not exist
            // yet.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            string xslt = lampPdf ? Resources.StandardLampDatasheetStyle : Resources.StandardDatasheetStyle;

          // Font swapping applies only to the built-in resource; it reads _lcid and possibly
          // _articles through GetFontName.
          xslt = ReplaceXslFont(xslt);

            File.WriteAllText(filePath, xslt);

            return filePath;
        }

        /// <summary>
        /// Replace font with system font for unicode char support
        /// </summary>
        /// <param name="xslt">
        /// The xslt.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string ReplaceXslFont(string xslt)
        {
            // Every occurrence of the substring "Arial" is replaced, wherever it appears in the
            // stylesheet text.
            xslt = xslt.Replace("Arial", GetFontName());
            return xslt;
        }

        /// <summary>
        /// Returns true when any article, any of its lamps or any of its groups has text outside
        /// the 0 to 255 character range in the run language or in language 0; it stops at the first
        /// hit.
        /// </summary>
        private static bool IsUnicode(int lcid)
        {
            foreach (Article article in _articles)
            {
                if (LangDepInfosContainsUnicode(article.LangDepInfos, lcid))
                {
                    return true;
                }

                if (article.GetLamps().Any(lamp => LangDepInfosContainsUnicode(lamp.LangDepInfos, lcid)))
                {
                    return true;
                }

                if (article.Groups.Any(group => LangDepInfosContainsUnicode(group.LangDepInfos, lcid)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each entry is checked in the requested language and then in language 0, where an empty
        /// or null value is skipped.
        /// </summary>
        private static bool LangDepInfosContainsUnicode(IEnumerable<LanguageDependentInformation> langDepInfos, int lcid)
        {
            foreach (LanguageDependentInformation langDepInfo in langDepInfos)
            {
                string content = langDepInfo.GetContent(lcid);
                if (content.Any(c => c > 255))
                {
                    return true;
                }

                content = langDepInfo.GetContent(0);
                if (!string.IsNullOrEmpty(content))
                {
                    if (content.Any(c => c > 255))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds manufacturer data for the language, passing the fallback through; a null result
        /// makes AssignManufacturerInfo assign nothing.
        /// </summary>
        private static ManuInfo GetManuInfos(DBA dba, int langId, ManuInfoFallback manuInfoFallback)
        {
            FactoryManuInfo factory = new FactoryManuInfo();
            return factory.CreateManuInfo(dba, langId, manuInfoFallback);
        }

        /// <summary>
        /// Blank or whitespace-only content adds nothing, so helpers signal "no notice" by
        /// returning an empty string. Each call appends a new entry and does not replace an earlier
        /// one with the same type name.
        /// </summary>
        private void AssignCustomAttribute(Article article, string type, string content)
        {
            if (!string.IsNullOrWhiteSpace(content))
            {
                LanguageDependentInformation languageDependentInformation = new LanguageDependentInformation
                {
                    DialDefined = 0,
                    InformationTypeID = 36,
                    TypeName = type,
                    Content = content
                };
                article.LangDepInfos.Add(languageDependentInformation);
            }
        }

        /// <summary>
        /// Same as AssignCustomAttribute, but for a lamp's entry list.
        /// </summary>
        private void AssignCustomLampAttribute(LampGeometry lamp, string type, string content)
        {
            if (!string.IsNullOrWhiteSpace(content))
            {
                LanguageDependentInformation languageDependentInformation = new LanguageDependentInformation
                {
                    DialDefined = 0,
                    InformationTypeID = 36,
                    TypeName = type,
                    Content = content
                };
                lamp.LangDepInfos.Add(languageDependentInformation);
            }
        }

        /// <summary>
        /// An installed "Arial Unicode MS" is preferred; otherwise a fixed family is picked for
        /// some language ids, 1029 keeps Arial, and other ids switch to SimSun when Font is set or
        /// article text goes beyond the 0 to 255 range. A non-empty Font is returned at the end
        /// regardless of that choice.
        /// </summary>
        private string GetFontName()
        {
            bool isAvailable = FontFamily.Families.Any(x => x.Name.Equals("Arial Unicode MS"));
            string font = "Arial";
            if (isAvailable)
            {
                font = "Arial Unicode MS";
            }
            else
            {
                int langId = _lcid;
                switch (langId)
                {
                    case 1029: // CZ
                        break;
                    case 1041:
                        font = "MS Mincho";
                        break;
                    case 1028:
                    case 2052: // CN
                        font = "PMingLiU";
                        break;
                    case 1049:
                        font = "DejaVu Sans";
                        break;
                    case 1042:
                        font = "Batang";
                        break;
                    default:
                        if (!string.IsNullOrEmpty(_font) || IsUnicode(_lcid))
                        {
                           font = "SimSun";
                        }

                        break;
                }
            }

            if (string.IsNullOrEmpty(_font))
            {
                return font;
            }

            return _font;
        }

        /// <summary>
        /// Wraps the description at 9 pt to a width of 360 to count lines. Up to 32 lines, the
        /// description is written back unchanged and no notice is returned; above 32, only the
        /// first 32 wrapped lines are stored with "..." and the description notice is returned.
        /// </summary>
        private string AssignArticleDescription(Article article, int langId)
        {
            string description = article.GetDescription(langId);
            int lines = 0;
            int counter = 0;
            string endDescription = string.Empty;
            Font font = new Font(GetFontName(), 9f, FontStyle.Regular, GraphicsUnit.Point);
            var wordEnd = string.Empty;
            var lineEnd = string.Empty;
            var lastChar = new char();
            // Characters gather in wordEnd with any trailing space; at a space, CR or LF the word
            // joins the current line if the line stays within 360, else the line is emitted and
            // the word starts a new one. A CR followed by LF emits the current line, while a lone
            // LF only ends a word.
            foreach (char character in description)
            {
                if (lastChar == '\r' && character == '\n')
                {
                    endDescription += lineEnd + wordEnd + "\r\n";
                    lineEnd = string.Empty;
                    wordEnd = string.Empty;
                    lastChar = character;
                    counter++;
                    continue;
                }
                if (character != '\r' && character != '\n')
                {
                    wordEnd += character;
                }

                if (character == ' ' || character == '\r' || character == '\n')
                {
                    if (GetTextWidth((lineEnd + wordEnd), font) > 360)
                    {
                        endDescription += lineEnd + "\r\n";
                        lineEnd = wordEnd;
                    }
                    else
                    {
                        lineEnd += wordEnd;
                    }

                    wordEnd = string.Empty;
                }

                lastChar = character;
                counter++;
            }

            // Text with no emitted line break leaves endDescription blank, and the original text
            // is split instead, so short descriptions count as one line.
            if (string.IsNullOrWhiteSpace(endDescription))
            {
                endDescription = description;
            }
               

            var descrList = endDescription.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None).ToList();
            lines += descrList.Count;
            // Example: 40 wrapped lines become lines = 32, RemoveRange drops the last 8, and
            // SetDescription stores the 32 lines with "...".
            if (lines > 32)
            {
                lines = Math.Min(lines, 32);
                descrList.RemoveRange(lines, descrList.Count - lines); // Reduce line amount to the maximum
                return SetDescription(article, langId, out description, descrList);
            }

            article.SetDescription(langId, description);
            return string.Empty;
        }

        /// <summary>
        /// A 1 by 1 bitmap only supplies a Graphics object for GDI+ measuring; the width is in that
        /// surface's units.
        /// </summary>
        private float GetTextWidth(string text, Font f)
        {
            float result = 0;
            using (var m_Font = new Bitmap(1, 1))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(m_Font))
                {
                    result = graphics.MeasureString(text, f).Width;
                    return result;
                }
            }
        }

        /// <summary>
        /// Overwrites the caller's description through the out parameter with the lines joined by
        /// CR LF, each line ending in CR LF, and stores it with "..." appended.
        /// </summary>
        private string SetDescription(Article article, int langId, out string description, List<string> descriptionLines)
        {
            description = string.Empty;
            foreach (string descrLine in descriptionLines)
            {
                description += descrLine + "\r\n";
            }

            article.SetDescription(langId, $"{description}...");
            return Translation.NoticeDescription;
        }

        /// <summary>
        /// Same wrapping as the article version but at 8 pt, width 200, measured with TextRenderer.
        /// Truncation starts above 28 lines or above 840 characters; counter counts every
        /// character, CR and LF included.
        /// </summary>
        private string AssignLampDescription(LampGeometry lamp, int langId)
        {
            string description = lamp.GetDescription(langId);
            int lines = 0;
            int counter = 0;
            string endDescription = string.Empty;
            Font font = new Font(GetFontName(), 8f, FontStyle.Regular, GraphicsUnit.Point);
            var wordEnd = string.Empty;
            var lineEnd = string.Empty;
            var lastChar = new char();
            foreach (char character in description)
            {
                if (lastChar == '\r' && character == '\n')
                {
                    endDescription += lineEnd + wordEnd + "\r\n";
                    lineEnd = string.Empty;
                    wordEnd = string.Empty;
                    lastChar = character;
                    counter++;
                    continue;
                }
                if (character != '\r' && character != '\n')
                {
                    wordEnd += character;
                }

                if (character == ' ' || character == '\r' || character == '\n')
                {
                    if (TextRenderer.MeasureText(lineEnd + wordEnd, font).Width > 200)
                    {
                        endDescription += lineEnd + "\r\n";
                        lineEnd = wordEnd;
                    }
                    else
                    {
                        lineEnd += wordEnd;
                    }

                    wordEnd = string.Empty;
                }

                lastChar = character;
                counter++;
            }

            // Only CR LF splits here, unlike the article version, which also splits on a lone CR
            // or LF.
            var descrList = endDescription.Split(new[] { "\r\n" }, StringSplitOptions.None).ToList();

            lines = descrList.Count;
            // Example: 900 characters wrapping into 20 lines pass the counter test, RemoveRange
            // removes nothing, and all 20 lines are stored with "..." and the notice returned.
            if (counter > 840 || lines > 28)
            {
                lines = Math.Min(lines, 28);
                descrList.RemoveRange(lines, descrList.Count - lines); // Reduce line amount to the maximum
                description = string.Empty;
                foreach (string line in descrList)
                {
                    description += line + "\r\n";
                }

                lamp.SetDescription(langId, $"{description}...");
                return Translation.NoticeDescription;
            }

            lamp.SetDescription(langId, description);
            return string.Empty;
        }

        /// <summary>
        /// Fits the name at 24 pt into two lines of width 540. Words are shortened when a third
        /// overflow occurs; a name that wraps but still measures wider than the box is cut
        /// character by character. The stored name changes only in those two cases.
        /// </summary>
        private string AssignArticleName(Article article, int langId)
        {
            string geometryname = article.GetName(langId);
            // Only an exactly empty name falls back to language 0; a whitespace name is kept.
            if (geometryname == string.Empty)
            {
                geometryname = article.GetName(0);
            }

            int width = 0;
            int maxWidth = 540;
            int maxLines = 2;
            int lineCounter = 0;
            int newMaxEntitiesCounter = 0;
            bool shorten = false;
            Font writingFont = new Font(GetFontName(), 24f, FontStyle.Regular, GraphicsUnit.Point);

            string[] entities = geometryname.Split(' ');
            // Widths add up word by word, with a space width after each word that fits. The first
            // overflow starts line two, the second shrinks maxWidth by the width of "..." for the
            // last line, and the third ends the loop.
            for (int i = 0; i < entities.Count(); i++)
            {
                width = width + TextRenderer.MeasureText(entities[i], writingFont).Width;
                if (width >= maxWidth)
                {
                    lineCounter += 1;
                    if (lineCounter == maxLines)
                    {
                        maxWidth -= TextRenderer.MeasureText("...", writingFont).Width;
                        width = 0;
                    }
                    else if (lineCounter > maxLines)
                    {
                        // Example: if the third overflow occurs at word index 7, i becomes 6, the
                        // array is cut to its first 6 words and "..." is appended, so the
                        // overflowing word and the one before it are dropped.
                        i -= 1;
                        newMaxEntitiesCounter = i;
                        i = entities.Count();
                        shorten = true;
                    }
                    else
                    {
                        width = 0;
                    }
                }
                else
                {
                    width += TextRenderer.MeasureText(" ", writingFont).Width;
                }
            }

            if (shorten)
            {
                Array.Resize(ref entities, newMaxEntitiesCounter);
                geometryname = string.Join(" ", entities);
                geometryname += "...";
                article.SetName(langId, geometryname);
            }
            else if (TextRenderer.MeasureText(geometryname, writingFont, new Size(maxWidth, 300), TextFormatFlags.WordBreak).Width > maxWidth)
            {
                var correctedTitle = string.Empty;
                foreach (var partialTitle in geometryname)
                {
                    // Characters are added while the text plus the next character plus "..." still
                    // fits; the first character that would not fit ends the loop and "..." is
                    // appended.
                    if (TextRenderer.MeasureText(correctedTitle + partialTitle.ToString() + "...", writingFont, new Size(maxWidth, 300), TextFormatFlags.WordBreak).Width > maxWidth)
                    {
                        correctedTitle += "...";
                        break;
                    }
                    correctedTitle += partialTitle.ToString();
                }
                geometryname = correctedTitle;
                article.SetName(langId, geometryname);
            }

            return geometryname;
        }

        /// <summary>
        /// Like AssignArticleName but at 25 pt, width 500, with lineCounter starting at 1, so the
        /// first overflow already shrinks the width for "..." and the second ends the loop; there
        /// is no character-level fallback.
        /// </summary>
        private string AssignLampName(LampGeometry lamp, int langId)
        {
            string geometryname = lamp.GetName(langId);
            int width = 0;
            int maxWidth = 500;
            int maxLines = 2;
            int lineCounter = 1;
            int newMaxEntitiesCounter = 0;
            bool shorten = false;
            Font writingFont = new Font(GetFontName(), 25f, FontStyle.Regular, GraphicsUnit.Point);

            string[] entities = geometryname.Split(' ');
            for (int i = 0; i < entities.Count(); i++)
            {
                width = width + TextRenderer.MeasureText(entities[i], writingFont).Width;
                if (width >= maxWidth)
                {
                    lineCounter += 1;
                    if (lineCounter == maxLines)
                    {
                        maxWidth -= TextRenderer.MeasureText("...", writingFont).Width;
                        width = 0;
                    }
                    else if (lineCounter > maxLines)
                    {
                        // Unlike the article version there is no decrement. For example, a second
                        // overflow at word index 5 keeps the first 5 words, so only the
                        // overflowing word is dropped.
                        newMaxEntitiesCounter = i;
                        i = entities.Count();
                        shorten = true;
                    }
                    else
                    {
                        width = 0;
                    }
                }
                else
                {
                    width += TextRenderer.MeasureText(" ", writingFont).Width;
                }
            }

            if (shorten)
            {
                Array.Resize(ref entities, newMaxEntitiesCounter);
                geometryname = string.Join(" ", entities);
                geometryname += "...";
                lamp.SetName(langId, geometryname);
            }

            return geometryname;
        }

        /// <summary>
        /// Returns the LDC notice when the article's combinations reference more than one distinct
        /// photometry id. Two equipment entries with different file ids give 2 and the notice; the
        /// same id twice counts as 1.
        /// </summary>
        private string AssignNoticeLdc(Article article)
        {
            if (article == null)
            {
                return string.Empty;
            }

            // Clearing first keeps ids from the previous article out of the count, since the list
            // is shared across calls.
            _photometricGeometryIds?.Clear();
            GetPhotometricGeometries(article.GeometryCombis);

            if (_photometricGeometryIds != null && _photometricGeometryIds.Count > 1)
            {
                return Translation.NoticeLdcPart;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns nothing when there is no selected article, no search table or no lamps. Above 4
        /// lamps, long names are shortened in place; above 20 lamps, the equipment notice is
        /// returned.
        /// </summary>
        private string AssignLampInformation(Article article, int lcid)
        {
            List<LampGeometry> lamps = article.GetLamps();
            Font f = new Font(GetFontName(), 9f);

            if (ArticleInfo.SelectedArticle == null)
            {
                return string.Empty;
            }

            if (ArticleInfo.ArticleSearchTable == null)
            {
                return string.Empty;
            }

            if (lamps == null || lamps.Count == 0)
            {
                return string.Empty;
            }

            if (lamps.Count > 4)
            {
                foreach (LampGeometry lamp in lamps)
                {
                    string lampname = lamp.GetName(lcid);
                    // Names already ending in "..." are skipped, so running it again does not
                    // shorten a name twice.
                    if (TextRenderer.MeasureText(lampname, f).Width >= 140 && !lampname.EndsWith("..."))
                    {
                        // Keeps at most 20 characters and always drops at least the last one: a
                        // 30-character name keeps 20, and a 15-character name keeps 14, before
                        // "..." is appended.
                        lamp.SetName(lcid, lampname.Substring(0, Math.Min(20, lampname.Length - 1)) + "...");
                    }
                }
            }

            if (lamps.Count > 20)
            {
                return Translation.NoticeEquipment;
            }

            return string.Empty;
        }

        /// <summary>
        /// Convert lamp dimensions from m to mm.
        /// </summary>
        /// <param name="lamp">LampGeometry</param>
        private void ConvertLampDimensions(LampGeometry lamp)
        {
            // Changes the lamp in place, so a lamp passed through twice is scaled twice; for
            // example, 0.25 becomes 250 on the first pass.
            double length = lamp.LampData.Length;
            double width = lamp.LampData.Width;
            double height = lamp.LampData.Height;

            lamp.LampData.Length = length * 1000;
            lamp.LampData.Width = width * 1000;
            lamp.LampData.Height = height * 1000;
        }

        private void AssignManufacturerInfo(ManuInfo manuInfo, int langId)
        {
            // With no manufacturer data, the name, address, mail, web, footer note and logo fields
            // stay unassigned.
            if (manuInfo == null)
            {
                return;
            }

           _ecrion.AssignText("ManufName", manuInfo.Name);
           _ecrion.AssignText("ManufAdress", manuInfo.Adress);
           _ecrion.AssignText("ManufMail", manuInfo.Mail);
           // The footer note is the translated text followed directly by the database version,
           // with no separator added.
           _ecrion.AssignText("ManufNoticeLandeno", Translation.NoticeCreatedByDial + manuInfo.DbVersion);
           _ecrion.AssignText("ManufWeb", manuInfo.Url);
           _ecrion.AssignPicture("ManufLogo", manuInfo.Logo);
        }

        /// <summary>
        /// Collects distinct photometry IDs into the shared list, which the caller empties first, so that
        /// nested combinations add to it. Types are matched exactly, so
        /// subclasses of PhotometricGeometry, Equipment or LampGeometry are not picked up here.
        /// </summary>
        private void GetPhotometricGeometries(IEnumerable<GeometryCombi> geometryCombis)
        {
            // Created here on first use, so AssignNoticeLdc's null check before the call is only
            // needed for the first article.
            if (_photometricGeometryIds == null)
            {
                _photometricGeometryIds = new List<int>();
            }

            if (geometryCombis == null)
            {
                return;
            }

            foreach (GeometryCombi geometryCombi in geometryCombis)
            {
                foreach (Geometry geometry in geometryCombi.Geometries)
                {
                    if (Equals(geometry.GetType(), typeof(PhotometricGeometry)))
                    {
                        PhotometricGeometry photometricGeometry = geometry as PhotometricGeometry;
                        if (photometricGeometry != null && !_photometricGeometryIds.Contains(photometricGeometry.ID))
                        {
                            _photometricGeometryIds.Add(photometricGeometry.ID);
                        }
                    }
                    else if (Equals(geometry.GetType(), typeof(Equipment)))
                    {
                        Equipment equipment = geometry as Equipment;
                        if (equipment != null && equipment.PhotometryFile != null && !_photometricGeometryIds.Contains(equipment.PhotometryFile.ID))
                        {
                            _photometricGeometryIds.Add(equipment.PhotometryFile.ID);
                        }
                    }
                }

                // Nested combinations are walked depth-first into the same list, so a duplicate id
                // found at any depth is counted once.
                GetPhotometricGeometries(geometryCombi.GeometryCombis);

                // Optional geometries contribute only lamp photometry files; photometric
                // geometries and equipment inside optionals are not collected.
                foreach (Structure.GeometryOptional sop in geometryCombi.GeometryOptionals)
                {
                    foreach (Structure.Geometry geometry in sop.Geometries)
                    {
                        if (Equals(geometry.GetType(), typeof(LampGeometry)))
                        {
                            LampGeometry lampGeometry = geometry as LampGeometry;
                            if (lampGeometry != null && lampGeometry.PhotometryFile != null && !_photometricGeometryIds.Contains(lampGeometry.PhotometryFile.ID))
                            {
                                _photometricGeometryIds.Add(lampGeometry.PhotometryFile.ID);
                            }
                        }
                    }
                }

                foreach (Structure.GeometryCombiOptional geometryCombiOptional in geometryCombi.GeometryCombiOptionals)
                {
                    GetPhotometricGeometries(geometryCombiOptional.GeometryCombis);
                }
            }
        }

        /// <summary>
        /// The get image byte array for pdf.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="sizeX">The size X.</param>
        /// <param name="sizeY">The size y.</param>
        /// <returns>The <see cref="byte[]"/>.</returns>
        public static byte[] GetImageByteArrayForPdf(Image image, int sizeX, int sizeY)
        {
            // Both PDF paths pass either their cap box or the image's own size, so the actual
            // resizing and encoding rules are in the helper.
            return PdfImageHelper.GetResizedImageByteArray(image, sizeX, sizeY);
        }
    }
}
