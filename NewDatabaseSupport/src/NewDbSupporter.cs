using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using SearchTableWorks;
using Structure;
using File = Structure.File;
using SearchTableWorksEnums;
using System.Windows.Forms;

namespace NewDatabaseSupport
{
    /// <summary>
    /// Wraps one catalogue database: a DBA connection, a search table manager and the dialog that
    /// builds the search table. Dispose releases the dialog and the manager but never closes the
    /// DBA connection.
    /// </summary>
    public class NewDbSupporter : IDisposable
    {
        #region fields
        /// <summary>
        /// Set only in the constructor. OpenCon checks it for null, but the other methods use it
        /// directly.
        /// </summary>
        public DBA Dba { get; private set; }
        /// <summary>
        /// Caches the article last loaded by GetSelectedArticle. GetProductImage and
        /// GetProductDescription reload it only when the requested id differs from its ID.
        /// </summary>
        public Article SelectedArticle { get; private set; }
        private readonly string _dbPath;
        private readonly string _dbPass;
        /// <summary>
        /// Nothing in this class adds to this dictionary, so Errors stays empty unless another
        /// partial part fills it.
        /// </summary>
        private readonly Dictionary<string, Exception> _errors = new Dictionary<string, Exception>();
        private readonly SearchTableManager _searchTableManager;
        private BuildSearchTableScreen _searchTableScreen;

        /// <summary>
        /// Returns a copy, so callers cannot add or remove entries in the internal dictionary.
        /// </summary>
        public Dictionary<string, Exception> Errors { get { return new Dictionary<string, Exception>(_errors); } }
        #endregion fields

        #region constructor
        /// <summary>
        /// create a new NewDbSupporter
        /// </summary>
        /// <param name="dbPath">the full path to the database</param>
        /// <param name="dbPass">the password for the database</param>
        /// <param name="profile">the <see cref="SearchTableProfile"/> for the database</param>
        /// <param name="searchTableType"> new or old type for the search table </param>
        private NewDbSupporter(string dbPath, string dbPass, SearchTableProfile profile, SearchTableType searchTableType = SearchTableType.New)
        {
            // DBA only receives the path here. The password is passed to the search table manager
            // and the dialog, not to DBA.
            Dba = new DBA(dbPath);
            _dbPath = dbPath;
            _dbPass = dbPass;
            _searchTableManager = new SearchTableManager(dbPath, dbPass, searchTableType);
            // The dialog is built from a profile that may be null (CreateFromBinary returns null
            // on a bad profile), so its constructor can throw. The exception is swallowed and the
            // field stays null.
            try
            {
                _searchTableScreen = new BuildSearchTableScreen(profile, dbPath, dbPass, searchTableType);
            }
            catch { }// _searchTableScreen can be null --> CheckAndBuildSearchTable will return false then
        }

        /// <summary>
        /// creates a new NewDbsupporter for the database at path <paramref name="dbPath"/> loading the profile at path <paramref name="profilePath"/>
        /// </summary>
        /// <param name="dbPath">the full path to the database</param>
        /// <param name="dbPass">the password for the database</param>
        /// <param name="profilePath">the path to the <see cref="SearchTableProfile"/> </param>
        public NewDbSupporter(string dbPath, string dbPass, string profilePath)
            : this(dbPath, dbPass, SearchTableProfile.CreateFromFile(profilePath))
        { }

        /// <summary>
        /// creates a new NewDbsupporter for the database at path <paramref name="dbPath"/> loading the profile 
        /// (with the default search table type)
        /// </summary>
        /// <param name="dbPath">the full path to the database</param>
        /// <param name="dbPass">the password for the database</param>
        /// <param name="profile">content of the <see cref="SearchTableProfile"/> will be copied to new instance directly</param>
        public NewDbSupporter(string dbPath, string dbPass, byte[] profile)
            : this(dbPath, dbPass, CreateFromBinary(profile), SearchTableType.New)
        { }

        /// <summary>
        /// creates a new NewDbsupporter for the database at path <paramref name="dbPath"/> loading the profile 
        /// with specific search table type
        /// </summary>
        /// <param name="dbPath">the full path to the database</param>
        /// <param name="dbPass">the password for the database</param>
        /// <param name="profile">content of the <see cref="SearchTableProfile"/> will be copied to new instance directly</param>
        /// <param name="searchTableType"> new or old type for the search table</param>
        public NewDbSupporter(string dbPath, string dbPass, byte[] profile, SearchTableType searchTableType)
            : this(dbPath, dbPass, CreateFromBinary(profile), searchTableType)
        { }

