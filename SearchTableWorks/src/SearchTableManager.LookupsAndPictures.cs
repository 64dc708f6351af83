/*
 * Builds the helper pieces of SearchTableManager: the SQL text for the luminaire or lamp search
 * table, cached translated lookups (mounting type names, light distribution labels, product type
 * labels), photometric file discovery on a module tree, and shrinking of stored pictures into a
 * separate column. SqlCommands keeps the table choice in static state, so the choice made there
 * holds for every instance. Product type labels are loaded once and then read from memory. Picture
 * resizing first makes sure the target column exists, then reads, resizes and saves each picture
 * in turn.
 */
using ImageProcessor;
using ImageProcessor.Imaging;
using ImageProcessor.Imaging.Formats;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using Landeno.Data.OleDatabases;
using Landeno.Infrastructure.Logging;
using Landeno.PhotometrySuite.Analytics;
using SearchTableWorks.Model;
using SearchTableWorks.StructureReaders;
using SearchTableWorksEnums;
using Structure;
using StructureEnums;
using Convert = System.Convert;
using File = Structure.File;
using Module = Structure.Module;

namespace SearchTableWorks
{
    public partial class SearchTableManager : IDisposable
    {
        /// <summary>
        /// Each query property reads the static SearchTableType on every access and returns the
        /// SearchTable text for Luminaire and the LampSearchTable text for any other value. Set
        /// SearchTableType before reading these properties. Because it is static, it is shared by
        /// all SearchTableManager instances.
        /// </summary>
        private static class SqlCommands
        {
            /// <summary>
            /// Until it is assigned, this holds the enum's default value. Properties that do not
            /// mention SearchTable read the same text whatever its value.
            /// </summary>
            public static SearchTableType SearchTableType { get; set; }

            public static string DeleteSearchTableEntries
            {
                get
                {
                    return
                        SearchTableType == SearchTableType.Luminaire
                            ? "Delete * FROM SearchTable WHERE ArticleNodeId = [ArtID:];"
                            : "Delete * FROM LampSearchTable WHERE ArticleNodeId = [ArtID:];";
                }
            }
            public static string InsertSearchTableEntry
            {
                get
                {
                    return
                        SearchTableType == SearchTableType.Luminaire
                            ? "INSERT INTO SearchTable ( ArticleNodeId, LanguageId, ProductPart, Category, [Value], NumericValue, Id, ParentId ) VALUES ( [ArtId:], [LangId:], [ProdPart:], [Cat:], [Val:], [NumVal:], [IdVal:], [Parent:] );"
                            : "INSERT INTO LampSearchTable ( ArticleNodeId, LanguageId, ProductPart, Category, [Value], NumericValue, Id, ParentId ) VALUES ( [ArtId:], [LangId:], [ProdPart:], [Cat:], [Val:], [NumVal:], [IdVal:], [Parent:] );";
                }
            }
            public static string PreFilterLangIdString
            {
                get
                {
                    return
                        SearchTableType == SearchTableType.Luminaire
                            ? "SELECT ArticleNodeId, ProductPart, Category, [Value], NumericValue, Id, ParentId FROM SearchTable WHERE LanguageId = [LangId:]"
                            : "SELECT ArticleNodeId, ProductPart, Category, [Value], NumericValue, Id, ParentId FROM LampSearchTable WHERE LanguageId = [LangId:]";
                }
            }
            /// <summary>
            /// The text is the same for both table types, because LanguageDependentInfo is not
            /// split by luminaire and lamp.
            /// </summary>
            public static string CheckLangDepInfosForLanguage
            {
                get { return "SELECT COUNT(ID) AS CountID FROM LanguageDependentInfo WHERE LanguageID=[langId]"; }
            }
            public static string CheckSearchTableForLanguage
            {
                get
                {
                    return
                        SearchTableType == SearchTableType.Luminaire
                            ? "SELECT DISTINCT LanguageID FROM SearchTable WHERE LanguageID=[langId]"
                            : "SELECT DISTINCT LanguageID FROM LampSearchTable WHERE LanguageID=[langId]";
                }
            }
            /// <summary>
            /// Grouping by type and language with HAVING type 1 returns one row per language that
            /// has at least one info of type 1.
            /// </summary>
            public static string GetUsedLanguages
            {
                get
                {
                    return
                        "SELECT LanguageDependentInfo.LanguageID FROM LanguageDependentInfo GROUP BY LanguageDependentInfo.LanguageDependentInfoTypeID, LanguageDependentInfo.LanguageID HAVING (((LanguageDependentInfo.LanguageDependentInfoTypeID)=1));";
                }
            }
        }

