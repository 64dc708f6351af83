/*
 * Builds search-table rows from database-level data and runs the background worker's completion
 * steps, in a partial class whose other members hold the shared connections, settings and error
 * list. WriteDatabaseInformation collects label and build-date entries per language into a local
 * list, then inserts each one into the main OLE database or into the per-language database taken
 * from _langDepAccesses, reporting failed inserts through AddErrorToList. The completion handler
 * may start a second build pass; otherwise it closes every connection, deletes the per-language
 * files and compacts the database. The remaining helpers resolve file IDs, LOR, UGR and LDC
 * values, attribute texts and accessory or modification combinations. Several of them append
 * entries to a list the caller passes in, skipping entries that list already contains.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Landeno.Data.OleDatabases;
using Landeno.Infrastructure.Logging;
using Landeno.PhotometrySuite.Analytics;
using Landeno.PhotometrySuite.Analytics.DataInterface;
using Landeno.PhotometrySuite.Import;
using ImageProcessor;
using Newtonsoft.Json;
using SearchTableWorks.Mappers;
using SearchTableWorksEnums;
using Structure;
using Structure.Serializer.factories;
using Structure.Serializer.Files;
using Structure.Serializer.LampGroup;
using SearchTableWorks.Model;
using StructureEnums;
using File = Structure.File;

namespace SearchTableWorks
{
    public partial class SearchTableManager : IDisposable
    {
        /// <summary>
        /// Returns false when langIdList is null or empty, or when an exception escapes the outer
        /// try. Returns true when the connection is not open, even though nothing is written, and
        /// also when single inserts fail, because those failures only go to the error list.
        /// </summary>
        private bool WriteDatabaseInformation(List<int> iDList, List<int> langIdList,
            List<KeyValuePair<ProductParts, SearchCategories>> infoList, DoWorkEventArgs e, bool nagMode)
        {
            if (langIdList == null || langIdList.Any() == false)
            {
                return false;
            }

            try
            {
                // Entries are gathered and written only on an open main connection; otherwise
                // control falls through to the final return true.
                if (_oleDatabaseAccess.State == ConnectionState.Open)
                {
                    var searchTableEntriesToAdd = new List<SearchTableEntry>();

                    // Label entries are built only when infoList holds the exact pair
                    // (EprDatabase, DbLabel). A null infoList throws here and the outer catch
                    // turns that into false.
                    if (infoList.Any(x => x.Key == ProductParts.EprDatabase && x.Value == SearchCategories.DbLabel))
                    {
                        foreach (int langId in langIdList)
                        {
                            // The label is loaded again for each language; the branches below also
                            // call GetDatabaseLabel again instead of using this variable.
                            var databaseLabel = _dba.GetDatabaseLabel();

                            // Language 0 always takes the content of the info whose LangID is 0.
                            // First throws when no such info exists, which ends the method with
                            // false.
                            if (langId == 0)
                            {
                                var langDependentInformation = databaseLabel.LangDepInfos.First(x => x.LangID == 0);
                                var dbEntry = new SearchTableEntry(-1, langId, ProductParts.EprDatabase,
                                    SearchCategories.DbLabel, langDependentInformation.Content, -1);

                                // Contains relies on SearchTableEntry's own equality, so what
                                // counts as a duplicate is decided by that type.
                                if (!searchTableEntriesToAdd.Contains(dbEntry))
                                {
                                    searchTableEntriesToAdd.Add(dbEntry);
                                }
                            } else if (_dba.GetDatabaseLabel().LangDepInfos.Any(langDependentInformation => langDependentInformation.Translations.ContainsKey(langId)))
                            {
                                // The first info holding the key supplies the text, read as the
                                // value stored under that key, so a translation found in a later
                                // info is never used.
                                object translatedDbLabel =
                                    _dba.GetDatabaseLabel().LangDepInfos.First(
                                        langDependentInformation =>
                                            langDependentInformation.Translations.ContainsKey(langId))
                                        .Translations.First(x => x.Key == langId).Value;
                                var dbEntry = new SearchTableEntry(-1, langId, ProductParts.EprDatabase,
                                    SearchCategories.DbLabel, translatedDbLabel, -1);

                                if (!searchTableEntriesToAdd.Contains(dbEntry))
                                {
                                    searchTableEntriesToAdd.Add(dbEntry);
                                }
                            }
                            else
                            {
                                // This fallback repeats the language-0 lookup, so a missing
                                // language-0 info throws here as well.
                                var langDependentInformation = databaseLabel.LangDepInfos.First(x => x.LangID == 0);
                                var dbEntry = new SearchTableEntry(-1, langId, ProductParts.EprDatabase,
                                    SearchCategories.DbLabel, langDependentInformation.Content, -1);

                                if (!searchTableEntriesToAdd.Contains(dbEntry))
                                {
                                    searchTableEntriesToAdd.Add(dbEntry);
                                }
                            }
                        }
                    }

                    if (infoList.Any(x => x.Key == ProductParts.EprDatabase && x.Value == SearchCategories.DbDate))
                    {
                        // Rows[0] throws when _DatabaseStatus has no DBTimeStamp row, and the
                        // outer catch then returns false before anything is written.
                        var databaseBuildTimestamp = Convert.ToInt64(_dba.ExecuteDBQuery("SELECT Value FROM _DatabaseStatus WHERE Property = 'DBTimeStamp'", new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>(), false).Rows[0][0]);
                        // The stored number is read as DateTime ticks (100 ns units since
                        // 0001-01-01), and .Date drops the time of day. Example: 864000000000
                        // ticks is exactly one day and gives 0001-01-02.
                        var buildDate = new DateTime(databaseBuildTimestamp).Date;
                        // In a custom format string the dots are literal, so the example above is
                        // written as "02.01.0001" whatever the current culture's date separator
                        // is.
                        var dateString = buildDate.ToString("dd.MM.yyyy");

                        // Every requested language gets the same date string, with
                        // language-neutral content and LangId as the only difference.
                        foreach (int langId in langIdList)
                        {
                            var dateEntry = new SearchTableEntry(-1, langId, ProductParts.EprDatabase,
                                SearchCategories.DbDate, dateString, -1);
                            if (!searchTableEntriesToAdd.Contains(dateEntry))
                            {
                                searchTableEntriesToAdd.Add(dateEntry);
                            }
                        }
                    }

                    // Each entry is written to exactly one target: the per-language database when
                    // _useSearchTablesDxbs is set, and the main database otherwise.
                    foreach (SearchTableEntry entry in searchTableEntriesToAdd)
                    {
                        //When the SearchTablesDxbs should be created then the entries will be written to the other database
                        if (_useSearchTablesDxbs)
                        {
                            // This lookup sits outside the inner try, so if it throws (for a
                            // language with no access object), the outer catch ends the whole
                            // method with false.
                            var langDepAcces = _langDepAccesses[entry.LangId];

                            try
                            {
                                // Entries whose IsNullOrEmpty is true are skipped without any
                                // error entry.
                                if (!entry.IsNullOrEmpty)
                                {
                                    langDepAcces.ExecuteDBNonQuery(SqlCommands.InsertSearchTableEntry,
                                        entry.ToParamCollection(), false);
                                }
                            }
                            catch (Exception exception)
                            {
                                // A failed insert is recorded with ID 0 and source "Database", and
                                // the loop goes on with the next entry.
                                AddErrorToList(new EntryError(0, entry.LangId, entry.Category, entry.Part, exception, exception.Message, "Database"));
                            }
                            // continue keeps per-language entries out of the main database.
                            continue;
                        }
                        
                        try
                        {
                            if (!entry.IsNullOrEmpty)
                            {
                                _oleDatabaseAccess.ExecuteDBNonQuery(SqlCommands.InsertSearchTableEntry, entry.ToParamCollection(), false);
                            }
                        }
                        catch (Exception exception)
                        {
                            // Main-database insert failures are handled the same way as the
                            // per-language ones above.
                            AddErrorToList(new EntryError(0, entry.LangId, entry.Category, entry.Part, exception, exception.Message, "Database"));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Reached from failed label or timestamp lookups, a null infoList or a failed
                // per-language lookup.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Passes worker progress on to OnProgressChanged subscribers and does nothing when there
        /// are none.
        /// </summary>
        private void m_BW_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (OnProgressChanged != null)
            {
                OnProgressChanged(sender, e);
            }
        }

        /// <summary>
        /// Order matters here. A successful first pass with _buildBothSearchTables starts
        /// BuildSearchTableInDb with the stored arguments and returns at once, so connections stay
        /// open and OnFinished is not raised for that pass. Any other outcome runs reconnect,
        /// resize, notification, connection close, file deletion, garbage collection and
        /// compaction, in that order.
        /// </summary>
        private void m_BW_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e !=null && e.Error != null)
            {
                // The worker's exception is only logged here; the rest of the handler still runs.
                _logger.Error(e.Error);
            }

            // The result must be a boxed NonQueryResult equal to Success, with no error and no
            // cancellation; otherwise no second pass starts.
            if (_buildBothSearchTables && e.Error == null && !e.Cancelled && e.Result is NonQueryResult && (NonQueryResult) e.Result == NonQueryResult.Success)
            {
                BuildSearchTableInDb(_langIds, _infosToUse, _settings, _overwrite, _alwaysRefill, _nagMode);
                return;
            }

            // Big databases are reconnected before the image resize and the later close and
            // compact steps use the connection.
            if (_isBigDatabase)
            {
                this.ReconnectDatabase();
            }

            // Resizing runs only when _settings exists, holds the "ResizeImages" key and that
            // setting's Flag is true.
            if (_settings != null && _settings.ContainsKey("ResizeImages") && _settings["ResizeImages"].Flag)
            {
                ResizePicturesInDb();
            }

            if (OnFinished != null)
            {
                OnFinished(sender, e);
            }
            else
            {
                // With no OnFinished handler, a message box reports the outcome, and it defaults
                // to the error text unless the same success test as above holds.
                string message = "Error during SearchTable update";
                if (e.Error == null && !e.Cancelled && e.Result is NonQueryResult && (NonQueryResult)e.Result == NonQueryResult.Success)
                {
                    message = "SearchTable updated";
                }

                MessageBox.Show(message, "No Finished Eventhandler implemented");
            }
            // Both connections are closed before files are deleted and the database is compacted.
            _dba.CloseDBConnection();
            _oleDatabaseAccess.CloseDBConnection();

            //When SearchTablesDxbs should be created, we have to close the database connections for the language dependent searchtables
            if (_useSearchTablesDxbs)
            {
                foreach (var value in _langDepAccesses.Values)
                {
                    value.CloseDBConnection();
                }

                //After the database connections are closed, we have to delete all created SearchTablesDxbs, because they are empty when we reach this point
                foreach (var file in _filesToDelete)
                {
                    // System.IO.File is written out because File is aliased to Structure.File in
                    // this file.
                    System.IO.File.Delete(file);
                }
            }

            // A collection, a wait for pending finalizers and a second collection also reclaim
            // objects freed by those finalizers before compaction starts.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // Compaction runs last, after every connection in this handler is closed.
            _dba.RepairAndCompactDatabase();
        }

        #region Wo
        /// <summary>
        /// Two passes over lamp.Files: the first wants NodeSubType 28, the entry's own language and
        /// an internal name equal after ToLower; the second accepts the same match with LanguageID
        /// 0. Example: an entry with LangId 5 and matching files for languages 0 and 5 takes the
        /// language-5 file, whatever the list order. On a match, entry is replaced by a new one
        /// with articleId, the file name as value and the file ID, keeping LangId, Part, Category
        /// and ParentId. Returns false and leaves entry unchanged when nothing matches.
        /// </summary>
        private static bool AddLampAdditionalFileIdToEntry(ref LampGeometry lamp, string internalName, ref SearchTableEntry entry, int articleId)
        {
            foreach (var file in lamp.Files)
            {
                if (file.NodeSubType == 28 && file.LanguageID == entry.LangId && file.InternalName.ToLower() == internalName.ToLower())
                {
                    entry = new SearchTableEntry(articleId, entry.LangId, entry.Part, entry.Category, file.FileName, null, file.ID, entry.ParentId);
                    return true;
                }
            }

            foreach (var file in lamp.Files)
            {
                if (file.NodeSubType == 28 && file.LanguageID == 0 && file.InternalName.ToLower() == internalName.ToLower())
                {
                    entry = new SearchTableEntry(articleId, entry.LangId, entry.Part, entry.Category, file.FileName, null, file.ID, entry.ParentId);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike the lamp version, the second pass ignores language entirely and takes the first
        /// file in list order whose subtype and name match. Example: for LangId 5 with matching
        /// files for languages 3 and then 0, the language-3 file wins. The new entry takes
        /// basicFilesObject.ID as its article ID.
        /// </summary>
        private static bool AddBasicAdditionalFileIdToEntry(BasicFilesObject basicFilesObject, string internalName, ref SearchTableEntry entry)
        {
            foreach (var file in basicFilesObject.Files)
            {
                if (file.NodeSubType == 28 && file.InternalName.ToLower() == internalName.ToLower() && file.LanguageID == entry.LangId)
                {
                    entry = new SearchTableEntry(basicFilesObject.ID, entry.LangId, entry.Part, entry.Category, file.FileName, null, file.ID, entry.ParentId);
                    return true;
                }
            }

            foreach (var file in basicFilesObject.Files)
            {
                if (file.NodeSubType == 28 && file.InternalName.ToLower() == internalName.ToLower())
                {
                    entry = new SearchTableEntry(basicFilesObject.ID, entry.LangId, entry.Part, entry.Category, file.FileName, null, file.ID, entry.ParentId);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// One pass over ContentList that looks only at items whose Content is a File, with names
        /// compared under the current culture, ignoring case. An exact-language match returns at
        /// once; language-0 matches are remembered as a fallback.
        /// </summary>
        private static bool AddGroupAdditionalFileIdToEntry(ref Group group, string internalName, ref SearchTableEntry entry, int articleId)
        {
            var defaultLanguageFileId = -1;
            var fileName = string.Empty;

            foreach (var numberedObject in group.ContentList)
            {
                if (numberedObject.Content is File)
                {
                    var file = numberedObject.Content as File;

                    if (file.NodeSubType == 28 && string.Equals(file.InternalName, internalName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (file.LanguageID == entry.LangId)
                        {
                            entry = new SearchTableEntry(articleId, entry.LangId, entry.Part, entry.Category, file.FileName, null, file.ID, entry.ParentId);
                            return true;
                        }

                        if (file.LanguageID == 0)
                        {
                            // Later language-0 matches overwrite earlier ones, so the last one in
                            // ContentList order becomes the fallback.
                            defaultLanguageFileId = file.ID;
                            fileName = file.FileName;
                        }
                    }
                }
            }

            // The fallback applies only to a positive file ID, so a language-0 file with ID 0 or
            // below is never used and the method returns false.
            if (defaultLanguageFileId > 0)
            {
                entry = new SearchTableEntry(articleId, entry.LangId, entry.Part, entry.Category, fileName, null, defaultLanguageFileId, entry.ParentId);
                return true;
            }

            return false;
        }
        #endregion Wo

        /// <summary>
        /// PreFilters the entire Lp-Table to the specified language specific Lp-Table
        /// </summary>
        /// <param name="langId"></param>
        /// <returns>Success of PreFiltering</returns>
        private QueryResult PreFilterDbTable(int langId)
        {
            // Prefilters on the main connection; the overload below accepts any connection.
            return this.PreFilterDbTable(_oleDatabaseAccess, langId);
        }

        /// <summary>
        /// PreFilters the entire Lp-Table to the specified language specific Lp-Table
        /// </summary>
        /// <param name="langId"></param>
        /// <returns>Success of PreFiltering</returns>
        private QueryResult PreFilterDbTable(OleDatabaseAccess oleDatabaseAccess, int langId)
        {
            // Stays DoesnExecuteProperly when the connection is not open, since no branch below
            // changes it in that case.
            QueryResult results = QueryResult.DoesnExecuteProperly;

            try
            {
                if (oleDatabaseAccess.State == ConnectionState.Open)
                {
                    var paramColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    paramColl.Add(new OleDatabaseCommandParameter("LangId:", OleDbType.Integer, langId));
                    // The query result is kept in the shared _table field, so it replaces whatever
                    // table an earlier call left there, even when empty.
                    _table = oleDatabaseAccess.ExecuteDBQuery(SqlCommands.PreFilterLangIdString, paramColl, false);

                    // A non-empty result sets LangId and also writes the language-dependent XML
                    // table through the same connection.
                    if (_table.Rows.Count != 0)
                    {
                        results = QueryResult.Success;
                        LangId = langId;

                        //Analog to priorly SearchTable; let LangDep be part of the SearchTable (without RowId)
                        WriteLanguageDependendXmlTable(oleDatabaseAccess, langId, true);
                    }
                    else
                    {
                        // An empty result resets LangId to -1 so the previous language does not
                        // stay set.
                        LangId = -1;
                        results = QueryResult.Empty;
                    }
                }
            }
            catch
            {
                // Any exception, including one from the XML write after LangId was already set, is
                // reported as Empty with LangId reset to -1.
                LangId = -1;
                results = QueryResult.Empty;
            }

            return results;
        }

        /// <summary>
        /// Takes a Structure.Modification for LDC and translates it into an eprLighting conform string
        /// </summary>
        /// <param name="mod"></param>
        /// <returns></returns>
        private string GetLdcModificationEntry(Modification mod)
        {
            // Builds "prefix:id;LdcFileId:fileId" from the first file of the modification.
            // Example: subtype 1, reference node 17, file 42 gives "Equipment:17;LdcFileId:42". A
            // subtype other than 1 or 3 gives ":0;LdcFileId:42". Any exception, such as a
            // modification without files, is logged and returns an empty string.
            try
            {
                var fileId = mod.Files.First().ID;
                var selectionString = string.Empty;
                var selectedId = 0;
                var referenceNodeSubTypeId = _dba.GetNodeSubTypeID(mod.ReferenceNodeId);

                if (referenceNodeSubTypeId == 1)
                {
                    selectionString = "Equipment";
                    selectedId = mod.ReferenceNodeId;
                }

                if (referenceNodeSubTypeId == 3)
                {
                    selectionString = "Leo";
                    // For subtype 3 the ID is the first node returned by GetParentNodes for the
                    // reference node, not the reference node itself.
                    selectedId = _dba.GetParentNodes(mod.ReferenceNodeId, 2).First().Id;
                }

                return $"{selectionString}:{selectedId};LdcFileId:{fileId}";
            }
            catch (Exception exception)
            {
                this._logger.Error(exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Get combinations and selected accessories for the given Luminaire
        /// </summary>
        /// <param name="articleNodeId"></param>
        /// <returns></returns>
        private List<AccessoryAndCombiId> GetCombisWithAccessoriesForLuminaire(int articleNodeId)
        {
            try
            {
                // Returns a flat list that pairs each accessory with its combination. Example:
                // combinations 10 with accessories [1, 2] and 11 with [3] give three items: (10,
                // 1), (10, 2), (11, 3).
                var accessoryCombiIdsForLuminaire = _dba.GetAccessoryCombinationsFromSelectedLuminaire(articleNodeId);

                var combiIdWithSelectedAccessoryIds =
                    accessoryCombiIdsForLuminaire.Select(accCombiId => new
                    {
                        accCombiId,
                        accessoryIds = _dba.GetAccessoriesFromCombination(accCombiId),
                    }).SelectMany(accIdsWithCombi => accIdsWithCombi.accessoryIds.Select(accId => new AccessoryAndCombiId
                    {
                        CombiId = accIdsWithCombi.accCombiId,
                        Accessory = _dba.GetAccessory(accId),
                    }));

                // ToList runs the deferred query inside the try, so database errors raised while
                // enumerating are caught here, logged, and turned into an empty list.
                return combiIdWithSelectedAccessoryIds.ToList();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new List<AccessoryAndCombiId>();
            }
        }

        /// <summary>
        /// Get combinations and selected modifications for the given Luminaire
        /// </summary>
        /// <param name="articleNodeId"></param>
        /// <returns></returns>
        private Dictionary<int, List<Modification>> GetCombisWithModificationsForLuminaire(int articleNodeId,
            List<int> accCombiIds)
        {
            try
            {
                var accCombiToModifications = new ConcurrentDictionary<int, List<Modification>>();

                // The combinations are processed in parallel, so _dba is called from several
                // threads at once, and the concurrent dictionary collects one modification list
                // per combination.
                var res = Parallel.ForEach(_dba.GetAccessoryCombinationsFromSelectedLuminaire(articleNodeId), combiId =>
                {
                    var modNodeId = _dba.GetModificationNodeId(articleNodeId, combiId);

                    var mod = _dba.GetModification(modNodeId);

                    // Union adds the modification itself to its combination's modifications and
                    // drops duplicates by Modification equality, so it appears at most once.
                    var combiMods = _dba.GetModificationCombi(mod.ID).Modifications.Union(new[] {mod});

                    accCombiToModifications[combiId] = combiMods.ToList();
                });

                if (!res.IsCompleted)
                {
                    var msg = $"GetCombisWithModificationsForLuminaire failed in Parallel.ForEach loop for ArticleNodeId {articleNodeId}";
                    _logger.Error(new InvalidOperationException(msg));
                    // A failure in any parallel iteration ends as an AggregateException caught
                    // below, so callers always get a dictionary, empty on any error.
                    return new Dictionary<int, List<Modification>>();
                }

                // The concurrent dictionary is copied into a plain Dictionary for the return type.
                return accCombiToModifications.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Dictionary<int, List<Modification>>();
            }
        }

        /// <summary>
        /// Writes a LOR into the searchtable
        /// </summary>
        /// <param name="leo"></param>
        /// <param name="langIds"></param>
        /// <param name="productPart"></param>
        /// <param name="searchCategorie"></param>
        /// <param name="entries"></param>
        private void WriteLorEntry(LEO leo, int articleId, IEnumerable<int> langIds, ProductParts productPart, SearchCategories searchCategorie,
            List<SearchTableEntry> entries)
        {
            // The LDC of the light-emitting surface comes first. Only when that is missing, and
            // the surface allows lamp override, is the equipment's photometry file used instead.
            // Entries from the surface take the surface ID as parent; entries from equipment take
            // the equipment ID. The value is the LOR computed by GetLor.
            var test = false;
            if (leo.LightEmittingSurface != null && leo.LightEmittingSurface.LDC != null)
            {
                // If a LightEmittingSurface and an LDC exists in OmittedLampDataOptionalMarkers.ldt/LDC, this LDC is the one to calc the Lor.
                object lor = GetLor(leo.LightEmittingSurface.LDC);
                foreach (int langId in langIds)
                {
                    var entry = new SearchTableEntry(articleId, langId, productPart, searchCategorie, lor,
                        leo.LightEmittingSurface.ID);
                    if (!entries.Contains(entry) && !entries.Contains(entry))
                    {
                        entries.Add(entry);
                    }
                }
                test = true;
            }

            if (!test && leo.LightEmittingSurface != null && leo.LightEmittingSurface.LampCanOverridePhotometry)
            {
                Equipment equipment = null;
                if (leo.LampDataOptionals != null)
                {
                    // Sort changes the order of the caller's LampDataOptionals list in place
                    // before the first element is taken.
                    leo.LampDataOptionals.Sort();
                    if (leo.LampDataOptionals.Count > 0)
                    {
                        equipment = leo.LampDataOptionals[0].Equip;
                    }
                }
                // When LampData is present, its equipment replaces the one taken from the
                // optionals.
                if (leo.LampData != null)
                {
                    equipment = leo.LampData.Equip;
                }

                if (equipment != null && equipment.LampCanOverridePhotometry && equipment.PhotometryFile != null)
                {
                    // Only if no LightEmittingSurface and an LDC exists in OmittedLampDataOptionalMarkers.ldt/LDC, this file is used as lor.
                    object lor = GetLor(equipment.PhotometryFile);
                    foreach (int langId in langIds)
                    {
                        var entry = new SearchTableEntry(articleId, langId, productPart, searchCategorie, lor, equipment.ID);
                        if (!entries.Contains(entry) && !entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }
                    test = true;
                }
            }

            if (!test)
            {
                // With no usable photometry source, the exception goes up to the caller, and
                // entries written earlier in the same list stay there.
                throw new Exception("No LDC found.");
            }
        }

        /// <summary>
        /// Reloads the file by ID to get its binary content, parses it in FirstPhotometry mode and
        /// returns LightOutputRatio. The cast throws when the parsed result is not an IEulumdat.
        /// </summary>
        private double GetLor(Structure.File file)
        {
            Structure.File newFile = _dba.GetFile(file.ID, true, false);
            var photometryParser = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(Landeno.PhotometrySuite.Core.Public.LorReturnMode.FirstPhotometry);

            double lor = ((Landeno.PhotometrySuite.Core.Public.IEulumdat) photometryParser.Parse(new MemoryStream(newFile.BinaryContent))).LightOutputRatio;
            return lor;
        }

        /// <summary>
        /// Writes a UGR into the searchtable
        /// </summary>
        /// <param name="articleId"></param>
        /// <param name="langIds"></param>
        /// <param name="entries"></param>
        private void WriteUgrEntry(int articleId, IEnumerable<int> langIds, double ugrValue, List<SearchTableEntry> entries, int parentId)
        {
            // A UGR the library counts as zero writes no entries. Otherwise each language gets an
            // UgrTable entry under NoDefineExistent with the value stored as a nullable double.
            if (!Landeno.PhotometrySuite.Core.MathFunctions.DoubleExtension.IsZero(ugrValue))
            {
                foreach (int langId in langIds)
                {
                    var ugrEntry = new SearchTableEntry(articleId, langId, ProductParts.NoDefineExistent, SearchCategories.UgrTable, new double?(ugrValue), parentId);
                    if (!entries.Contains(ugrEntry) && !entries.Contains(ugrEntry))
                    {
                        entries.Add(ugrEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Writes a LDC into the searchtable
        /// </summary>
        /// <param name="leo"></param>
        /// <param name="langIds"></param>
        /// <param name="productPart"></param>
        /// <param name="searchCategorie"></param>
        /// <param name="entries"></param>
        private void WriteLdcEntry(LEO leo, int articleId, IEnumerable<int> langIds, ProductParts productPart, SearchCategories searchCategorie,
            List<SearchTableEntry> entries)
        {
            // Candidates are tried in this order, and only while override is allowed on the
            // surface: the chosen equipment's photometry file, the LampData lamp's photometry
            // file, the module's photometric files, then the first optional lamp with a photometry
            // file. The surface's own LDC is used last, which is the reverse of WriteLorEntry's
            // priority. Every entry stores a file ID as value, with the surface ID as parent.
            bool test = false;
            if (leo.LightEmittingSurface.LampCanOverridePhotometry)
            {
                Equipment equipment = null;
                if (leo.LampDataOptionals != null)
                {
                    // As in WriteLorEntry, the optionals list is sorted in place, and LampData's
                    // equipment wins over the first optional.
                    leo.LampDataOptionals.Sort();
                    if (leo.LampDataOptionals.Count > 0)
                    {
                        equipment = leo.LampDataOptionals[0].Equip;
                    }
                }
                if (leo.LampData != null)
                {
                    equipment = leo.LampData.Equip;
                }

                if (equipment != null && equipment.LampCanOverridePhotometry && equipment.PhotometryFile != null)
                {
                    object fileId = equipment.PhotometryFile.ID;

                    foreach (int langId in langIds)
                    {
                        var entry = new SearchTableEntry(articleId, langId, productPart, searchCategorie, fileId,
                            leo.LightEmittingSurface.ID);
                        if (!entries.Contains(entry) && !entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }
                    test = true;
                }

                // Used only when the equipment step wrote nothing; it needs LampData's equipment
                // to allow override and its lamp to carry a photometry file.
                if (!test && leo.LampData != null && leo.LampData.Equip.LampCanOverridePhotometry &&
                    leo.LampData.Lamp != null && leo.LampData.Lamp.PhotometryFile != null)
                {
                    object fileId = leo.LampData.Lamp.PhotometryFile.ID;

                    foreach (int langId in langIds)
                    {
                        var entry = new SearchTableEntry(articleId, langId, productPart, searchCategorie, fileId,
                            leo.LightEmittingSurface.ID);
                        if (!entries.Contains(entry) && !entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }

                    test = true;
                }

                if (!test && leo.LampData != null && leo.LampData.Module != null &&
                    leo.LampData.Equip.LampCanOverridePhotometry && leo.LightEmittingSurface.LampCanOverridePhotometry)
                {
                    List<File> files;
                    // Every file returned for the module is written, one entry per file and
                    // language. A true result with an empty list still marks success, so no
                    // exception follows even though nothing was added.
                    if (GetPhotometricFiles(leo.LampData.Module, out files) && files != null)
                    {
                        foreach (File file in files)
                        {
                            object fileId = file.ID;
                            foreach (int langId in langIds)
                            {
                                var entry = new SearchTableEntry(articleId, langId, productPart, searchCategorie, fileId,
                                    leo.LightEmittingSurface.ID);
                                if (!entries.Contains(entry) && !entries.Contains(entry))
                                {
                                    entries.Add(entry);
                                }
                            }
                        }

                        test = true;
                    }
                }

                if (!test)
                {
                    // The loop stops after the first optional whose equipment allows override and
                    // whose lamp has a photometry file, so only that one file is written.
                    foreach (var lightAdd in leo.LampDataOptionals)
                    {
                        if (lightAdd.Equip.LampCanOverridePhotometry && lightAdd.Lamp != null &&
                            lightAdd.Lamp.PhotometryFile != null)
                        {
                            object fileId = lightAdd.Lamp.PhotometryFile.ID;

                            foreach (int langId in langIds)
                            {
                                var entry = new SearchTableEntry(articleId, langId, productPart, searchCategorie,
                                    fileId, leo.LightEmittingSurface.ID);
                                if (!entries.Contains(entry) && !entries.Contains(entry))
                                {
                                    entries.Add(entry);
                                }
                            }
                            test = true;
                            break;
                        }
                    }

                }
            }

            // The surface's LDC is the last fallback, tried only when every override step above
            // found nothing or override is not allowed.
            if (!test && leo.LightEmittingSurface != null && leo.LightEmittingSurface.LDC != null)
            {
                // If a LightEmittingSurface and an LDC exists in OmittedLampDataOptionalMarkers.ldt/LDC, this LDC is the one to take as entry.
                object fileId = leo.LightEmittingSurface.LDC.ID;

                foreach (int langId in langIds)
                {
                    var entry = new SearchTableEntry(articleId, langId, productPart, searchCategorie, fileId,
                            leo.LightEmittingSurface.ID);
                    if (!entries.Contains(entry) && !entries.Contains(entry))
                    {
                        entries.Add(entry);
                    }
                }
                test = true;
            }

            if (!test)
            {
                throw new Exception("No LDC found.");
            }

        }

        /// <summary>
        /// Returns the SingleValue of the first matching row, converted with the invariant culture,
        /// so a stored text "1.5" reads as 1.5 under any locale. An unknown replication ID or a
        /// missing row both give 0, and callers cannot tell these apart from a stored 0.
        /// </summary>
        private double GetNumericLumSearchInfo(int articleNodeId, string replicationId)
        {
            var attributeId = GetAttributeIdFromReplicationId(replicationId);
            if (attributeId != 0)
            {
                var sql = "SELECT SingleValue FROM LS_AttributeValues WHERE ArticleNodeID = [ArticleNodeID:] AND AttributeID = [AttributeID:]";
                var paramColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                paramColl.Add(new OleDatabaseCommandParameter("[ArticleNodeID:]", OleDbType.Integer, articleNodeId));
                paramColl.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeId));
                var attributesValues = _oleDatabaseAccess.ExecuteDBQuery(sql, paramColl);
                if (attributesValues.Rows.Count > 0)
                { 
                    return Convert.ToDouble(attributesValues.Rows[0][0], CultureInfo.InvariantCulture);
                }
            }
            
            return 0;
        }

        /// <summary>
        /// Returns the first matching AttributeID, or 0 when none exists; the callers treat 0 as
        /// "not found".
        /// </summary>
        private int GetAttributeIdFromReplicationId(string replicationId)
        {
            var sql = "SELECT AttributeID FROM LS_Attribute WHERE ReplicationID = [ReplicationID:]";
            var paramColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            paramColl.Add(new OleDatabaseCommandParameter("[ReplicationID:]", OleDbType.VarChar, replicationId));
            var dt = _oleDatabaseAccess.ExecuteDBQuery(sql, paramColl);
            if (dt.Rows.Count > 0)
            {
                return Convert.ToInt32(dt.Rows[0][0]);
            }

            return 0;
        }

        /// <summary>
        /// Tries the requested language, then language 0, then gives up with an empty string.
        /// Example: langId 5 with only a language-0 text returns that text; langId 0 with no text
        /// skips the second query and returns empty.
        /// </summary>
        private string GetLumSearchAttributeTranslation(string replicationId, int langId)
        {
            var attributeId = GetAttributeIdFromReplicationId(replicationId);
            if (attributeId == 0)
            {
                return string.Empty;
            }

            var table = GetLumSearchAttributeText(attributeId, langId);

            if (table.Rows.Count > 0)
            {
                return table.Rows[0][0].ToString();
            }

            if (langId != 0)
            {
                table = GetLumSearchAttributeText(attributeId, 0);

                if (table.Rows.Count > 0)
                {
                    return table.Rows[0][0].ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the raw DisplayName rows; callers read only the first cell of the first row.
        /// </summary>
        private DataTable GetLumSearchAttributeText(int attributeId, int languageId)
        {
            var sql = "SELECT DisplayName FROM LS_AttributeText WHERE AttributeID = [AttributeID:] AND LanguageID = [LanguageID:]";
            var paramColl = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            paramColl.Add(new OleDatabaseCommandParameter("[AttributeID:]", OleDbType.Integer, attributeId));
            paramColl.Add(new OleDatabaseCommandParameter("[LanguageID:]", OleDbType.Integer, languageId));

            return _oleDatabaseAccess.ExecuteDBQuery(sql, paramColl);
        }

        private Information GetInfoFromArticle(Article article, InfoTypes infoType)
        {
            // Returns the first info of the given type whose DialDefined is 1, or null when there
            // is none.
            return article.Infos.FirstOrDefault(info => info.InformationTypeID == (int) infoType && info.DialDefined == 1);
        }
    }
}