        /// <summary>
        /// Turns any exception from the profile parser into null, so a corrupt profile still lets
        /// the supporter be constructed.
        /// </summary>
        private static SearchTableProfile CreateFromBinary(byte[] profile)
        {
            try { return SearchTableProfile.CreateFromBinary(profile); }
            catch { return null; }
        }

        /// <summary>
        /// Always builds the dialog with SearchTableType.New, whatever type the constructor was
        /// given. The old dialog is disposed first so its window handle is released.
        /// </summary>
        public void LoadProfile(SearchTableProfile profile)
        {
            _searchTableScreen?.Dispose();
            _searchTableScreen = new BuildSearchTableScreen(profile, _dbPath, _dbPass, SearchTableType.New);
        }

        public void OpenCon()
        {
            // Skips opening when the connection is already open, so repeated calls do no harm.
            if (Dba != null && Dba.State != ConnectionState.Open) Dba.OpenDBConnection();
        }

        public void CloseCon()
        {
            // Throws NullReferenceException if Dba is null, unlike OpenCon.
            if (Dba.State == ConnectionState.Open) Dba.CloseDBConnection();
        }

        /// <summary>
        /// Returns true only when the stored "DBStructure" status parses as a Version at least
        /// DBA.MinRequiredDBStructure. For example, "2.3" against a minimum of "2.1" gives true. A
        /// missing status or one that cannot be parsed gives false instead of throwing.
        /// </summary>
        public bool CheckDbVersion()
        {
            // Remembers whether the caller already had the connection open, so the finally block
            // closes only a connection this method opened.
            bool openConnection = (Dba.State == ConnectionState.Open);
            if (!openConnection) Dba.OpenDBConnection();
            try
            {
                var dbVersion = new Version(Dba.GetDatabaseStatus("DBStructure", false));
                var minVersion = new Version(DBA.MinRequiredDBStructure);
                return (dbVersion.CompareTo(minVersion) >= 0);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (!openConnection && Dba.State != ConnectionState.Closed) Dba.CloseDBConnection();
            }
        }

        /// <summary>
        /// gets the article with id <paramref name="artId"/> from the database into property <see cref="SelectedArticle"/>
        /// </summary>
        /// <param name="artId"></param>
        /// <param name="langId">the language id is needed to check whether this article is language specific</param>
        /// <returns>true if succeeded and <see cref="SelectedArticle"/>.InternalIdentifier is not null or empty</returns>
        public bool GetSelectedArticle(int artId, int langId)
        {
            // Same open/close pattern as CheckDbVersion. A connection the caller opened is left
            // open.
            bool openConnection = (Dba.State == ConnectionState.Open);
            if (!openConnection) Dba.OpenDBConnection();
            try
            {
                // Any exception while loading clears SelectedArticle, so a failed lookup never
                // leaves the previous article cached under a stale ID.
                SelectedArticle = Dba.GetLuminaireUsingFileCache(artId, langId);
            }
            catch
            {
                SelectedArticle = null;
            }
            finally
            {
                if (!openConnection) Dba.CloseDBConnection();
            }
            // An article without an InternalIdentifier counts as not found, even though it stays
            // in SelectedArticle.
            return (SelectedArticle != null && !String.IsNullOrEmpty(SelectedArticle.InternalIdentifier));
        }

        /// <summary>
        /// used to decide whether we should use file cache or language dependent information from the DB (for older databases with searchTableType == "old")
        /// </summary>
        public bool IsLanguageInSearchTable(int langId)
        {
            // False when no manager exists or the language is not in the search table.
            return _searchTableManager != null && _searchTableManager.IsLangIdInSearchTable(langId);
        }

        /// <summary>
        /// gets the <see cref="File"/> to the given file id from the database
        /// </summary>
        /// <param name="fileId">the file id of the file to get</param>
        /// <returns>the file or null, if something fails</returns>
        public File GetFile(int fileId)
        {
            // Unlike the other accessors, there is no try/finally here. If Dba.GetFile throws, a
            // connection this method opened stays open and the exception reaches the caller.
            bool openConnection = (Dba.State == ConnectionState.Open);
            if (!openConnection) Dba.OpenDBConnection();
            var file = Dba.GetFile(fileId, true, false);
            if (!openConnection) Dba.CloseDBConnection();
            return file;
        }