        /// <summary>
        /// The cache key joins mounting type, DialDefined and language with colons, so the same
        /// mounting type yields separate entries per language and per DialDefined value. Whatever
        /// GetMountingTypeName returns is stored, including an empty result, so a miss is not
        /// looked up again.
        /// </summary>
        private object GetValueFromMountingNode(Mounting mounting, int langId)
        {
            // prepare consistent key for both, cache and cache access
            string key = mounting.MountingType + ":" + mounting.DialDefined + ":" + langId;
            object result;
            if (_mountingTypeNameCache.ContainsKey(key))
            {
                result = _mountingTypeNameCache[key];
            }
            else
            {
                result = _dba.GetMountingTypeName(
                         mounting.MountingType,
                         mounting.DialDefined, langId, false);
                _mountingTypeNameCache.Add(key, result);
            }
            return result;
        }

        private string GetLumDistFromId(int lumDistTypeId, int langId)
        {
            // Language 0 is queried as UK English. This matches
            // AddInvariantProductTypeTranslations, which stores UK English labels under key 0.
            if (langId == 0)
            {
                langId = (int)Languages.UK_en;
            }
            var content = string.Empty;
            //get Lum/Dist Type fo LamdId
            var par = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            var lumDistTypeIdPar = new OleDatabaseCommandParameter("LumDistTypeId", OleDbType.Integer, lumDistTypeId);
            var langIdPar = new OleDatabaseCommandParameter("LangId", OleDbType.Integer, langId);
            par.Add(lumDistTypeIdPar);
            par.Add(langIdPar);
            DataTable lumDistTab = _dba.ExecuteDBQuery("SELECT Content FROM LumDistType WHERE ID=[LumDistTypeId:] AND LanguageID=[LangId:]", par, false);
            // Only the first matching row is used. When no row matches, the method returns an
            // empty string.
            if (lumDistTab.Rows.Count > 0)
            {
                content = ((string)(lumDistTab.Rows[0]["Content"]));
            }
            return content;
        }

        /// <summary>
        /// Gets the numeric content of types of infos.
        /// </summary>
        /// <param name="basicObject">The basic object.</param>
        /// <param name="infoType">infoType.</param>
        /// <returns>Value</returns>
        private static double GetInfoNumericContent(BasicObject basicObject, InfoTypes infoType)
        {
            foreach (Information information in basicObject.Infos)
            {
                // Only infos with DialDefined above zero count, and the first match wins.
                // Returning 0 when nothing matches cannot be told apart from a stored value of 0.
                if (information.DialDefined > 0 && information.InformationTypeID == ((int)infoType))
                {
                    return information.NumericContent;
                }
            }
            return 0;
        }

        #region IDisposable Members

        /// <summary>
        /// Both fields are null-checked because either may never have been created.
        /// </summary>
        public void Dispose()
        {
            if (_backgroundWorker != null)
            {
                _backgroundWorker.Dispose();
            }
            if (_table != null)
            {
                _table.Dispose();
            }
        }

        #endregion

