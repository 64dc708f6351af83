/*
 * Declares the private state of the partial class SearchTableManager: a background worker set up
 * for progress and cancellation, database access objects, lookup tables, flags and a table of
 * named settings with their defaults. All reference-type fields here start either empty or null,
 * and every boolean flag starts false.
 */
using Landeno.Data.OleDatabases;
using Landeno.PhotometrySuite.Analytics;
using Landeno.PhotometrySuite.Analytics.Model.Structure;
using SearchTableWorksModel.Extensions;
using SearchTableWorks.Model;
using StructureEnums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Structure;
using System.Collections.Concurrent;
using Dial.IO;
using SearchTableWorksModel.Model;
using Landeno.Infrastructure.Logging;
using System.Security.AccessControl;
using static SearchTableWorksEnums.SearchTableWorksEnums;
using Landeno.PhotometrySuite.Core;
using System.Data.OleDb;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using ImageProcessor;
using System.Threading;
using SearchTableWorksModel.Helpers;
using SearchTableWorksModel.Logging;

namespace SearchTableWorks
{
    public partial class SearchTableManager : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Readonly, so this one worker instance is kept for the manager's whole lifetime; it can
        /// report progress and accept cancellation requests.
        /// </summary>
        private readonly BackgroundWorker _backgroundWorker = new BackgroundWorker
        {
            WorkerReportsProgress = true,
            WorkerSupportsCancellation = true,
        };

        #region Database Access instances

        private OleDatabaseAccess _oleDatabaseAccess;

        #endregion

        private string _databasePath;

        private DataTable _table;
        /// <summary>
        /// A two-level lookup from an Int32 key to a further Int32-to-string map. It starts null
        /// and is filled on first use.
        /// </summary>
        private Dictionary<Int32, Dictionary<Int32, String>> _productTypeNames;
        private bool _isBigDatabase = false;
        /// <summary>
        /// Created empty rather than left null, unlike _errors and _langIds, which stay null until
        /// assigned.
        /// </summary>
        private List<KeyValuePair<String, String>> _searchTableFields = new List<KeyValuePair<String, String>>();
        private List<EntryError> _errors;
        private bool _isUpdate;
        private SearchTableType _searchTableType;
        private System.Threading.CancellationToken _cancellationToken;
        private bool _buildBothSearchTables;
        private List<int> _langIds;
        private List<KeyValuePair<ProductParts, SearchCategories>> _infosToUse;

        /// <summary>
        /// Each key is a SearchTableSettings constant, and each SettingValue takes three flags.
        /// Most entries set only the first flag; GetIPRatings and IncludeDpuLite set none of them;
        /// ConnectionType sets only the second; DefaultDirectory sets only the third and adds a
        /// fourth value. A collection initializer calls Add for each entry, so a repeated key would
        /// throw ArgumentException when the manager is constructed.
        /// </summary>
        private Dictionary<string, SettingValue> _settings = new Dictionary<string, SettingValue>()
            {
                { SearchTableSettings.GetR5Info, new SettingValue(true, false, false) },
                { SearchTableSettings.GetQFactors, new SettingValue(true, false, false) },
                { SearchTableSettings.GetRvalues, new SettingValue(true, false, false) },
                { SearchTableSettings.GetSoundSpecifier, new SettingValue(true, false, false) },
                { SearchTableSettings.GetToleranceInformation, new SettingValue(true, false, false) },
                { SearchTableSettings.GetOperatingTemperatureRangeType, new SettingValue(true, false, false) },
                { SearchTableSettings.GetReferenceTemperature, new SettingValue(true, false, false) },
                { SearchTableSettings.GetR25Information, new SettingValue(true, false, false) },
                { SearchTableSettings.GetB25o50Information, new SettingValue(true, false, false) },
                { SearchTableSettings.GetIPRatings, new SettingValue(false, false, false) },
                { SearchTableSettings.GetKeywords, new SettingValue(true, false, false) },
                { SearchTableSettings.GetTnTDefinitions, new SettingValue(true, false, false) },
                { SearchTableSettings.GetRdcType, new SettingValue(true, false, false) },
                { SearchTableSettings.GetMCDXF, new SettingValue(true, false, false) },
                { SearchTableSettings.IncludeDpuLite, new SettingValue(false, false, false) },
                { SearchTableSettings.ConnectionType, new SettingValue(false, true, false) },
                { SearchTableSettings.DefaultDirectory, new SettingValue(false, false, true, SearchTableWorksModel.SearchTableSettings.Instance.ExtractedFilesFolder) },
                { SearchTableSettings.UseSearchTablesDxb, new SettingValue(true, false,false) },
            };

        /// <summary>
        /// Like _alwaysRefill and _nagMode, this flag starts false.
        /// </summary>
        private bool _overwrite;
        private bool _alwaysRefill;
        private bool _nagMode;

        /// <summary>
        /// Maps an Int32 key to its own OleDatabaseAccess, separate from _oleDatabaseAccess; the
        /// map starts empty.
        /// </summary>
        private Dictionary<Int32, OleDatabaseAccess> _langDepAccesses = new Dictionary<int, OleDatabaseAccess>();

        /// <summary>
        /// Readonly fixes only the list reference, and entries can still be added or removed.
        /// </summary>
        private readonly List<string> _filesToDelete = new List<string>();
        private DBA _dba;
        private bool _useSearchTablesDxbs;


        #endregion
    }
}
