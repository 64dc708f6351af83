/*
 * Builds and queries a search table of article or lamp properties held in an OLE DB database, with
 * one row per article, language, product part and category. The constructors open the main
 * connection and fix the column layout. The BuildSearchTableInDb overloads then choose the table
 * type and the article ids, prepare the table structure (optionally with separate per-language
 * databases), clear stale rows, and hand the work to a BackgroundWorker. The worker reports
 * progress and completion through handlers wired in the constructor. The query methods load the
 * table for one language into a shared cached DataTable and its LangId, then filter that cache,
 * pivot it or copy it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Landeno.Data.OleDatabases;
using Landeno.Infrastructure.Logging;
using Landeno.PhotometrySuite.Analytics;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Readers;
using SearchTableWorks.Model;
using SearchTableWorks.SearchTable;
using Structure;
using SearchTableWorksEnums;


namespace SearchTableWorks
{
    public partial class SearchTableManager : IDisposable
    {
        #region Fields

        private readonly ILogger _logger = LoggerFactory.Instance.CreateForType<SearchTableManager>();

        private string _databasePassword = string.Empty;
        private int _compressionArticleInterval = 50;

        /// <summary>
        /// These defaults are the Article names that LoadArticleSearchTableSetting also writes.
        /// LoadLampSearchTableSetting replaces all five with Lamp-prefixed names, so the five must
        /// always change together.
        /// </summary>
        private string _searchTableDbName = "SearchTable";
        private string _searchTableName = "SearchTable{0}";
        private string _xmlSchemaFileName = "SearchTableSchema({0}).xml";
        private string _xmlTableFileName = "SearchTable({0}).xml";
        private string _zipFileName = "SearchTable({0}).zip";

        private readonly Hashtable _lampCache = new Hashtable();
        private readonly Hashtable _mountingTypeNameCache = new Hashtable();
        private readonly List<KeyValuePair<ProductParts, SearchCategories>>  _unimplementedCombinations = new List<KeyValuePair<ProductParts, SearchCategories>>();
        
        #endregion

        #region Constructor

        /// <summary>
        /// Sets up the default multi-value criteria and the background worker, but opens no
        /// database connection. The path constructors chain here first and then open one in
        /// InitializeSearchTableManager.
        /// </summary>
        public SearchTableManager()
        {
            MultipleValueCriteria = new List<MultiValueInformation>();
            FailedArticles = new List<InvalidArticle>();

            // GetArticleInfoTable reads these two criteria. When one article has several different
            // values for one of these categories, it joins them with ", " instead of keeping only
            // the last one.
            MultipleValueCriteria.Add(new MultiValueInformation(ProductParts.Article, SearchCategories.FixtureType, ", "));
            MultipleValueCriteria.Add(new MultiValueInformation(ProductParts.Article, SearchCategories.MountingTyeNodeId, ", "));

            _backgroundWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            // Build failures found before the worker starts are also passed straight to
            // m_BW_RunWorkerCompleted. As a result, successful and failed builds both end in the
            // same handler.
            _backgroundWorker.DoWork += m_BW_DoWork;
            _backgroundWorker.ProgressChanged += m_BW_ProgressChanged;
            _backgroundWorker.RunWorkerCompleted += m_BW_RunWorkerCompleted;
        }

        /// <summary>
        /// The table type defaults to Article when none is given.
        /// </summary>
        public SearchTableManager(string path, string passwd) : this(path, passwd, SearchTableType.Article)
        {
        }

        public SearchTableManager(string path, string passwd, SearchTableType searchTableType) : this()
        {
            InitializeSearchTableManager(path, passwd, searchTableType);
        }

        public SearchTableManager(string path, string passwd, SearchTableType searchTableType, CancellationToken cancellationToken) : this()
        {
            // The token is stored before InitializeSearchTableManager runs, so it is in place
            // before any connection is opened.
            _cancellationToken = cancellationToken;
            InitializeSearchTableManager(path, passwd, searchTableType);
        }

        private void InitializeSearchTableManager(string path, string passwd, SearchTableType searchTableType)
        {
            _databasePath = path;
            _databasePassword = passwd;

            // The main connection is opened at once. BuildSearchTableInDb and the language checks
            // go on only while its State is Open.
            _oleDatabaseAccess = new OleDatabaseAccess(_databasePath, _databasePassword);
            _oleDatabaseAccess.OpenDBConnection();

            _searchTableType = searchTableType;

            // Column names and SQL types for the search table, in order. GetArticleInfoTable reads
            // ArticleNodeId, ProductPart, Category, Value, NumericValue and Id back from the
            // cached table under these same names.
            _searchTableFields = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("ArticleNodeId", "INT"),
                new KeyValuePair<string, string>("LanguageId", "INT"),
                new KeyValuePair<string, string>("ProductPart", "VARCHAR(255)"),
                new KeyValuePair<string, string>("Category", "VARCHAR(255)"),
                new KeyValuePair<string, string>("Value", "MEMO"),
                new KeyValuePair<string, string>("NumericValue", "DOUBLE"),
                new KeyValuePair<string, string>("Id", "INT"),
                new KeyValuePair<string, string>("ParentId", "INT")
            };
        }

        private void LoadArticleSearchTableSetting()
        {
            // SqlCommands.SearchTableType is set through the type name, so it is static state.
            // Every instance sees whichever table type was loaded last.
            SqlCommands.SearchTableType = _searchTableType;

            _searchTableDbName = "SearchTable";
            _searchTableName = "SearchTable{0}";
            _xmlSchemaFileName = "SearchTableSchema({0}).xml";
            _xmlTableFileName = "SearchTable({0}).xml";
            _zipFileName = "SearchTable({0}).zip";
        }

        private void LoadLampSearchTableSetting()
        {
            SqlCommands.SearchTableType = _searchTableType;

            _searchTableDbName = "LampSearchTable";
            _searchTableName = "LampSearchTable{0}";
            _xmlSchemaFileName = "LampSearchTableSchema({0}).xml";
            _xmlTableFileName = "LampSearchTable({0}).xml";
            _zipFileName = "LampSearchTable({0}).zip";
        }

        #endregion

        #region Properties

        public BackgroundWorker BackgroundWorker => _backgroundWorker;

        public string DbPath
        {
            get => _databasePath;
            set => _databasePath = value;
        }

        public string Passwd
        {
            get => _databasePassword;
            set => _databasePassword = value;
        }

        public int LangId { get; private set; }

        public bool IsUpdate => _isUpdate;

        public List<EntryError> Errors => _errors;

        public List<InvalidArticle> FailedArticles { get; }

        public List<MultiValueInformation> MultipleValueCriteria { get; private set; }

        public DataTable SearchTable => _table;

        public List<KeyValuePair<ProductParts, SearchCategories>> UnimplementedCombinations
        {
            get
            {
                // Returns a new list each time, so callers cannot change the internal list through
                // the returned one.
                return new List<KeyValuePair<ProductParts, SearchCategories>>(_unimplementedCombinations);
            }
        }
        #endregion

        #region Events

        /// <summary>
        ///     is called when the work is done. The e.Result can be casted to NonQueryResult
        /// </summary>
        [Description("is called when the work is done. The e.Result can be casted to NonQueryResult")]
        public event RunWorkerCompletedEventHandler OnFinished;

        /// <summary>
        ///     reports the process percentage of creating the SearchTable
        /// </summary>
        [Description("reports the process percentage of creating the SearchTable")]
        public event ProgressChangedEventHandler OnProgressChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Writes two rows to _DatabaseStatus as an upsert. It tries an UPDATE keyed on Property
        /// and falls back to an INSERT when no row was affected. Running it again therefore
        /// overwrites the values and does not add duplicates.
        /// </summary>
        public void SetDatabaseStatus()
        {
            var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            // DateTime.UtcNow.Ticks is the UTC time in 100-nanosecond steps, stored as a BigInt.
            parameters.Add(new OleDatabaseCommandParameter("Value:", OleDbType.BigInt, DateTime.UtcNow.Ticks));
            parameters.Add(new OleDatabaseCommandParameter("Property:", OleDbType.VarWChar, "DBTimeStamp"));
            if (_oleDatabaseAccess.ExecuteDBNonQuery("UPDATE _DatabaseStatus SET [Value]=[Value:] WHERE Property=[Property:]", parameters, false) < 1)
            {
                _oleDatabaseAccess.ExecuteDBNonQuery("INSERT INTO _DatabaseStatus ([Value], [Property]) VALUES ([Value:], [Property:])", parameters, false);
            }

            parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
            parameters.Add(new OleDatabaseCommandParameter("Value:", OleDbType.VarWChar, "Catalogue"));
            parameters.Add(new OleDatabaseCommandParameter("Property:", OleDbType.VarWChar, "DBType"));
            if (_oleDatabaseAccess.ExecuteDBNonQuery("UPDATE _DatabaseStatus SET [Value]=[Value:] WHERE Property=[Property:]", parameters, false) < 1)
            {
                _oleDatabaseAccess.ExecuteDBNonQuery("INSERT INTO _DatabaseStatus ([Value], [Property]) VALUES ([Value:], [Property:])", parameters, false);
            }
        }

        /// <summary>
        /// Convenience overload that passes nagMode as false.
        /// </summary>
        public NonQueryResult BuildSearchTableInDb(List<int> langIds, List<KeyValuePair<ProductParts, SearchCategories>> infosToUse,
            List<int> articleIds, bool overwrite, bool alwaysRefill)
        {
            return BuildSearchTableInDb(langIds, infosToUse, articleIds, overwrite, alwaysRefill, false);
        }

        /// <summary>
        /// Convenience overload that passes nagMode as false.
        /// </summary>
        public NonQueryResult BuildSearchTableInDb(List<int> langIds, List<KeyValuePair<ProductParts, SearchCategories>> infosToUse,
            Dictionary<string,SettingValue> settings, bool overwrite, bool alwaysRefill)
        {
            return BuildSearchTableInDb(langIds, infosToUse, settings, overwrite, alwaysRefill, false);
        }

        /// <summary>
        /// Decides the table type, optionally prepares one database per language, opens the
        /// structure connection, and collects the article or lamp ids. It then delegates to the
        /// id-list overload. Any result other than Success or Cancelled becomes
        /// NonQueryResult.Error.
        /// </summary>
        public NonQueryResult BuildSearchTableInDb(List<int> langIds, List<KeyValuePair<ProductParts, SearchCategories>> infosToUse, 
            Dictionary<string, SettingValue> settings, bool overwrite, bool alwaysRefill, bool nagMode)
        {
            _settings = settings;
            // If the settings have no UseSearchTablesDxb entry, per-language databases are
            // switched off.
            if (_settings.ContainsKey("UseSearchTablesDxb"))
            {
                _useSearchTablesDxbs = _settings["UseSearchTablesDxb"].Flag;
            }
            else
            {
                _useSearchTablesDxbs = false;
            }

            if (_useSearchTablesDxbs)
            {
                // For each language, a database is created from the template, recorded in
                // _filesToDelete, opened, and emptied of all its tables. The open connection is
                // then stored under the language id. A repeated language id makes Dictionary.Add
                // throw ArgumentException.
                _langDepAccesses = new Dictionary<int, OleDatabaseAccess>();
                _filesToDelete.Clear();
                foreach (var langId in langIds)
                {
                    var langDepDxbPath = GetDxbPathByLangId(langId);
                    DBA.CreateDatabaseFromTemplate(langDepDxbPath);
                    _filesToDelete.Add(langDepDxbPath);
                    var langDepAccess = new OleDatabaseAccess(langDepDxbPath);
                    langDepAccess.OpenDBConnection();
                    var allTables = langDepAccess.GetTables();

                    foreach (var table in allTables)
                    {
                        DropTable(langDepAccess, table);
                    }
                    _langDepAccesses.Add(langId, langDepAccess);
                }
            }

            // SearchTableType.Both is built in two passes. On the first call the flag is set, the
            // arguments are stored in fields, and the Article table is built. A later call through
            // this overload, made while the flag is set, clears the flag and builds the Lamp
            // table.
            if (_buildBothSearchTables)
            {
                _buildBothSearchTables = false;
                _searchTableType = SearchTableType.Lamp;
            }
            else if (_searchTableType == SearchTableType.Both)
            {
                _buildBothSearchTables = true;
                _langIds = langIds;
                _infosToUse = infosToUse;
                _overwrite = overwrite;
                _alwaysRefill = alwaysRefill;
                _nagMode = nagMode;
                _searchTableType = SearchTableType.Article;
            }
            

            // Each call through this overload opens a new DBA connection and registers it as the
            // structure cache. The id-list overload does this only when _dba is still null.
            _dba = new DBA(_databasePath);
            _dba.OpenDBConnection();
            StructureCacheSettings.SetDbaCache(_dba);

            List<int> articleIds;
            QueryResult queryResult;
            if (_searchTableType == SearchTableType.Article)
            {
                // The name settings are loaded before the ids are collected, so the table names
                // and SqlCommands.SearchTableType match the chosen type.
                LoadArticleSearchTableSetting();
                queryResult = GetArticleNodeIdListForTableBuilding(out articleIds);
            }
            else if (_searchTableType == SearchTableType.Lamp)
            {
                LoadLampSearchTableSetting();
                queryResult = GetAllLampNodeIds(out articleIds);
            }
            else
            {
                throw new NotImplementedException(_searchTableType.ToString());
            }


            if (queryResult == QueryResult.Success)
            {
                return BuildSearchTableInDb(langIds, infosToUse, articleIds, overwrite, alwaysRefill, nagMode);
            }
            // A cancelled id query is reported as Cancelled, and every other failure as Error. In
            // either case no background work starts.
            return queryResult == QueryResult.Cancelled ? NonQueryResult.Cancelled : NonQueryResult.Error;
        }

        /// <summary>
        /// Builds the path of the per-language database next to the main one. For example, a main
        /// database named catalog.mdb and language 1031 give catalog1031.dxb in the same folder.
        /// </summary>
        private string GetDxbPathByLangId(int langId)
        {
            var fileName = Path.GetFileNameWithoutExtension(_databasePath);
            return Path.Combine(Path.GetDirectoryName(_databasePath), $"{fileName}{langId}.dxb");

        }
        /// <summary>
        /// The changed ids are appended to the caller's addList, which is modified in place. The
        /// build then runs with overwrite false while _isUpdate is true. That makes the id-list
        /// overload delete the rows of every added and changed article before they are filled
        /// again.
        /// </summary>
        public NonQueryResult UpdateSearchTableInDB(List<int> langIds,
            List<KeyValuePair<ProductParts, SearchCategories>> infosToUse, List<int> deleteList,
            List<int> changeList, List<int> addList)
        {
            _isUpdate = true;
            DeleteEntries(deleteList);
            addList.AddRange(changeList);
            return BuildSearchTableInDb(langIds, infosToUse, addList, false, false, false);
        }

        /// <summary>
        /// Main build entry. It checks the arguments, creates the table structures, removes old
        /// rows when needed, and starts the background worker with the work bundled in a
        /// BwArgument. The returned value reports only the preparation. The outcome of the
        /// background run arrives later through the completion handler.
        /// </summary>
        public NonQueryResult BuildSearchTableInDb(List<int> langIds, List<KeyValuePair<ProductParts, SearchCategories>> infosToUse,
            List<int> articleIds, bool overwrite, bool alwaysRefill, bool nagMode)
        {
            if (langIds == null)
            {
                throw new ArgumentNullException(nameof(langIds));
            }

            if (infosToUse == null)
            {
                throw new ArgumentNullException(nameof(infosToUse));
            }

            if (articleIds == null)
            {
                throw new ArgumentNullException(nameof(articleIds));
            }

            // Updates and id-list builds come here without the settings overload, which opens the
            // structure connection the work reads articles through.
            if (_dba == null)
            {
                _dba = new DBA(_databasePath);
                _dba.OpenDBConnection();
                StructureCacheSettings.SetDbaCache(_dba);
            }

            var result = NonQueryResult.Error;
            if (_oleDatabaseAccess.State == ConnectionState.Open)
            {
                _logger.Info("Creating SearchTableStructure");
                // The main table follows the overwrite flag. The per-language tables below are
                // always recreated.
                result = CreateSearchTableStructure(_oleDatabaseAccess, overwrite);
                if (_useSearchTablesDxbs)
                {
                    foreach (var kvp in _langDepAccesses)
                    {
                        // Each per-language database always has its structure recreated, whatever
                        // the overwrite flag; a failure there ends the build without starting the
                        // background run.
                        var langResult = CreateSearchTableStructure(kvp.Value, true);
                        if (langResult != NonQueryResult.Success)
                        {
                            m_BW_RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(langResult, null, false));
                            return langResult;
                        }
                    }
                }
                    

                // Old rows for the given ids are deleted only when the table was not overwritten
                // and the run was not cancelled, and either alwaysRefill or an update asks for it.
                // For example, overwrite false, alwaysRefill true and result Success delete the
                // rows for articleIds. The result of the delete then decides whether the worker
                // starts.
                if ((!overwrite && result != NonQueryResult.Cancelled) && (alwaysRefill || _isUpdate))
                {
                    result = DeleteEntries(articleIds);
                }
                
                if (result == NonQueryResult.Success)
                {
                    _logger.Info("Starting Backgroundworker");
                    // RunWorkerAsync returns at once. The method returns Success while the table
                    // is still being filled.
                    _backgroundWorker.RunWorkerAsync(new BwArgument(articleIds, infosToUse, langIds, nagMode));
                }
                else
                {
                    // Failures are reported through the same completion handler as the background
                    // run, with the result as the event result and no error object.
                    m_BW_RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(result, null, false));
                }
            }
            else
            {
                m_BW_RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(result, null, false));
            }
            return result;
        }

        /// <summary>
        /// Collects the distinct lamp ids from the lamp list. For example, rows with IDs 7, 3 and 7
        /// give a list of two ids, 7 and 3.
        /// </summary>
        private QueryResult GetAllLampNodeIds(out List<int> lampNodeIds)
        {
            var result = QueryResult.Error;
            lampNodeIds = new List<int>();

            DataTable lampTable;
            var uniqueIds = new Dictionary<int, int>();
            try
            {
                lampTable = _dba.GetLampList(0, false, false);
            }
            catch
            {
                lampTable = null;
                result = QueryResult.Cancelled;
            }
            if (lampTable != null)
            {
                foreach (DataRow row in lampTable.Rows)
                {
                    var lampNodeId = Convert.ToInt32(row["ID"]);
                    uniqueIds[lampNodeId] = lampNodeId;
                }
                
                lampNodeIds = new List<int>(uniqueIds.Keys);
                result = QueryResult.Success;
            }
            return result;
        }

        /// <summary>
        /// Creates the error list the first time an error is added.
        /// </summary>
        private void AddErrorToList(EntryError error)
        {
            if (_errors == null)
                _errors = new List<EntryError>();

            _errors.Add(error);
        }

        /// <summary>
        /// Opens a separate connection from the stored path and password for each call, apart from
        /// _oleDatabaseAccess, and closes it in finally. The schema restrictions are catalog,
        /// schema, table name and table type. Because of "TABLE", only user tables are matched, not
        /// views or system tables. Any exception yields false.
        /// </summary>
        public bool DoesTableExist(string tableName)
        {
            DataTable dt = null;
            var databaseConnection = new OleDatabaseConnection(_databasePath, _databasePassword);
            try
            {
                databaseConnection.Open();
                if (databaseConnection.State == ConnectionState.Open)
                {
                    dt = databaseConnection.Reference.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, tableName, "TABLE" });
                }

                return dt != null && dt.Rows.Count > 0;
            }
            catch
            {
                return false;
            }
            finally
            {
                databaseConnection.Close();
            }
        }

        /// <summary>
        /// Checks a connection that is already open. A closed connection or any exception yields
        /// false. The name comparison uses string ==, which is exact and case-sensitive.
        /// </summary>
        public bool DoesTableExist(OleDatabaseAccess oleDatabaseAccess, string tableName)
        {
            IList<string> allTables = null;
            try
            {
                if (oleDatabaseAccess.State == ConnectionState.Open)
                {
                    allTables = oleDatabaseAccess.GetTables();
                }
                return allTables != null && allTables.Any(x => x == tableName);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Counts the rows of the named table on its own connection. The name is placed inside
        /// square brackets in the SQL text. A missing count row, a count of 0, or any failure all
        /// give true.
        /// </summary>
        public bool IsTableEmpty(string tableName)
        {
            var isEmpty = true;
            var databaseConnection = new OleDatabaseConnection(_databasePath, _databasePassword);
            try
            {
                databaseConnection.Open();
                if (databaseConnection.State == ConnectionState.Open)
                {
                    using (var command = new OleDatabaseCommand(databaseConnection.Reference, $"SELECT COUNT(*) FROM [{tableName}];"))
                    {
                        var result = command.Execute();
                        if (result is DataTable)
                        {
                            // The count value of the given table decides; any failure is treated
                            // as empty.
                            var countRows = ((DataTable)result).Rows;
                            isEmpty = countRows.Count == 0 || Convert.ToInt32(countRows[0][0]) == 0;
                        }
                    }
                }
            }
            catch
            {
                isEmpty = true;
            }
            finally
            {
                databaseConnection.Close();
            }
            return isEmpty;
        }

        /// <summary>
        /// Returns true only when the scalar query returns a boxed int greater than 0. A count
        /// returned as another numeric type, a closed connection, or any exception gives false.
        /// </summary>
        public bool IsLangIdInDatabase(int lcid)
        {
            var ret = false;
            try
            {
                if (_oleDatabaseAccess.State == ConnectionState.Open)
                {
                    var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    parameters.Add(new OleDatabaseCommandParameter("langId", OleDbType.Integer, lcid));
                    var result = _oleDatabaseAccess.ExecuteScalarDBQuery(SqlCommands.CheckLangDepInfosForLanguage, parameters, false);
                    if (result is int && (int)result > 0)
                    {
                        ret = true;
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// A language counts as present when the query returns at least one row. The result table
        /// is disposed after the check, and any failure yields false.
        /// </summary>
        public bool IsLangIdInSearchTable(int lcid)
        {
            var ret = false;
            try
            {
                if (_oleDatabaseAccess.State == ConnectionState.Open)
                {
                    var parameters = new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>();
                    parameters.Add(new OleDatabaseCommandParameter("langId", OleDbType.Integer, lcid));

                    using (var result = _oleDatabaseAccess.ExecuteDBQuery(SqlCommands.CheckSearchTableForLanguage, parameters, false))
                    {
                        ret = result != null && result.Rows.Count > 0;
                    }
                }
            }
            catch
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Shorthand for the full overload: all articles, the cached table reused, and the default
        /// order-number column.
        /// </summary>
        public QueryResult GetArticleInfoTable(int langId, out DataTable table)
        {
            return GetArticleInfoTable(langId, out table, null, false, null);
        }

        /// <summary>
        /// Forces the cached table to be reloaded for the language before the pivot is built.
        /// </summary>
        public QueryResult GetNewArticleInfoTable(int langId, out DataTable table)
        {
            return GetArticleInfoTable(langId, out table, null, true, null);
        }

        public QueryResult GetArticleInfoTable(int langId, out DataTable table, List<int> filteredArticleIds)
        {
            return GetArticleInfoTable(langId, out table, filteredArticleIds, false, null);
        }

        public QueryResult GetArticleInfoTable(int langId, out DataTable table, List<int> filteredArticleIds, bool overrideExisting)
        {
            return GetArticleInfoTable(langId, out table, filteredArticleIds, overrideExisting, null);
        }

        /// <summary>
        /// Pivots the cached search table into one row per article. Each requested
        /// ProductPart/Category pair becomes a column named Part_Category. The cache is reloaded
        /// from the language XML, or failing that from the database, when it is missing, when
        /// overrideExisting is set, or when the language changes. Rows are kept only when both
        /// their product part and their category were requested and the article passes the filter.
        /// </summary>
        public QueryResult GetArticleInfoTable(int langId, out DataTable table, List<int> filteredArticleIds, bool overrideExisting, List<KeyValuePair<ProductParts, SearchCategories>> infoList)
        {
            var result = QueryResult.Success;
            table = null;
            if (_table == null | overrideExisting | this.LangId != langId)
            {
                if (!ReadLanguageDependendXmlTable(langId))
                {
                    result = PreFilterDbTable(langId);
                }
            }

            if (result != QueryResult.Success)
            {
                return result;
            }
            List<int> reducedArticleIds;
            bool useAllArticles = false;
            if (filteredArticleIds != null)
            {
                reducedArticleIds = filteredArticleIds;
                result = QueryResult.Success;
            }
            else
            {
                useAllArticles = true;
                reducedArticleIds = new List<int>();
            }
                
            // A non-null filter list belongs to the caller and is sorted in place. The sort is
            // required, because BinarySearch below returns wrong results on an unsorted list.
            reducedArticleIds.Sort();
            var productParts = new List<string>();
            var categories = new List<string>();
            if (result == QueryResult.Success)
            {
                table = new DataTable();
                if (_searchTableType == SearchTableType.Article)
                {
                    // ArticleNodeId appears only in Article tables, so Lamp results have no id
                    // column.
                    table.Columns.Add("ArticleNodeId");
                }
                table.Columns.Add("Article_LDC");
                table.Columns.Add("Article_DescriptionId");
                table.Columns.Add("Article_Picture");

                if (infoList == null)
                {
                    // With no info list, only the Article_OrderNumber column is added next to the
                    // fixed LDC, description and picture columns.
                    infoList = new List<KeyValuePair<ProductParts, SearchCategories>>
                    {
                        new KeyValuePair<ProductParts, SearchCategories>(ProductParts.Article, SearchCategories.Article_OrderNumber)
                    };
                }
                var multipleValueCriteriaTable = new Dictionary<string, MultiValueInformation>();
                if (MultipleValueCriteria != null)
                {
                    // When several criteria share a Part_Category key, the first one wins. Its
                    // PrintedItems counter is reset to 0 on every call.
                    foreach (var mvi in MultipleValueCriteria)
                    {
                        var key = $"{mvi.ProductPart}_{mvi.SearchCategory}";
                        if (!multipleValueCriteriaTable.ContainsKey(key))
                        {
                            mvi.PrintedItems = 0;
                            multipleValueCriteriaTable.Add(key, mvi);
                        }
                    }
                }

                var productPartTable = new Hashtable();
                var searchCategoryTable = new Hashtable();
                foreach (var info in infoList)
                {
                    
                    var key1 = info.Key.ToString();
                    var key2 = info.Value.ToString();
                    if (!productPartTable.ContainsKey(key1))
                    {
                        productPartTable.Add(key1, null);
                        productParts.Add(key1);
                    }
                    if (!searchCategoryTable.ContainsKey(key2))
                    {
                        searchCategoryTable.Add(key2, null);
                        categories.Add(key2);
                    }
                    var colName = $"{info.Key}_{info.Value}";
                    // The name Article_ID is skipped in any letter case, so no column by that name
                    // is added.
                    if (string.Compare(colName, "Article_ID", true) != 0 && !table.Columns.Contains(colName))
                    {
                        table.Columns.Add(colName);
                    }
                }
                const string ldcKey = "LDC";
                // LDC, DescriptionId and Picture are always added to the category filter. Rows for
                // the fixed Article_LDC, Article_DescriptionId and Article_Picture columns can
                // therefore pass it, as long as their product part was requested.
                if (!searchCategoryTable.ContainsKey(ldcKey))
                {
                    searchCategoryTable.Add(ldcKey, null);
                    categories.Add(ldcKey);
                }
                const string descriptionKey = "DescriptionId";
                if (!searchCategoryTable.ContainsKey(descriptionKey))
                {
                    searchCategoryTable.Add(descriptionKey, null);
                    categories.Add(descriptionKey);
                }
                const string pictureKey = "Picture";
                if (!searchCategoryTable.ContainsKey(pictureKey))
                {
                    searchCategoryTable.Add(pictureKey, null);
                    categories.Add(pictureKey);
                }

                // With no cached table, Cancelled is returned. The out table then has its columns
                // but no rows.
                if (_table == null)
                {
                    return QueryResult.Cancelled;
                }

                // Maps each article id to its output row, so all source rows for one article fill
                // the same pivot row.
                var tableCache = new Dictionary<int, DataRow>();
                foreach (DataRow row in _table.Rows)
                {
                    if (productPartTable.ContainsKey(row["ProductPart"].ToString()) && searchCategoryTable.ContainsKey(row["Category"].ToString()))
                    {
                        var articleNodeId = (int) row["ArticleNodeId"];

                        if (useAllArticles || reducedArticleIds.BinarySearch(articleNodeId) >= 0)
                        {
                            DataRow currentTableRow;
                            if (tableCache.ContainsKey(articleNodeId))
                            {
                                currentTableRow = tableCache[articleNodeId];
                            }
                            else
                            {
                                currentTableRow = table.NewRow();
                                // The ArticleNodeId column is only added for the Article table
                                // type, so it is only written for that type.
                                if (_searchTableType == SearchTableType.Article)
                                {
                                    currentTableRow["ArticleNodeId"] = articleNodeId;
                                }
                                table.Rows.Add(currentTableRow);
                                tableCache.Add(articleNodeId, currentTableRow);
                            }

                            // The value is chosen in order of precedence: a non-empty Value string
                            // first, then NumericValue, then Id.
                            var myKey = $"{row["ProductPart"]}_{row["Category"]}";
                            if (table.Columns.Contains(myKey))
                            {
                                var stringValue = row["Value"].ToString();
                                if (!string.IsNullOrEmpty(stringValue))
                                {
                                    // The new value is appended only when the cell already holds a
                                    // different non-empty string and the criterion is registered
                                    // and still allows printing. For example, "Wall" followed by
                                    // "Ceiling" for Article_FixtureType with delimiter ", " gives
                                    // "Wall, Ceiling". A repeated value overwrites the cell
                                    // instead of being appended.
                                    if (currentTableRow[myKey] is string && 
                                        !string.IsNullOrEmpty(currentTableRow[myKey] as string) && 
                                        !string.Equals(currentTableRow[myKey] as string, row["Value"] as string) && 
                                        multipleValueCriteriaTable.ContainsKey(myKey) && 
                                        multipleValueCriteriaTable[myKey].CanBePrinted)
                                    {
                                        multipleValueCriteriaTable[myKey].PrintedItems++;
                                        currentTableRow[myKey] = $"{currentTableRow[myKey]}{multipleValueCriteriaTable[myKey].Delimiter}{row["Value"]}";
                                    }
                                    else
                                    {
                                        currentTableRow[myKey] = row["Value"];
                                    }
                                }
                                else if (row["NumericValue"] != DBNull.Value)
                                {
                                    currentTableRow[myKey] = row["NumericValue"];
                                }
                                else
                                {
                                    currentTableRow[myKey] = row["Id"];
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Builds the pivot as above, then sorts the out table by orderBy, whatever result the
        /// build returned.
        /// </summary>
        public QueryResult GetArticleInfoTable(int langId, out DataTable table, List<int> filteredArticleIds, bool overrideExisting, List<KeyValuePair<ProductParts, SearchCategories>> infoList, string orderBy)
        {
            var ret = GetArticleInfoTable(langId, out table, filteredArticleIds, overrideExisting, infoList);
            DataTableSorter.Sort(ref table, orderBy, false);
            return ret;
        }

        /// <summary>
        /// Reloads from the database only, not the XML, when the cache is missing or holds another
        /// language. The caller gets a copy, so changes to it do not reach the cache. If nothing is
        /// cached, the out table is null.
        /// </summary>
        public QueryResult GetSearchTableFromDb(int langId, out DataTable table)
        {
            var queryResult = QueryResult.Success;
            if (_table == null || this.LangId != langId)
            {
                queryResult = PreFilterDbTable(langId);
            }
            // The copy is made from the cached table when one exists; otherwise null is returned.
            table = _table?.Copy();
            return queryResult;
        }

        /// <summary>
        /// Tries the language XML before the database. It returns the cached table itself rather
        /// than a copy, so changes to it alter the shared cache. LangId is set even when neither
        /// load succeeded.
        /// </summary>
        public DataTable GetSearchTableFromDb(int langId)
        {
            if (_table == null || this.LangId != langId)
            {
                if (!ReadLanguageDependendXmlTable(langId))
                {
                    PreFilterDbTable(langId);
                }
            }
            this.LangId = langId;
            return _table;
        }

        /// <summary>
        /// Returns the distinct ids of the cached rows. With an entry, it first filters and orders
        /// them through the filter and sort strings that CreateSearchSortString produces for
        /// DataTable.Select. With no entry, every row is used. Any exception, such as a bad filter
        /// expression, gives null ids and Cancelled.
        /// </summary>
        public QueryResult GetArticleNodeIdList(int langId, SearchTableEntry entry, out List<int> articleIds)
        {
            articleIds = null;
            if (_table == null || this.LangId != langId)
            {
                var queryResult = PreFilterDbTable(langId);
                if (queryResult != QueryResult.Success)
                {
                    return queryResult;
                }
            }

            try
            {
                articleIds = new List<int>();
                if (_table == null)
                {
                    return QueryResult.Cancelled;
                }

                DataRow[] rows;
                if (entry != null)
                {
                    string whereClause;
                    string sortOrder;
                    CreateSearchSortString(entry, out whereClause, out sortOrder);
                    rows = _table.Select(whereClause, sortOrder);
                }
                else
                {
                    rows = new DataRow[_table.Rows.Count];
                    _table.Rows.CopyTo(rows, 0);
                }

                // Several cached rows can belong to one article, so the ids are collapsed through
                // dictionary keys.
                var idTable = new Dictionary<int, int>();
                foreach (var row in rows)
                {
                    var articleNodeId = (int)row["ArticleNodeId"];

                    idTable[articleNodeId] = articleNodeId;
                }

                articleIds.AddRange(idTable.Keys);

                return QueryResult.Success;
            }
            catch
            {
                articleIds = null;
                return QueryResult.Cancelled;
            }
        }

        /// <summary>
        /// Returns every article id in the cached table for the language, without filtering.
        /// </summary>
        public QueryResult GetArticleNodeIdList(int langId, out List<int> articleIds)
        {
            return GetArticleNodeIdList(langId, null, out articleIds);
        }

 
        #endregion

    }
}
