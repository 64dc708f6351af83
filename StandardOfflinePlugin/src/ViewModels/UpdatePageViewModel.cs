/*
 * Drives an update page: the constructor starts a background detector for the first registered
 * database, and each report it sends runs CheckForUpdates. That method downloads the catalogue
 * release index and every database's update index, refills Updates, and sets the availability
 * flags and link labels that the page binds to. Commands then launch an external Updater.exe,
 * either with a positional argument string for one database or the catalogue, or with a temporary
 * XML file that describes all databases. Each launch clears IsGuiEnabled and closes the database
 * connection, and the process's Exited handler turns IsGuiEnabled back on. A lock serialises
 * detector reports, and UpdateAvailableEvent fires for positive reports until AskForUpdate has
 * been called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Landeno.Catalogues.Update;
using Landeno.Catalogues.UpdateDetection;
using Landeno.Catalogues.Updater.Xml;
using Landeno.Infrastructure.Logging;
using Dial.IO;
using Landeno.PlugInComponents.NewDatabaseSupport;
using Landeno.PlugInComponents.RegistryManager;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.Data;
using StandardOfflinePlugin.DataAccess;
using StandardOfflinePlugin.Models;
using StandardOfflinePlugin.Translations;
using Newtonsoft.Json;
using StandardOfflinePlugin.Translations.Repository;

namespace StandardOfflinePlugin.ViewModels
{
    /// <summary>
    /// Every property setter raises OnPropertyChanged with its own name, so bound controls refresh
    /// on each assignment, even when the value is unchanged.
    /// </summary>
    internal class UpdatePageViewModel : ViewModelBase
    {
        #region Fields

        private readonly ILogger _logger;
        private readonly IUpdateDetector _updateDetector;
        private readonly string _catalogueUpdatePath;
        /// <summary>
        /// Set to String.Empty in the constructor and passed as the database index URI for a
        /// catalogue-only update, so that argument slot becomes an empty quoted string.
        /// </summary>
        private readonly string NullDatabaseUpdateIndexUri;
        private readonly string _updaterPath;

        /// <summary>
        /// Lock object for OnUpdateCheckFinished, so overlapping detector reports cannot run
        /// CheckForUpdates or raise the notification at the same time.
        /// </summary>
        private Object _updateNotificationBlocker;
        private DatabaseAccess _dataAccess;
        private bool _isGuiEnabled;
        /// <summary>
        /// Set only by AskForUpdate; while it is false, every positive detector report raises
        /// UpdateAvailableEvent again.
        /// </summary>
        private bool _updateNotificationWasShown;
        private bool _updateAvailable;
        private bool _databaseUpdateAvailable;
        private bool _catalogueUpdateAvailable;
        private String _catalogueUpdateLinkLabel;
        private String _databaseUpdateLinkLabel;
        private ObservableCollection<UpdateInfo> _updates;

        #endregion

        #region Constructor

        public UpdatePageViewModel()
        {
            _logger = ControllerLocator.LoggingController.Factory.CreateForType<UpdatePageViewModel>();
            _dataAccess = ControllerLocator.DataAccessController.DataBaseAccess;
            _updateNotificationBlocker = new Object();
            // _dataAccess must be assigned first, because the catalogue index URI is read from it
            // here and reused for every updater launch.
            _catalogueUpdatePath = _dataAccess.CatalogueInfo.CatalogueUpdateInfo;
            NullDatabaseUpdateIndexUri = String.Empty;
            // Resolved against the application's base directory; DoesUpdaterExists checks this
            // path before each launch.
            _updaterPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater", "Updater.exe");

            // Runs before the detector starts, so Updates is not null when a detector report calls
            // CheckForUpdates.
            InitProperties();
            IsGuiEnabled = true;

            DatabaseUpdateCommand = new RelayCommand(ExecuteDatabaseUpdate);
            // Ignores the command parameter and always passes every registered database.
            UpdateAllDatabasesCommand = new RelayCommand(p => StartUpdateMultipleDatabases(_dataAccess.RegistryDatabaseInfos));
            CatalogueUpdateCommand = new RelayCommand(ExecuteCatalogueUpdate);
            UpdateAllCommand = new RelayCommand(ExecuteUpdateAll);

            // The check runs in the background and reports through OnUpdateCheckFinished.
            _updateDetector = CreateUpdateDetector(_dataAccess.RegistryDatabaseInfos.First());
            // The handler is attached before the check starts, so a report raised right away is
            // not missed; the detector line above needs at least one registered database, or First
            // throws.
            _updateDetector.IsUpdateAvailable += OnUpdateCheckFinished;
            _updateDetector.CheckForDatabaseUpdate();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Aggregate flag: it becomes true when the catalogue or any database has an update, and
        /// the launch methods clear it only when both specific flags are false.
        /// </summary>
        public bool UpdateAvailable
        {
            get { return _updateAvailable; }
            set
            {
                _updateAvailable = value;
                OnPropertyChanged("UpdateAvailable");
            }
        }

        public bool CatalogueUpdateAvailable
        {
            get { return _catalogueUpdateAvailable; }
            set
            {
                _catalogueUpdateAvailable = value;
                OnPropertyChanged("CatalogueUpdateAvailable");
            }
        }

        public bool DatabaseUpdateAvailable
        {
            get { return _databaseUpdateAvailable; }
            set
            {
                _databaseUpdateAvailable = value;
                OnPropertyChanged("DatabaseUpdateAvailable");
            }
        }

        public String CatalogueUpdateLinkLabel
        {
            get { return _catalogueUpdateLinkLabel; }
            set
            {
                _catalogueUpdateLinkLabel = value;
                OnPropertyChanged("CatalogueUpdateLinkLabel");
            }
        }

        public String DatabaseUpdateLinkLabel
        {
            get { return _databaseUpdateLinkLabel; }
            set
            {
                _databaseUpdateLinkLabel = value;
                OnPropertyChanged("DatabaseUpdateLinkLabel");
            }
        }

        public ObservableCollection<UpdateInfo> Updates
        {
            get { return _updates; }
            set
            {
                _updates = value;
                OnPropertyChanged("Updates");
            }
        }

        public ICommand DatabaseUpdateCommand { get; set; }

        public ICommand UpdateAllDatabasesCommand { get; set; }

        public ICommand CatalogueUpdateCommand { get; set; }

        public ICommand UpdateAllCommand { get; set; }

        public bool IsGuiEnabled
        {
            get { return _isGuiEnabled; }
            set
            {
                _isGuiEnabled = value;
                OnPropertyChanged("IsGuiEnabled");
                // Raising LoadingToggled here means every disable and re-enable around an updater
                // launch also signals the loading state.
                InvokeLoadingToggled();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised from OnUpdateCheckFinished while the lock is held, so handlers run on the
        /// detector's reporting thread.
        /// </summary>
        public event Action UpdateAvailableEvent;

        #endregion

        #region EventsMethods

        private void InvokeUpdateAvailableEvent()
        {
            UpdateAvailableEvent?.Invoke();
        }

        private void InvokeLoadingToggled()
        {
            LoadingToggled?.Invoke();
        }

        #endregion

        #region Methods

        private void InitProperties()
        {
            // Starts with an empty list and the "no update" text for both labels until the first
            // check completes.
            Updates = new ObservableCollection<UpdateInfo>();
            CatalogueUpdateLinkLabel =
                ResourceRepository.NoUpdateAvailable;
            DatabaseUpdateLinkLabel =
                ResourceRepository.NoUpdateAvailable;

            _updateNotificationWasShown = false;
        }

        public void AbortUpdateCheck()
        {
            _updateDetector.AbortUpdateCheck();
        }

        /// <summary>
        /// The catalogue index version is compared with the running product version, then each
        /// database is checked and listed; any exception from a download or from version parsing is
        /// logged, and the flags keep whatever values they had reached.
        /// </summary>
        public void CheckForUpdates()
        {
            var cui = _dataAccess.CatalogueInfo.CatalogueUpdateInfo;

            try
            {
                var cata = GetUpdateIndexFromUri<CatalogueUpdateReleaseInformation>(cui);
                // Version compares component by component, so a server "1.10" is newer than a
                // product "1.9", which a string comparison would get wrong.
                var serverVersion = new Version(cata.Version);
                var currentVersion = new Version(System.Windows.Forms.Application.ProductVersion);

                // Reset before the comparison so that a later database hit can set it again; it
                // ends up true when either the catalogue or any database has an update.
                UpdateAvailable = false;
                if (serverVersion > currentVersion)
                {
                    UpdateAvailable = true;
                    CatalogueUpdateAvailable = true;
                    CatalogueUpdateLinkLabel =
                        ResourceRepository.CatalogueUpdateLinkLabelTextUpdateAvailable;
                }
                else
                {
                    CatalogueUpdateAvailable = false;
                    CatalogueUpdateLinkLabel =
                        ResourceRepository.NoUpdateAvailable;
                }

                var updateDataTable = GetUpdatesDataTableContent();

                // Updates is bound to the UI, so it is cleared and refilled through the
                // dispatcher, because this method is reached from the detector callback.
                System.Windows.Application.Current.Dispatcher.Invoke(() => Updates.Clear());

                // The database flags are reset before the loop, so a recheck that finds nothing
                // clears any "available" state left from an earlier check.
                DatabaseUpdateAvailable = false;
                DatabaseUpdateLinkLabel =
                    ResourceRepository.NoUpdateAvailable;

                foreach (var update in updateDataTable)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() => Updates.Add(update));

                    // One available entry is enough to set all three flags; the label does not say
                    // which database has the update.
                    if (update.IsAvailable)
                    {
                        UpdateAvailable = true;
                        DatabaseUpdateAvailable = true;
                        DatabaseUpdateLinkLabel =
                            ResourceRepository.DatabaseUpdateAvailable;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        /// <summary>
        /// Downloads the whole index synchronously. Only a SerializationException is caught, logged
        /// and answered with a default new T(); network errors reach the caller.
        /// </summary>
        public T GetUpdateIndexFromUri<T>(String uri)
            where T : new()
        {
            var webClient = new WebClient();
            var data = webClient.DownloadData(uri);
            try
            {
                return DataStreamUtilities.Deserialize<T>(data);
            }
            catch (SerializationException e)
            {
                _logger.Warn(e, string.Format(Translations.Resources.ErrorMessages.CouldNotParseUpdateindexFile, e));
            }

            return new T();
        }

        /// <summary>
        /// Builds one entry per registered database, in registry order, and replaces any empty name
        /// with the manufacturer name from the configuration.
        /// </summary>
        private List<UpdateInfo> GetUpdatesDataTableContent()
        {
            var updatesDataTable = _dataAccess
                .RegistryDatabaseInfos
                .Select(_dataAccess.GetDatabaseInfo)
                .Select(GetUpdateInfoDataRowInfo)
                .ToList();

            foreach (var update in updatesDataTable)
            {
                if (String.IsNullOrEmpty(update.Name))
                {
                    update.Name = ControllerLocator.ConfigurationController.Configuration.ManufacturerName;
                }
            }

            return updatesDataTable;
        }

        UpdateInfo GetUpdateInfoDataRowInfo(DatabaseInfo databaseInfo)
        {
            // Starts as available with size 0; the entry is marked unavailable if no relevant
            // update is found or if any step below throws.
            var updateInfo = GetNewUpdateInfo(databaseInfo);
            try
            {
                updateInfo.Name = databaseInfo.DisplayNameInCurrentLanguage;
                // RelevantUpdates filters the database index by the product version and the
                // database timestamp in ticks; a result that is null or not a
                // CatalogueDatabaseUpdateInformation means no update.
                var update = (GetUpdateIndexFromUri<CatalogueDatabaseUpdateIndex>(databaseInfo.UpdateIndexUrl)
                            .RelevantUpdates(System.Windows.Forms.Application.ProductVersion, databaseInfo.TimeStamp.Ticks)
                            as CatalogueDatabaseUpdateInformation);
                if (update == null)
                {
                    updateInfo.IsAvailable = false;
                    return updateInfo;
                }
                // Divides the byte total by 1024 twice to get megabytes; for example, 3,145,728
                // bytes gives 3072 and then 3.
                var updateSize = update.UpdateFiles.Select(x => x.OriginFileSize).Sum() / 1024 / 1024;

                updateInfo.UpdateSize = updateSize;
                // Path and UpdateIndexUrl are filled only when an update is found, and
                // ExecuteDatabaseUpdate reads both from the entry it receives.
                updateInfo.Path = databaseInfo.FilePath;
                updateInfo.UpdateIndexUrl = databaseInfo.UpdateIndexUrl;
                return updateInfo;
            }
            catch (Exception)
            {
                updateInfo.IsAvailable = false;
                return updateInfo;
            }
        }

        UpdateInfo GetNewUpdateInfo(DatabaseInfo databaseInfo)
        {
            // Date shows the database timestamp in local time as day.month.year followed by a
            // 24-hour time.
            return new UpdateInfo
            {
                Name = databaseInfo.Label,
                Date = databaseInfo.TimeStamp.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss"),
                IsAvailable = true,
                UpdateSize = 0,
            };
        }

        public bool AskForUpdate()
        {
            // Marked before the dialog is shown, so later detector reports stop raising
            // UpdateAvailableEvent whether the user answers Yes or No.
            _updateNotificationWasShown = true;
            var caption = ResourceRepository.NewUpdatesAvailableTitle;
            var message = ResourceRepository.NewUpdatesAvailableMessage;
            var result = System.Windows.MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (result == MessageBoxResult.Yes)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The GUI is disabled and the connection closed before the updater check; when Updater.exe
        /// is missing, only the GUI is turned back on.
        /// </summary>
        private void StartDatabaseUpdate(string databaseFolder, string databaseUpdateIndexUri)
        {
            IsGuiEnabled = false;
            _dataAccess.Dba.CloseDBConnection();
            var updateParameters = GetUpdaterParameters(databaseFolder, databaseUpdateIndexUri, _catalogueUpdatePath);
            if (!DoesUpdaterExists())
            {
                _logger.Error(Translations.Resources.ErrorMessages.CouldNotFindUpdaterFolder);
                IsGuiEnabled = true;
                return;
            }
            // EnableRaisingEvents is what makes Process.Exited fire; without it the handler never
            // runs and the GUI would stay disabled.
            var updater = new Process{
                    StartInfo = new ProcessStartInfo(_updaterPath, updateParameters),
                    EnableRaisingEvents = true
            };
            updater.Exited +=
                (sender, args) =>
                    {
                        IsGuiEnabled = true;
                    };
            updater.Start();
            // This method changes neither specific flag, so UpdateAvailable is cleared only when
            // both were already false.
            if (!DatabaseUpdateAvailable && !CatalogueUpdateAvailable)
            {
                UpdateAvailable = false;
            }
        }

        private void StartCatalogueUpdate()
        {
            IsGuiEnabled = false;
            try
            {
                if (!DoesUpdaterExists())
                {
                    _logger.Error(Translations.Resources.ErrorMessages.CouldNotFindUpdaterFolder);
                    IsGuiEnabled = true;
                    return;
                }
                // The catalogue folder is the parent of the first registered database's folder.
                var catalogueFolder =
                    Path.GetDirectoryName(
                        _dataAccess.RegistryDatabaseInfos.Select(_dataAccess.GetDatabaseInfo).First().FolderPath);
                var updateParameters = GetUpdaterParameters(catalogueFolder,
                    NullDatabaseUpdateIndexUri,
                    _catalogueUpdatePath);
                // Here the connection is closed only after the updater has been found, and any
                // failure in this method is logged instead of thrown.
                _dataAccess.Dba.CloseDBConnection();
                var updater = new Process{
                        StartInfo = new ProcessStartInfo(
                                            _updaterPath,
                                            updateParameters),
                        EnableRaisingEvents = true
                };
                updater.Exited +=
                    (sender, args) =>
                        {
                            IsGuiEnabled = true;
                        };
                updater.Start();
                if (!DatabaseUpdateAvailable && !CatalogueUpdateAvailable)
                {
                    UpdateAvailable = false;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        /// <summary>
        /// Instead of positional arguments, this path writes an XML description that covers all the
        /// given databases and passes its file name to the updater.
        /// </summary>
        private void StartUpdateMultipleDatabases(List<RegistryDatabaseInfo> databases)
        {
            IsGuiEnabled = false;
            if (!DoesUpdaterExists())
            {
                _logger.Error(Translations.Resources.ErrorMessages.CouldNotFindUpdaterFolder);
                IsGuiEnabled = true;
                return;
            }

            var cmdArgs = Environment.GetCommandLineArgs();
            // Aggregate throws on an empty sequence, hence the Any check; the first argument stays
            // unquoted and each later one is quoted, e.g. app.exe, a, b c gives app.exe "a" "b c".
            var concatedCmdArgs = cmdArgs.Any()
                ? cmdArgs.Aggregate((cur, nxt) => cur + " \"" + nxt + "\"")
                : String.Empty;

            // The projection is deferred: GetDatabaseInfo runs only when the sequence is
            // enumerated. Each database gets an "Update" folder next to its own files.
            var databaseInfos = databases.Select(x =>
                 {
                     var catalInfo = _dataAccess.GetDatabaseInfo(x);
                     return new DatabaseUpdateInformation
                     {
                         CatalogueDatabaseUpdateIndexUrl = catalInfo.UpdateIndexUrl,
                         DatabasePath = catalInfo.FilePath,
                         UpdateLabel = catalInfo.Label,
                         UpdateFolderPath = Path.Combine(catalInfo.FolderPath, "Update")
                     };
                 });

            var updateInformation = new UpdateInformation
                                        {
                                            CatalogueExecutablePath = System.Windows.Forms.Application.ExecutablePath,
                                            CatalogueStartupArguments = concatedCmdArgs,
                                            CatalogueUpdateInformationUrl = _dataAccess.CatalogueInfo.CatalogueUpdateInfo,
                                            DatabaseUpdateInformation = databaseInfos,
                                            ErrorLogPath =
                                                Path.Combine(Path.GetTempPath(),
                                                             ControllerLocator
                                                                 .ConfigurationController.Configuration
                                                                 .ManufacturerName, "Update", "Error.log")
                                        };
            _dataAccess.Dba.CloseDBConnection();

            var updateBuilder = new UpdateXmlBuilder(updateInformation);
            // The file name is fixed per manufacturer, so each run overwrites the previous file;
            // the Exited handler deletes it.
            var xmlFilename = Path.Combine(Path.GetTempPath(),
                                           ControllerLocator.ConfigurationController.Configuration.
                                               ManufacturerName + "_UpdateInfo.xml");
            updateBuilder.Create(xmlFilename);
            var updater = new Process
                {
                    StartInfo =
                        new ProcessStartInfo(_updaterPath, Path.Combine(new string[] {"-xml \"" + xmlFilename + "\""})),
                    EnableRaisingEvents = true
                };
            updater.Exited += (sender, args) =>
                {
                    File.Delete(xmlFilename);
                    IsGuiEnabled = true;
                };
            updater.Start();
        }

        private bool DoesUpdaterExists()
        {
            return File.Exists(_updaterPath);
        }

        /// <summary>
        /// Builds a positional argument string in which every value is wrapped in double quotes and
        /// followed by a space, so the order of the appends below is what the updater receives.
        /// </summary>
        private string GetUpdaterParameters(string databaseFolder, string databaseUpdateIndexUri,
                                            string catalogueUpdateIndexUri)
        {
            // Downloads and the error log both go under the machine-wide common application data
            // folder, in a per-manufacturer subfolder.
            var commonAppdataFolder =
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            var downloadFolder = Path.Combine(commonAppdataFolder,
                                              "RalneRen PlugIns",
                                              ControllerLocator
                                                  .ConfigurationController
                                                  .Configuration.ManufacturerName,
                                              "Updates");
            var error_log = Path.Combine(commonAppdataFolder,
                                         "RalneRen PlugIns",
                                         ControllerLocator
                                             .ConfigurationController
                                             .Configuration.ManufacturerName,
                                         "Logs",
                                         "UpdateErrors.log");

            // The updater gets the database file path, not the folder: Catalogue.dxb is appended
            // here, reversing the removal in ExecuteDatabaseUpdate.
            string TargetPath = String.Format(databaseFolder + @"\Catalogue.dxb");
            var updateParameters = new StringBuilder();
            updateParameters.AppendFormat("\"{0}\" ", System.Windows.Forms.Application.ExecutablePath);
            // Both LCIDs share one quoted argument, e.g. LCID 1031 gives "1031 1031".
            updateParameters.AppendFormat("\"{0} {1}\" ",
                                          ControllerLocator.LanguageController.Lcid,
                                          ControllerLocator.LanguageController.Lcid);
            updateParameters.AppendFormat("\"{0}\" ", TargetPath);
            updateParameters.AppendFormat("\"{0}\" ", downloadFolder);
            updateParameters.AppendFormat("\"{0}\" ", catalogueUpdateIndexUri);
            updateParameters.AppendFormat("\"{0}\" ", databaseUpdateIndexUri);
            // An empty quoted argument keeps the positions of the values that follow.
            updateParameters.Append("\"\" ");
            updateParameters.AppendFormat("\"{0}\" ", 3);
            updateParameters.AppendFormat("\"{0}\" ", 0);
            updateParameters.AppendFormat("\"{0}\" ", 1);
            updateParameters.AppendFormat("\"{0}\" ", 1);
            updateParameters.AppendFormat("\"{0}\" ", error_log);
            updateParameters.AppendFormat("\"{0}\" ", 1);
            updateParameters.AppendFormat("\"{0}\" ", 4000);

            return updateParameters.ToString();
        }

        /// <summary>
        /// A catalogue update takes precedence, so databases are updated only when the catalogue is
        /// current; when neither flag is set, nothing happens.
        /// </summary>
        public void StartUpdateAll()
        {
            if (CatalogueUpdateAvailable)
            {
                StartCatalogueUpdate();
            }
            else if (DatabaseUpdateAvailable)
            {
                StartUpdateMultipleDatabases(_dataAccess.RegistryDatabaseInfos);
            }
        }

        /// <summary>
        /// The detector watches the given database's index and the shared catalogue index, reads
        /// metadata from that database's Catalogue.dxb, and compares against the running product
        /// version.
        /// </summary>
        private UriBasedUpdateDetector CreateUpdateDetector(RegistryDatabaseInfo database)
        {
            return new UriBasedUpdateDetector(database.DatabaseUpdateIndex,
                                              _catalogueUpdatePath,
                                              new DxbMetadataReader(Path.Combine(database.DatabasePath, "Catalogue.dxb")),
                                              System.Windows.Forms.Application.ProductVersion);
        }

        /// <summary>
        /// The report's value is stored first, then CheckForUpdates recomputes every flag, and the
        /// event fires only if the report was true and the recomputed UpdateAvailable is still
        /// true.
        /// </summary>
        private void OnUpdateCheckFinished(bool? isAvailable)
        {
            lock (_updateNotificationBlocker)
            {
                UpdateAvailable = isAvailable.Value;
                CheckForUpdates();
                if (!_updateNotificationWasShown && UpdateAvailable && isAvailable == true)
                {
                    InvokeUpdateAvailableEvent();
                }
            }
        }

        private void ExecuteCatalogueUpdate(object parameter)
        {
            StartCatalogueUpdate();
        }

        private void ExecuteDatabaseUpdate(object parameter)
        {
            // The parameter must be an UpdateInfo, or the cast throws; removing \Catalogue.dxb
            // from its Path yields the folder that StartDatabaseUpdate expects.
            var updateInfo = (UpdateInfo)parameter;
            var databaseFolder = updateInfo.Path.Replace(@"\Catalogue.dxb", String.Empty);
            StartDatabaseUpdate(databaseFolder, updateInfo.UpdateIndexUrl);
        }

        private void ExecuteUpdateAll(object parameter)
        {
            // The user confirms first; AskForUpdate also stops further UpdateAvailableEvent
            // notifications.
            if (AskForUpdate())
            {
                StartUpdateAll();
            }
        }

        #endregion Methods
    }
}