        public void CancelSearchTableCreation()
        {
            // CancelAsync only sets a request flag that the worker's own loop must check. The
            // guard skips issuing a request a second time.
            if (!_backgroundWorker.CancellationPending)
            {
                _backgroundWorker.CancelAsync();
            }
        }
        /// <summary>
        /// Reconnects the db.
        /// </summary>
        private void ReconnectDatabase()
        {
            // All connections are closed before any are reopened. Language-dependent connections
            // exist only when _useSearchTablesDxbs is set, and they are cycled before the two main
            // connections reopen.
            _dba.CloseDBConnection();
            _oleDatabaseAccess.CloseDBConnection();
            if (_useSearchTablesDxbs)
            {
                foreach (var access in _langDepAccesses.Values)
                {
                    access.CloseDBConnection();
                    access.OpenDBConnection();
                }
            }
            _dba.OpenDBConnection();
            _oleDatabaseAccess.OpenDBConnection();
        }

        /// <summary>
        /// Get the photometric data to the specified article.
        /// </summary>
        /// <param name="module">Module instance.</param>
        /// <param name="photometricFiles">List of photometry structure file instances.</param>
        /// <returns>
        ///   <c>true</c> if photometric data available; otherwise, <c>false</c>.
        /// </returns>
        private static bool GetPhotometricFiles(Module module, out List<File> photometricFiles)
        {
            // The out list is assigned first, so callers get an empty list rather than null on
            // every false return.
            photometricFiles = new List<File>();

            if(module == null)
            {
                return false;
            }
            var checkSum2File = new Dictionary<string, File>();
            // System hardware returns the first photometry file on a PhotometricGeometry, and a
            // luminaire returns the first one on any channel geometry. Both return at once with a
            // single file. If neither finds one, or the module is another subtype, the per-channel
            // search below runs.
            if (module.NodeSubType == (int)NodeListNodeSubType.SystemHardware)
            {
                foreach (var geo in module.Geometries)
                {
                    if (geo is PhotometricGeometry)
                    {
                        foreach (var auxFile in geo.Files)
                        {
                            if (auxFile.NodeSubType == (int)NodeListNodeSubType.Photometry)
                            {
                                photometricFiles.Add(auxFile);
                                return true;
                            }
                        }
                    }
                }
            }
            else if (module.NodeSubType == (int)NodeListNodeSubType.Luminaire)
            {
                foreach (var chan in module.Channels)
                {
                    foreach (var geo in chan.Geometries)
                    {
                        foreach (var auxFile in geo.Files)
                        {
                            if (auxFile.NodeSubType == (int)NodeListNodeSubType.Photometry)
                            {
                                photometricFiles.Add(auxFile);
                                return true;
                            }
                        }
                    }
                }
            }

            if (module.Channels == null)
            {
                return false;
            }
            foreach (var chan in module.Channels)
            {
                // Reset per channel, so each channel contributes at most one file.
                File photoFile = null;
                foreach (var geometry in chan.Geometries)
                {
                    // An Equipment match ends the search for the whole channel. A LampGeometry
                    // match only ends its own file loop, so a later geometry in the same channel
                    // can still replace it.
                    if ((geometry is Equipment) && geometry.Files != null)
                    {
                        foreach (File auxFile in geometry.Files)
                        {
                            if (auxFile.NodeSubType == (int) NodeListNodeSubType.Photometry)
                            {
                                photoFile = auxFile;
                                break;
                            }
                        }
                        if (photoFile != null)
                        {
                            break;
                        }
                    }
                    else if (geometry is LampGeometry)
                    {
                        if (geometry.Files != null)
                        {
                            foreach (File auxFile in geometry.Files)
                            {
                                if (auxFile.NodeSubType == (int) NodeListNodeSubType.Photometry)
                                {
                                    photoFile = auxFile;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (photoFile != null)
                {
                    // Keying by Checksum drops duplicates. For example, two channels with files of
                    // equal checksum yield one entry, and the later channel's file is the one
                    // kept.
                    checkSum2File[photoFile.Checksum] = photoFile;
                }
            }

            photometricFiles = new List<File>(checkSum2File.Values);
            return photometricFiles.Count > 0;
        }

        /// <summary>
        /// On the first call, the whole ProductType table is loaded into an id → language → label
        /// map. Later calls only read from memory. An unknown id or language returns an empty
        /// string.
        /// </summary>
        private string GetLazyProductTypeNames(int id, int lcid)
        {
            if (_productTypeNames == null)
            {
                DataTable productTypeTranslation = _oleDatabaseAccess.ExecuteDBQuery("SELECT ID, LanguageID, Label FROM ProductType", null, false);
                var tempProductTypeNameTranslations = new Dictionary<int, Dictionary<int, string>>();
                foreach (DataRow productTranslationRow in productTypeTranslation.Rows)
                {
                    int dbId = Convert.ToInt32(productTranslationRow["ID"]);
                    int dbLangId = Convert.ToInt32(productTranslationRow["LanguageID"]);
                    string translatedText = Convert.ToString(productTranslationRow["Label"]);
                    // When the table holds several labels for one id and language, the first row
                    // read is kept and the rest are ignored.
                    if (!tempProductTypeNameTranslations.ContainsKey(dbId))
                    {
                        tempProductTypeNameTranslations.Add(dbId, new Dictionary<int, string>());
                    }
                    if (!tempProductTypeNameTranslations[dbId].ContainsKey(dbLangId))
                    {
                        tempProductTypeNameTranslations[dbId].Add(dbLangId, translatedText);
                    }
                }

                AddInvariantProductTypeTranslations(tempProductTypeNameTranslations);

                // The map is assigned only after it is complete. If the query or a conversion
                // throws, the cache stays null and the next call tries again.
                _productTypeNames = tempProductTypeNameTranslations;
            }

            if (_productTypeNames.ContainsKey(id) && _productTypeNames[id].ContainsKey(lcid))
            {
                return _productTypeNames[id][lcid];
            }
            return string.Empty;
        }

        private void AddInvariantProductTypeTranslations(Dictionary<int, Dictionary<int, string>> tempProductTypeNameTranslations)
        {
            // add missing invariant language translations
            foreach (KeyValuePair<int, Dictionary<int, string>> dictionaryEntry in tempProductTypeNameTranslations)
            {
                foreach (KeyValuePair<int, string> translationEntry in dictionaryEntry.Value)
                {
                    // An id that has a UK English label but no key 0 gets that label copied under
                    // key 0. The break right after Add ends the enumeration of the dictionary just
                    // changed, which would otherwise throw on the next step.
                    if (translationEntry.Key == (int)Languages.UK_en && !tempProductTypeNameTranslations[dictionaryEntry.Key].ContainsKey(0))
                    {
                        tempProductTypeNameTranslations[dictionaryEntry.Key].Add(0, translationEntry.Value);
                        break;
                    }
                }
            }
        }

        private string FirstLetterToUpper(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            // ToUpper uses the current culture and only the first character changes. For example,
            // "lamp" becomes "Lamp".
            return name.First().ToString().ToUpper() + name.Substring(1);
        }

        private void ResizePicturesInDb()
        {
            int maxPictureSize, maxImageQuality;
            // Both settings must be present; if either is missing, both fall back to 300 pixels
            // and quality 80.
            if (_settings.ContainsKey("MaxImageSize") && _settings.ContainsKey("ImageQuality"))
            {
                maxPictureSize = Convert.ToInt32(_settings["MaxImageSize"].NumericValue);
                maxImageQuality = Convert.ToInt32(_settings["ImageQuality"].NumericValue);
            }
            else
            {
                _logger.Warn("ImageSize and/or Quality not set. Using default values.");
                maxPictureSize = 300;
                maxImageQuality = 80;
            }

            // This runs first so the ReducedImageFileContent column exists before any reduced
            // image is saved.
            UpdateFileContentTable();
            // Category 1 contents are joined to their names. A content with several file names
            // appears once per name, so it is resized and saved once per FileName.ID.
            string sql = @"SELECT DISTINCT FileContent.ID, FileName.Label, FileName.ID 
                                FROM FileContent 
                                INNER JOIN FileName ON FileContent.ID = FileName.FileContentID 
                                WHERE(((FileContent.FileCategory) = 1)); ";
            DataTable tmpTable = _oleDatabaseAccess.ExecuteDBQuery(sql, null, true);
            int count = 0;
            foreach (DataRow tmpRow in tmpTable.Rows)
            {
                count++;
                // Columns are read by position: 0 is FileContent.ID, 1 is the file name label, and
                // 2 is FileName.ID.
                var file = new File { FileName = tmpRow[1].ToString(), FileNameID = Convert.ToInt32(tmpRow[2]), FileContentID = Convert.ToInt32(tmpRow[0].ToString()), FileCategory = Convert.ToInt32(1) };

                // If reading or resizing fails, the picture is skipped without saving and the loop
                // moves on.
                try
                {
                    byte[] contentAsBytes = _dba.GetFileContentUsingFileCache((int)tmpRow[0], true);
                    file.BinaryContent = ResizeImage(contentAsBytes, file.FileName, maxPictureSize, maxImageQuality);
                }
                catch
                {
                    continue;
                }
                // The reduced image is saved by FileNameID, not by FileContentID.
                _dba.SaveReducedImageFileContent(file.FileNameID, file.BinaryContent, false);
            }
        }


        private byte[] ResizeImage(byte[] image, string fileName, int maxPictureSize, int maxImageQuality)
        {
            // sets the max size of picture
            var resizeLayer = new ResizeLayer(new Size(maxPictureSize, maxPictureSize), ResizeMode.Max);
        
            ISupportedImageFormat format;
            // The check is on the lower-cased ending without the dot. Names ending in jpg or jpeg
            // are written as JPEG, and everything else is written as PNG with the same quality
            // value.
            if (fileName.ToLower().EndsWith("jpg") || fileName.ToLower().EndsWith("jpeg"))
            {
                format = new JpegFormat();
                format.Quality = maxImageQuality;
            }
            else
            {
                format = new PngFormat();
                format.Quality = maxImageQuality;
            }
            
            using (MemoryStream inStream = new MemoryStream(image))
            {
                using (MemoryStream outStream = new MemoryStream())
                {
                    using (ImageFactory imageFactory = new ImageFactory(false, true))
                    {
                        // Load the image from the stream
                        imageFactory.Load(inStream)
                               .Resize(resizeLayer)
                               .Format(format)
                               .Save(outStream);
                    }
                    // The output stream is read after the factory is disposed but while the stream
                    // is still open, which is why the return sits inside the stream's using block.
                    return outStream.ToArray();
                }
            }
        }

        private void UpdateFileContentTable()
        {
            try
            {
                // This probe only checks whether the column exists. A missing column shows up here
                // as InvalidOperationException. Any other exception from the probe propagates
                // unchanged.
                _oleDatabaseAccess.ExecuteDBQuery("SELECT TOP 1 ReducedImageFileContent FROM FileContent", null, false);
            }
            catch (InvalidOperationException)
            {
                // den wert gibt es noch nicht -> wir holen ihn entsprechend nach.
                try
                {
                    // The ALTER TABLE runs in its own transaction. On failure it is rolled back
                    // and the exception is rethrown, so ResizePicturesInDb stops before touching
                    // any picture.
                    _oleDatabaseAccess.BeginTransaction();
                    _oleDatabaseAccess.ExecuteDBNonQuery("ALTER TABLE FileContent ADD ReducedImageFileContent OleObject;", null, true);
                    _oleDatabaseAccess.EndTransaction();
                }
                catch
                {
                    _oleDatabaseAccess.RollBackTransaction();
                    throw;
                }
            }
        }
    }
}