        /// <summary>
        /// gets the product image
        /// </summary>
        /// <param name="artId">article Id of the lamp</param>
        /// <param name="langId"></param>
        /// <returns>the product image or null, if something fails</returns>
        public Image GetProductImage(int artId, int langId)
        {
            // Reloads only on a different artId. A cached article with the same ID is reused even
            // when langId differs.
            if (SelectedArticle == null || SelectedArticle.ID != artId) { if (!GetSelectedArticle(artId, langId)) { return null; } }
            return SelectedArticle.Picture != null ? Helper.Bytes2Image(SelectedArticle.Picture.BinaryContent) : null;
        }

        /// <summary>
        /// gets the product image 
        /// </summary>
        /// <param name="picId">file Id of the image file</param>
        /// <param name="langId">not used</param>
        /// <returns>the product image or null, if something fails</returns>
        public Image GetProductImageById(int picId, int langId)
        {
            var imagefile = GetFile(picId);
            return (imagefile != null) ? Helper.Bytes2Image(imagefile.BinaryContent) : null;
        }

        /// <summary>
        /// gets the product image using fileId of LDC and picture max width
        /// </summary>
        /// <param name="ldcId">file id of LDC</param>
        /// <param name="langId">to get the right language id</param>
        /// <param name="picWidth">the picture width</param>
        /// <returns>the product image or null, if something fails</returns>
        public Image GetProductLdc(int ldcId, int langId, int picWidth)
        {
            var ldcFile = GetFile(ldcId);
            return (ldcFile != null) ? Helper.GetLdcImage(ldcFile.BinaryContent, picWidth) : null;
        }

        /// <summary>
        /// gets the product image using article node Id and picture max width
        /// </summary>
        /// <param name="articleNodeId">article node Id of the lamp (0 if not available)</param>
        /// <param name="ldcId">file id of LDC (all other light surfaces if available)</param>
        /// <param name="langId">to get the right language id</param>
        /// <param name="picWidth">the picture width</param>
        /// <returns>the product image or null, if something fails</returns>
        public Image GetProductLdcNoEmergencyLdc(int articleNodeId, int ldcId, int langId, int picWidth)
        {
            if (Dba != null)
            {
                // Loads the article directly, bypassing SelectedArticle. The connection state is
                // not managed here, so it relies on the caller or on DBA handling a closed
                // connection.
                var dataItemList = ULDEngine.GetDataItems(Dba.GetLuminaireUsingFileCache(articleNodeId, langId));
                if (dataItemList != null)
                    foreach (var dataItem in dataItemList)
                        foreach (var leo in dataItem.LEOList)
                        {
                            var lightEmittingSurface = leo.LightEmittingSurface;
                            // Returns the LDC of the first non-emergency light-emitting surface
                            // that has one. Only when none is found does it fall back to the file
                            // with ldcId.
                            if (lightEmittingSurface.Emergency == false) // not emergency
                            {
                                var ldcFile = lightEmittingSurface.LDC;
                                if (ldcFile != null) return Helper.GetLdcImage(ldcFile.BinaryContent, picWidth);
                            }
                        }
                var ldcFile1 = GetFile(ldcId);
                return (ldcFile1 != null) ? Helper.GetLdcImage(ldcFile1.BinaryContent, picWidth) : null;
            }
            return null;
        }

        /// <summary>
        /// gets the LDC <see cref="File"/>
        /// </summary>
        /// <param name="ldcId">file id of LDC file</param>
        /// <param name="langId">to get the right language id</param>
        /// <returns>LDC <see cref="File"/> or null, if something fails</returns>
        public File GetProductLdcFile(int ldcId, int langId)
        {
            return GetFile(ldcId);
        }

        /// <summary>
        /// gets the product description in the given <paramref name="langId"/>
        /// </summary>
        /// <param name="artId">article Id of the lamp</param>
        /// <param name="langId">the language id of the textual information</param>
        /// <returns>the short description of the article or an empty string, if something fails</returns>
        public string GetProductDescription(int artId, int langId)
        {
            // Reuses the cached article when the id matches. Otherwise it loads it and returns an
            // empty string if loading fails.
            if (SelectedArticle == null || SelectedArticle.ID != artId)
            {
                if (!GetSelectedArticle(artId, langId)) return String.Empty;
            }
            string result = SelectedArticle.GetDescription(langId);
            // Language 0 is used as the fallback when the requested language has no text.
            if (String.IsNullOrEmpty(result)) result = SelectedArticle.GetDescription(0);
            return result;
        }

