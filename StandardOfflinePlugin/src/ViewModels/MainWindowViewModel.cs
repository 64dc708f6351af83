using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.Data;
using StandardOfflinePlugin.Resources;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Landeno.Infrastructure.Logging;
using StandardOfflinePlugin.Enums;
using StandardOfflinePlugin.Export;
using StandardOfflinePlugin.Models;
using StandardOfflinePlugin.Services;
using StandardOfflinePlugin.Translations.Repository;
using Structure;
using System.Windows.Media;
using StandardOfflinePlugin.Models.Mapping;

namespace StandardOfflinePlugin.ViewModels
{
    /// <summary>
    /// The view model for the the main window.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// <para>Contains the Manufacturer name.</para>
        /// <para>Type: string</para>
        /// </summary>
        private string _manufacturerName;

        /// <summary>
        /// <para>Property for the manufacturer name. Sets _manufacturerName</para>
        /// <para>Type: string</para>
        /// </summary>
        public string ManufacturerName
        {
            get { return _manufacturerName; }
            set
            {
                _manufacturerName = value;
                OnPropertyChanged("ManufacturerName");
            }
        }

        /// <summary>
        /// <para>Contains the window title.</para>
        /// <para>Type: string</para>
        /// </summary>
        public string WindowTitle => ResourceRepository.WindowTitle;

        /// <summary>
        /// <para>Command for opening the manufacturers' website.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        private ICommand _openManufacturerWebsiteCommand;

        /// <summary>
        /// <para>Property for the OpenManufacturerWebsiteCommand. Sets _openManufacturerWebsiteCommand</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenManufacturerWebsiteCommand
        {
            get { return _openManufacturerWebsiteCommand; }
            set
            {
                _openManufacturerWebsiteCommand = value;
                OnPropertyChanged("OpenManufacturerWebsiteCommand");
            }
        }

        /// <summary>
        /// <para>Command for opening the manufacturers' email client.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        private ICommand _openManufacturerEmailCommand;

        /// <summary>
        /// <para>Property for the OpenManufacturerEmailCommand. Sets _openManufacturerEmailCommand</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand OpenManufacturerEmailCommand
        {
            get { return _openManufacturerEmailCommand; }
            set
            {
                _openManufacturerEmailCommand = value;
                OnPropertyChanged("OpenManufacturerEmailCommand");
            }
        }

        /// <summary>
        /// <para>Command for switching between pages.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        private ICommand _switchToPageCommand;

        /// <summary>
        /// <para>Property for the SwitchToPageCommand. Sets _switchToPageCommand</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand SwitchToPageCommand
        {
            get { return _switchToPageCommand; }
            set
            {
                _switchToPageCommand = value;
                OnPropertyChanged("SwitchToPageCommand");
            }
        }

        /// <summary>
        /// <para>The SearchPage View Model. Displays the Controls for the search.</para>
        /// <para> Type: ViewModelBase</para>
        /// </summary>
        private ViewModelBase _searchPage;

        /// <summary>
        /// <para>The property for changing the SearchPage.</para>
        /// <para>Sets _searchPage.</para>
        /// <para>Type: ViewModelBase</para>
        /// </summary>
        public ViewModelBase SearchPage
        {
            get { return _searchPage; }
            set
            {
                _searchPage = value;
                OnPropertyChanged("SearchPage");
            }
        }

        /// <summary>
        /// <para>The UpdatePage View Model. Displays the Controls for the updating the Manufacturer Database</para>
        /// <para> Type: ViewModelBase</para>
        /// </summary>
        private ViewModelBase _updatePage;

        /// <summary>
        /// <para>The property for changing the UpdatePage.</para>
        /// <para>Sets _updatePage.</para>
        /// <para>Type: ViewModelBase</para>
        /// </summary>
        public ViewModelBase UpdatePage
        {
            get { return _updatePage; }
            set
            {
                _updatePage = value;
                OnPropertyChanged("UpdatePage");
            }
        }

        /// <summary>
        /// <para>The ManufacturerPage View Model. Displays the Controls with all the informations about the manufacturer</para>
        /// <para> Type: ViewModelBase</para>
        /// </summary>
        private ViewModelBase _manufPage;

        /// <summary>
        /// <para>The property for changing the ManufacturerPage.</para>
        /// <para>Sets _manufPage.</para>
        /// <para>Type: ViewModelBase</para>
        /// </summary>
        public ViewModelBase ManufPage
        {
            get { return _manufPage; }
            set
            {
                _manufPage = value;
                OnPropertyChanged(nameof(ManufPage));
            }
        }

        /// <summary>
        /// <para>Variable to set the visibility of the search page.</para>
        /// <para>Type: Visibility</para>
        /// </summary>
        private Visibility _showSearchPage;

        /// <summary>
        /// <para>Property for the _showSearchPage field.</para>
        /// <para>Sets _showSearchPage.</para>
        /// <para>Type: Visibility</para>
        /// </summary>
        public Visibility ShowSearchPage
        {
            get { return _showSearchPage; }
            set
            {
                _showSearchPage = value;
                OnPropertyChanged("ShowSearchPage");
            }
        }

        /// <summary>
        /// <para>Variable to set the visibility of the update page.</para>
        /// <para>Type: Visibility</para>
        /// </summary>
        private Visibility _showUpdatePage;

        /// <summary>
        /// <para>Property for the _showUpdatePage field.</para>
        /// <para>Sets _showUpdatePage.</para>
        /// <para>Type: Visibility</para>
        /// </summary>
        public Visibility ShowUpdatePage
        {
            get { return _showUpdatePage; }
            set
            {
                _showUpdatePage = value;
                OnPropertyChanged("ShowUpdatePage");
            }
        }

        /// <summary>
        /// <para>Variable to set the visibility of the Manufacturer page.</para>
        /// <para>Type: Visibility</para>
        /// </summary>
        private Visibility _showManufPage;

        /// <summary>
        /// <para>Property for the _showManufPage field.</para>
        /// <para>Sets _showManufPage.</para>
        /// <para>Type: Visibility</para>
        /// </summary>
        public Visibility ShowManufPage
        {
            get { return _showManufPage; }
            set
            {
                _showManufPage = value;
                OnPropertyChanged("ShowManufPage");
            }
        }


        private bool _updateAvailable;

        /// <summary>
        /// Copied from the update page each time it raises UpdateAvailableEvent; it is not computed
        /// here.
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

        /// <summary>
        /// <para>Variable to toggle the availability of the UI.</para>
        /// <para>Type: bool</para>
        /// </summary>
        private bool _isWorking;

        /// <summary>
        /// <para>Property for the _isWorking field.</para>
        /// <para>Sets _isWorking.</para>
        /// <para>Type: Boolean</para>
        /// </summary>
        public bool IsWorking
        {
            get { return _isWorking; }
            set
            {
                // IsGuiEnabled is derived from _isWorking and has no setter of its own, so its
                // change must be raised here or bindings to it go stale.
                _isWorking = value;
                OnPropertyChanged("IsWorking");
                OnPropertyChanged("IsGuiEnabled");
            }
        }

        /// <summary>
        /// <para>Can be used to check if GUI is enabled.</para>
        /// <para>Type: bool</para>
        /// </summary>
        public bool IsGuiEnabled
        {
            get
            {
                return !_isWorking;
            }
        }

        /// <summary>
        /// <para>Logger for this view model.</para>
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// <para>View model of the search page.</para>
        /// </summary>
        private SearchPageViewModel _searchPageViewModel;

        /// <summary>
        /// <para>View model of the update page.</para>
        /// </summary>
        private UpdatePageViewModel _updatePageViewModel;

        /// <summary>
        /// <para>View model of the manufacturer page.</para>
        /// </summary>
        private ManufacturerPageViewModel _manufacturerPageViewModel;

        private ICommand _catalogueClosing;

        /// <summary>
        /// <para>Command for when the catalogue gets closed. Aborts the update check and deletes old pdf files.</para>
        /// <para>Type: ICommand</para>
        /// </summary>
        public ICommand CatalogueClosing
        {
            get { return _catalogueClosing; }
            set
            {
                _catalogueClosing = value;
                OnPropertyChanged("CatalogueClosing");
            }
        }

        /// <summary>
        /// <para>Variable for the Cursor of the entire window.</para>
        /// <para>Type: Cursor</para>
        /// </summary>
        private Cursor _windowCursor;

        /// <summary>
        /// <para>Property for the _cursor field. Sets _windowCursor.</para>
        /// <para>Type: Cursor</para>
        /// </summary>
        public Cursor WindowCursor
        {
            get { return _windowCursor; }
            set
            {
                _windowCursor = value;
                OnPropertyChanged("WindowCursor");
            }
        }

        /// <summary>
        /// <para>Text for the version label. Taken from the catalogue resources or the manufacturer database.</para>
        /// <para>Type: string</para>
        /// </summary>
        private string _versionText; 

        /// <summary>
        /// Set once in InitVersionLabel. It stays null if the configured VersionSource is not one
        /// of the handled values.
        /// </summary>
        public string VersionText
        {
            get { return _versionText; }
            set
            {
                _versionText = value;
                OnPropertyChanged("VersionText");
            }
        }

        /// <summary>
        /// Filled from the configured font name in the constructor.
        /// </summary>
        private string _font;

        /// <summary>
        /// <para>Name of the font used in the window.</para>
        /// <para>Type: string</para>
        /// </summary>
        public string Font
        {
            get { return _font; }
            set
            {
                _font = value;
                OnPropertyChanged("Font");
            }
        }