        /// <summary>
        /// gets the product description in the given <paramref name="langId"/> using languageDependentInformationId
        /// </summary>
        /// <param name="descId">the languageDependentInformationId</param>
        /// <param name="langId">to get the right language id</param>
        /// <returns>the short description of the article or an empty string, if something fails</returns>
        public string GetProductDescriptionById(int descId, int langId)
        {
            bool openConnection = (Dba.State == ConnectionState.Open);
            if (!openConnection) Dba.OpenDBConnection();
            // The information is fetched with language 0 as the lookup argument. The language
            // choice happens later, through GetContent.
            var ldi = Dba.GetLanguageDependentInformation(descId, 0, false);
            if (ldi == null)
            {
                // Every early return has to close a connection this method opened itself. There is
                // no finally block to do it.
                if (!openConnection) Dba.CloseDBConnection();
                return String.Empty;
            }
            string result = ldi.GetContent(langId);
            // Falls back to the language-0 content when the requested language gives null or
            // empty.
            if (String.IsNullOrEmpty(result)) result = ldi.GetContent(0);
            if (!openConnection) Dba.CloseDBConnection();
            return result;
        }

        /// <summary>
        /// use this method to check the database, build a new search table, if needed, or if desired by <paramref name="overrideExisting"/>
        /// may return false if 
        /// the database is not in correct format 
        /// or if the user canceled the show dialog or 
        /// or if _searchTableScreen is null due to corrupt profile
        /// </summary>
        /// <param name="overrideExisting"></param>
        /// <param name="alwaysRefill">if true a deletion and refill is done in any case (to get correct user rights)</param>
        /// <returns></returns>
        public bool CheckAndBuildSearchTable(bool overrideExisting, bool alwaysRefill)
        {
            // Without a dialog (the profile could not be loaded) no table can be built.
            if (_searchTableScreen == null) return false;
            _searchTableScreen.OverrideExisting = overrideExisting;
            _searchTableScreen.AlwaysRefill = alwaysRefill;
            // The dialog is shown only when a rebuild or refill is requested, or when
            // "SearchTable" does not exist yet.
            if (!overrideExisting && !alwaysRefill && _searchTableManager.DoesTableExist("SearchTable"))
                return true; // no request for new table, and table exists; so do not get form shown
            return _searchTableScreen.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// gets the search table of the database in a <see cref="DataTable"/>
        /// </summary>
        /// <returns>data table of searchTable</returns>
        public DataTable GetDataBaseSearchTable(int langId)
        {
            return _searchTableManager.GetSearchTableFromDb(langId);
        }

        /// <summary>
        /// gets the resulting DataTable with the information columns specified by the List<KeyValuePair<<see cref="ProductParts"/>, <see cref="SearchCategories"/>>
        /// </summary>
        /// <param name="langId"> </param>
        /// <param name="artIds">list of remaining article node ids</param>
        /// <param name="infoList">list of remaining KeyValuePairs of the used columns</param>
        public DataTable GetResultTable(int langId, List<int> artIds, List<KeyValuePair<ProductParts, SearchCategories>> infoList)
        {
            // The boolean argument is passed as false. Its meaning lives in SearchTableManager.
            _searchTableManager.GetArticleInfoTable(langId, out DataTable resultTable, artIds, false, infoList);
            return resultTable;
        }

        /// <summary>
        /// Overload for callers that only have ints. Each pair is cast to (ProductParts,
        /// SearchCategories) with no range check, so unknown numbers become undefined enum values.
        /// </summary>
        public DataTable GetResultTable(int langId, List<int> artIds, List<KeyValuePair<int, int>> infoList)
        {
            var kvList = new List<KeyValuePair<ProductParts, SearchCategories>>();
            foreach (KeyValuePair<int, int> kvp in infoList)
                kvList.Add(new KeyValuePair<ProductParts, SearchCategories>((ProductParts)kvp.Key, (SearchCategories)kvp.Value));
            return GetResultTable(langId, artIds, kvList);
        }

        private static List<string> ConvertColumnsToNew(string[] columns)
        {
            var colsNew = new List<string>();
            for (int i = 0; i < columns.Length; i++)
            {
                colsNew.Add(ConvertColumnToNew(columns[i]));
            }
            return colsNew;
        }

        /// <summary>
        /// converts the <paramref name="columns"/> string with <paramref name="delimiter"/> to List<KeyValuePair<<see cref="ProductParts"/>, <see cref="SearchCategories"/>>
        /// </summary>
        /// <param name="columns">string with columns</param>
        /// <param name="delimiter">the delimiter</param>
        /// <returns>a List<KeyValuePair<<see cref="ProductParts"/>, <see cref="SearchCategories"/>></returns>
        public static List<KeyValuePair<int, int>> ColumnsToEnumList(string columns, string delimiter)
        {
            var list = new List<KeyValuePair<int, int>>();
            // Empty entries are dropped, so "a;;b" yields two columns. Each name first goes
            // through ConvertColumnToNew, which turns a legacy name into its current one.
            foreach (string column in ConvertColumnsToNew(columns.Split(new[] { delimiter }, StringSplitOptions.RemoveEmptyEntries)))
            {
                // A fixed culture keeps lower-casing independent of the machine's culture
                // settings, for example the Turkish dotless i.
                switch (column.ToLower(new CultureInfo("en-GB")))
                {
                    case "articlenodeid":
                        // Each pair is (ProductParts number, SearchCategories number), matching
                        // the casts in the int overload of GetResultTable.
                        list.Add(new KeyValuePair<int,int>(0, 0));
                        break;
                    case "article_name":
                        list.Add(new KeyValuePair<int, int>(0, 1));
                        break;
                    case "article_number":
                        list.Add(new KeyValuePair<int, int>(0, 2));
                        break;
                    case "group3_name":
                        list.Add(new KeyValuePair<int, int>(7, 1));
                        break;
                    case "group2_name":
                        list.Add(new KeyValuePair<int, int>(6, 1));
                        break;
                    case "group1_name":
                        list.Add(new KeyValuePair<int, int>(5, 1));
                        break;
                    case "lamp_flux":
                        list.Add(new KeyValuePair<int, int>(4, 6));
                        break;
                    case "lamp_name":
                        list.Add(new KeyValuePair<int, int>(4, 1));
                        break;
                    case "article_mountingtype":
                        list.Add(new KeyValuePair<int, int>(0, 38));
                        break;
                    case "article_dcmountingtype":
                        list.Add(new KeyValuePair<int, int>(0, 11));
                        break;
                    case "article_dclightdistribution":
                        list.Add(new KeyValuePair<int, int>(0, 47));
                        break;
                    case "article_dcprotection":
                        list.Add(new KeyValuePair<int, int>(0, 14));
                        break;
                    case "equipment_numberlamps":
                    // Both spellings map to the same pair, because ConvertColumnToNew yields
                    // "Equipment_NrLamps".
                    case "equipment_nrlamps":
                        list.Add(new KeyValuePair<int, int>(3, 8));
                        break;
                    case "article_description":
                        list.Add(new KeyValuePair<int, int>(0, 4));
                        break;
                    case "article_descriptionid":
                        list.Add(new KeyValuePair<int, int>(0, 39));
                        break;
                    case "article_ldc":
                        list.Add(new KeyValuePair<int, int>(0, 32));
                        break;
                    case "article_picture":
                        list.Add(new KeyValuePair<int, int>(0, 3));
                        break;
                    case "lamp_totalload":
                        list.Add(new KeyValuePair<int, int>(4, 7));
                        break;
                    case "article_ean":
                        list.Add(new KeyValuePair<int, int>(0, 48));
                        break;
                    case "article_additionaltext1":
                        list.Add(new KeyValuePair<int, int>(0, 22));
                        break;
                    case "equipment_power":
                        list.Add(new KeyValuePair<int, int>(3, 7));
                        break;
                    case "lamp_colortemperature":
                        list.Add(new KeyValuePair<int, int>(4, 90));
                        break;
                    case "lamp_color":
                        list.Add(new KeyValuePair<int, int>(4, 20));
                        break;
                    case "lamp_dclamptype":
                        list.Add(new KeyValuePair<int, int>(4, 16));
                        break;
                    case "article_lsapplication":
                        list.Add(new KeyValuePair<int, int>(0, 155));
                        break;
                    case "luminairecase_dimensionsinmeters":
                        list.Add(new KeyValuePair<int, int>(1, 158));
                        break;
                    case "luminairecase_dimensionsinmillimeters":
                        list.Add(new KeyValuePair<int, int>(1, 159));
                        break;
                    case "article_lsimpressionsurface":
                    // Both spellings give the same pair.
                    case "article_lsimpressionofsurface":
                        list.Add(new KeyValuePair<int, int>(0, 161));
                        break;
                    default:
                        // One unknown column aborts the whole conversion. No partial list is
                        // returned.
                        throw new Exception(String.Format("Can not convert part or category string: {0}!", column));
                }
            }
            return list;
        }
        #endregion constructor

        #region methods
        public void Dispose()
        {
            _searchTableScreen?.Dispose();
            _searchTableManager?.Dispose();
        }

        #region helper methods
        // for compatibility with older column names
        private static string ConvertColumnToNew(string column)
        {
            string newCol;
            // Matching ignores case and surrounding spaces. Several legacy aliases, including the
            // "x as y" SQL forms, collapse to one new name.
            switch (column.ToLower(new CultureInfo("en-GB")).Trim())
            {
                case "articleid":
                case "producttext.articleid":
                case "producttext.articleid as articleid":
                    newCol = "ArticleNodeId";
                    break;
                case "articlename":
                case "producttext.articlename":
                    newCol = "Article_Name";
                    break;
                case "articleno":
                case "producttext.articleno":
                    newCol = "Article_Number";
                    break;
                // Order numbers and article numbers map to the same new column.
                case "orderno":
                case "producttext.orderno":
                    newCol = "Article_Number";
                    break;
                case "group3_name":
                case "group3.name":
                    newCol = "Group3_Name";
                    break;
                case "assortment":
                case "assortment.text":
                case "assortmenttext":
                case "group2_name":
                case "assortment.text as assortmenttext":
                    newCol = "Group2_Name";
                    break;
                case "family":
                case "family.text":
                case "familytext":
                case "group1_name":
                case "family.text as familytext":
                    newCol = "Group1_Name";
                    break;
                case "flux":
                case "lampdata.flux":
                    newCol = "Lamp_Flux";
                    break;
                case "lampname":
                case "lampname.text":
                case "lampnametext":
                case "lampname.text as lampnametext":
                    newCol = "Lamp_Name";
                    break;
                case "mountingtype":
                case "mountingtype.text":
                case "mountingtypetext":
                case "mountingtype.text as mountingtext":
                    newCol = "Article_Mountingtype";
                    break;
                case "article_dcmountingtype":
                    newCol = "Article_DCMountingtype";
                    break;
                case "article_dclightdistribution":
                    newCol = "Article_DCLightDistribution";
                    break;
                case "nrlamps":
                case "nolamps":
                case "equipment.nrlamps":
                    newCol = "Equipment_NrLamps";
                    break;
                case "article_description":
                    newCol = "Article_Description";
                    break;
                case "article_descriptionid": // the descriptionId column is named "Article_DescriptionId"
                    newCol = "Article_DescriptionId";
                    break;
                case "article_picture":
                    newCol = "Article_Picture";
                    break;
                case "article.dcprotection":
                case "articledcprotection":
                case "dcprotection":
                    newCol = "article_dcprotection";
                    break;
                case "lampdata.load":
                case "lamp.load":
                case "lampload":
                case "lampdata.totalload":
                case "lamp.totalload":
                case "lamptotalload":
                // The load, total-load and power aliases all map to Lamp_TotalLoad.
                case "lampdata.power":
                case "lamp.power":
                case "lamppower":
                    newCol = "Lamp_TotalLoad";
                    break;
                case "article_ean":
                case "article_eangtin":
                case "article.ean":
                case "article.eangtin":
                    newCol = "article_ean";
                    break;
                case "equipment_power":
                    newCol = "Equipment_Power";
                    break;
                case "lamp_colortemperature":
                    newCol = "Lamp_ColorTemperature";
                    break;
                case "lamp_color":
                    newCol = "Lamp_Color";
                    break;
                case "lamp_type":
                    newCol = "Lamp_DCLampType";
                    break;
                case "producttext.additionaltext1":
                case "producttext.addtext1":
                    newCol = "Article_AdditionalText1";
                    break;
                case "article_lsapplication":
                    newCol = "article_lsapplication";
                    break;
                default:
                    // A name that is current already passes unchanged; the caller's switch rejects unknown ones.
                    newCol = column.Trim();
                    break;
            }
            return newCol;
        }

        public static string GetFileVersion(string path)
        {
            // A missing file or one without version information gives an empty string, never null.
            if (!System.IO.File.Exists(path))
                return string.Empty;
            return FileVersionInfo.GetVersionInfo(path).FileVersion ?? string.Empty;
        }

        private static Byte[] StringToByteArray(string str)
        {
            System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
            return enc.GetBytes(str);
        }
        #endregion helper methods
        #endregion methods
    }
}