        /// <summary>
        /// <para>Logo for manufacturer.</para>
        /// <para>Type ImageSource</para>
        /// </summary>
        public ImageSource Logo { get; set; }

        /// <summary>
        /// <para>Creates a new instance of the <see cref="MainWindowViewModel"/> class.</para>
        /// </summary>
        public MainWindowViewModel()
        {
            // Order matters here. The logger must exist before InitVersionLabel can log, and the
            // page view models must exist before InitializeEvents subscribes to them.
            _logger = ControllerLocator.LoggingController.Factory.CreateForType<MainWindowViewModel>();
            Font = ControllerLocator.ConfigurationController.Font.Name;
            ManufacturerName = ResourceRepository.ManufName;
            LoadLogo();
            InitializeCommands();
            InitializeViewModels();
            InitializeEvents();
            InitVersionLabel();
        }

        /// <summary>
        /// <para>Loads the Logo picture from resources and saves it into the logo variable.</para>
        /// </summary>
        private void LoadLogo()
        {
            using (var ms = new MemoryStream())
            {
                // The resource image is encoded as BMP into memory so a WPF BitmapImage can decode
                // it.
                ManufacturerPictures.logo.Save(ms, ImageFormat.Bmp);
                var img = new BitmapImage();
                img.BeginInit();
                img.CacheOption = BitmapCacheOption.OnLoad;
                // The stream must be rewound after Save. Otherwise the decoder starts reading at
                // the end of the stream and finds no image data.
                ms.Seek(0, SeekOrigin.Begin);
                img.StreamSource = ms;
                img.EndInit();
                Logo = img;
            }
        }

        /// <summary>
        /// <para>Initializes all commands.</para>
        /// </summary>
        private void InitializeCommands()
        {
            // Process.Start hands the URL or the mailto: link to the shell, which opens the
            // default browser or mail client.
            OpenManufacturerWebsiteCommand = new RelayCommand(param => System.Diagnostics.Process.Start(ResourceRepository.ManufacturerWebsite));
            OpenManufacturerEmailCommand = new RelayCommand(param => System.Diagnostics.Process.Start("mailto:" + ResourceRepository.ManufacturerEmail));
            SwitchToPageCommand = new RelayCommand(param => SwitchToPage(param));
            // Bound to the window's closing. It stops the update check and then removes old
            // exported PDFs.
            CatalogueClosing = new RelayCommand(param => ExitCatalogue());
        }

        /// <summary>
        /// <para>Initializes the ViewModels for the Pages.</para>
        /// </summary>
        private void InitializeViewModels()
        {
            _searchPageViewModel = new SearchPageViewModel(false);
            _updatePageViewModel = new UpdatePageViewModel();
            _manufacturerPageViewModel = new ManufacturerPageViewModel();
            this.SearchPage = _searchPageViewModel;
            this.UpdatePage = _updatePageViewModel;
            this.ManufPage = _manufacturerPageViewModel;
            // The window starts on the search area; the update and manufacturer areas stay hidden
            // until SwitchToPage shows them.
            ShowSearchPage = Visibility.Visible;
            ShowUpdatePage = Visibility.Hidden;
            ShowManufPage = Visibility.Hidden;
        }

        /// <summary>
        /// <para>Handles the loading and unloading of the GUI.</para>
        /// </summary>
        private void DisplayLoadingProcedure()
        {
            // The window counts as busy while the search page loads products or while the update
            // page has its own GUI disabled. Both pages raise LoadingToggled, so every toggle
            // re-evaluates the combined state rather than trusting the last event.
            if (_searchPageViewModel.IsLoadingProducts ||
                !_updatePageViewModel.IsGuiEnabled)
            {
                IsWorking = true;
            }
            else
            {
                IsWorking = false;
            }

            // The cursor always follows IsWorking: a wait cursor while busy and an arrow
            // otherwise.
            if (IsWorking)
            {
                WindowCursor = Cursors.Wait;
            }
            else
            {
                WindowCursor = Cursors.Arrow;
            }            
        }

        /// <summary>
        /// <para>Initializes the events with their corresponding functions.</para>
        /// </summary>
        private void InitializeEvents()
        {
            _searchPageViewModel.LoadingToggled += DisplayLoadingProcedure;
            _updatePageViewModel.LoadingToggled += DisplayLoadingProcedure;
            // When an update is reported, the flag is mirrored first so the UI reflects it even if
            // the user declines. StartUpdateAll runs only when AskForUpdate returns true.
            _updatePageViewModel.UpdateAvailableEvent += (() =>
            {
                UpdateAvailable = _updatePageViewModel.UpdateAvailable;
                if (_updatePageViewModel.AskForUpdate())
                {
                    _updatePageViewModel.StartUpdateAll();
                }
            });
        }

        /// <summary>
        /// <para>Initializes the default version for the version label in the update tab</para>
        /// </summary>
        private void InitVersionLabel()
        {
            //Open the connection before fetching the manufacturer info from the database.
            ControllerLocator.DataAccessController.DataBaseAccess.Dba.OpenDBConnection();
            // FirstOrDefault yields null when the database holds no manufacturer info. The
            // DatabaseWithFallBack case below handles that null.
            var ManufInfo = ControllerLocator.DataAccessController.DataBaseAccess.Dba.GetManufacturerInfoList(false).FirstOrDefault();
            // The connection is closed straight after this single read and is not held for the
            // window's lifetime.
            ControllerLocator.DataAccessController.DataBaseAccess.Dba.CloseDBConnection();

            // CatalogueOnly uses the catalogue resource text, and DatabaseWithFallBack prefers the
            // database version for the current LCID. None shows an empty label. Any other value is
            // only logged, leaving VersionText unchanged.
            switch (ControllerLocator.ConfigurationController.Configuration.VersionSource)
            {
                case VersionSources.CatalogueOnly:
                    VersionText = ResourceRepository.VersionText;
                    break;
                case VersionSources.DatabaseWithFallBack:
                    if (ManufInfo != null)
                    {
                        // The database version text is looked up for the current language's LCID,
                        // so it can differ per UI language.
                        VersionText = ManufInfo?.GetDBVersion(ControllerLocator.LanguageController.Lcid);
                    }
                    else
                    {
                        VersionText = ResourceRepository.VersionText;
                    }
                    break;
                case VersionSources.None:
                    VersionText = string.Empty;
                    break;
                default:
                    _logger.Error("Invalid VersionSource " + ControllerLocator.ConfigurationController.Configuration.VersionSource);
                    break;
            }

        }

        /// <summary>
        /// <para>Function for switching between the pages.</para>
        /// </summary>
        /// <param name="pageId">The id of the selected page</param>
        private void SwitchToPage(object pageId)
        {
            // pageId is a command parameter, often a string from XAML such as "2", so it is parsed
            // through ToString rather than cast. It must not be null, since ToString is called on
            // it.
            int pId = 0;

            if (! int.TryParse(pageId.ToString(), out pId))
            {
                // Unparseable input does not throw. It logs a warning and falls back to page 0.
                _logger.Warn(string.Format(Translations.Resources.ErrorMessages.CouldNotParseArgument, pageId.ToString()) + ".Switching to page 0");
                pId = 0;
            }

            // The cast accepts any int. Values not defined in Pages reach the default branch,
            // which logs and then throws.
            Pages p = (Pages)pId;
            switch (p)
            {
                case Pages.Search:
                    ShowSearchPage = Visibility.Visible;
                    ShowUpdatePage = Visibility.Hidden;
                    ShowManufPage = Visibility.Hidden;
                    _searchPageViewModel.ShowSearchControls();
                    break;
                // Details shares the search area with Search; only the controls shown inside the
                // search view model differ.
                case Pages.Details:
                    ShowSearchPage = Visibility.Visible;
                    ShowUpdatePage = Visibility.Hidden;
                    ShowManufPage = Visibility.Hidden;
                    _searchPageViewModel.ShowDetailsControls();
                    break;
                case Pages.Update:
                    ShowSearchPage = Visibility.Hidden;
                    ShowUpdatePage = Visibility.Visible;
                    ShowManufPage = Visibility.Hidden;
                    break;
                case Pages.Manufacturer:
                    ShowSearchPage = Visibility.Hidden;
                    ShowUpdatePage = Visibility.Hidden;
                    ShowManufPage = Visibility.Visible;
                    break;
                default:
                    // The logged text comes from the error-message translations, while the thrown
                    // exception uses the catalogue's own PageNotFound text.
                    string message = string.Format(Translations.Resources.ErrorMessages.PageNotFound, pId);
                    _logger.Error(message);
                    throw new Exception(string.Format(ResourceRepository.PageNotFound, pId));
            }
        }

        /// <summary>
        /// <para>Function to exit the catalogue.</para>
        /// </summary>
        private void ExitCatalogue()
        {
            // The update check is stopped before the PDF cleanup. Both happen in response to the
            // closing command.
            _updatePageViewModel.AbortUpdateCheck();
            Exporter exporter = new Exporter(ControllerLocator.DataAccessController.DataBaseAccess.Dba, ControllerLocator.LoggingController.Factory);
            // Old PDFs are matched by the configured manufacturer name. This is not the
            // ManufacturerName shown in the window, which comes from ResourceRepository.
            exporter.DeleteOldPdfFiles(ControllerLocator.ConfigurationController.Configuration.ManufacturerName);
        }
    }
}
