/*
 * Drives a search page over a product article catalogue. The current database's articles become an
 * unfiltered base list, up to five configured drop-down criteria narrow it into Articles, and
 * Articles is rendered as a sorted DataTable whose first column holds each article's NodeId.
 * Selecting rows maps them back to articles, which fill the image, LDC and description panes.
 * Region and database changes rebuild the base list and then call Reset. PDF, photometry and send
 * exports run on worker threads, and a polling watcher switches the send command on and off. The
 * shared _fireSearchEvents flag keeps filtering from running while the code itself is setting the
 * selected drop-down values.
 */
using Landeno.Catalogues.PeripheryObserver;
using Landeno.Catalogues.PeripheryObserver.EventArgs;
using Landeno.Catalogues.PeripheryObserver.PeripheryWatchers;
using Landeno.Infrastructure.Logging;
using Landeno.PlugInComponents.Model;
using PhotometryExport;
using StandardOfflinePlugin.Controller;
using StandardOfflinePlugin.Data;
using StandardOfflinePlugin.DataAccess;
using StandardOfflinePlugin.Export;
using StandardOfflinePlugin.Helpers;
using StandardOfflinePlugin.Impl.Validation;
using StandardOfflinePlugin.Models;
using StandardOfflinePlugin.Models.Catalogue;
using StandardOfflinePlugin.Properties;
using StandardOfflinePlugin.Resources;
using StandardOfflinePlugin.Search;
using StandardOfflinePlugin.Translations.Models;
using StandardOfflinePlugin.Translations.Repository;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace StandardOfflinePlugin.ViewModels
{
    /// <summary>
    /// Bound view model for the search page. Every public property raises PropertyChanged on set,
    /// and most collections are replaced with new instances rather than changed in place.
    /// </summary>
    public class SearchPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Created in the constructor for this type. It logs region save and load failures and rows
        /// that cannot be parsed.
        /// </summary>
        readonly ILogger _logger;

        /// <summary>
        /// Created on the first InitResultListTable call and reused for every later rebuild of the
        /// result table.
        /// </summary>
        ResultListBuilder _resultListBuilder;

        /// <summary>
        /// Polls the RalnerenWatcher every 1000 ms once InitializeEvents starts it. Its
        /// PeripheryChanged events set EnableSendToRalneren and SendToRalnerenCommand.
        /// </summary>
        TimedNotifyer _ralnerenNotifier;

        /// <summary>
        /// Bound to the current database access. It is used for photometry export and for deleting
        /// old PDF files, and ChangeDatabase replaces it after a database switch.
        /// </summary>
        Exporter _exporter;

        /// <summary>
        /// Supplies search values and region lists. FilterArticles creates its own separate engine
        /// for each filter run.
        /// </summary>
        SearchEngine _searchEngine;

        /// <summary>
        /// While false, the SelectedValueN setters do not filter. The constructor, FilterArticles
        /// and Reset clear it while they assign selected values themselves and set it back at the
        /// end, so their assignments never start a nested filter.
        /// </summary>
        bool _fireSearchEvents;

        #region Properties

        /// <summary>
        /// Formatted by UpdateFoundLabel from the filtered count and the unfiltered count.
        /// </summary>
        public string FoundLabelText { get => _foundLabelText; set { _foundLabelText = value; OnPropertyChanged(nameof(FoundLabelText)); } }
        string _foundLabelText;

        /// <summary>
        /// Empty unless more than one article is selected. SelectedArticleChangedCommand sets it.
        /// </summary>
        public string SelectedArticlesLabelText { get => _selectedArticlesLabelText; set { _selectedArticlesLabelText = value; OnPropertyChanged(nameof(SelectedArticlesLabelText)); } }
        string _selectedArticlesLabelText;

        /// <summary>
        /// Holds the description of the first selected article. UpdateArticleInformation detects
        /// its text type and uses that to choose between the HTML and RTF display flags.
        /// </summary>
        public string ArticleDescription { get => _articleDescription; set { _articleDescription = value; OnPropertyChanged(nameof(ArticleDescription)); } }
        string _articleDescription;

        public int FilteredArticlesCount { get => _filteredArticlesCount; set { _filteredArticlesCount = value; OnPropertyChanged(nameof(FilteredArticlesCount)); } }
        int _filteredArticlesCount;

        public int AllArticlesCount { get => _allArticlesCount; set { _allArticlesCount = value; OnPropertyChanged(nameof(AllArticlesCount)); } }
        int _allArticlesCount;

        public int RegionFilteredArticlesCount { get => _regionFilteredArticlesCount; set { _regionFilteredArticlesCount = value; OnPropertyChanged(nameof(RegionFilteredArticlesCount)); } }
        int _regionFilteredArticlesCount;

        public int SelectedResultIndex { get => _selectedResultIndex; set { _selectedResultIndex = value; OnPropertyChanged(nameof(SelectedResultIndex)); } }
        int _selectedResultIndex;

        public bool IsDetailControlVisible { get => _areDetailControlsVisible; set { _areDetailControlsVisible = value; OnPropertyChanged(nameof(IsDetailControlVisible)); } }
        bool _areDetailControlsVisible;

        public bool AreSearchControlsVisible { get => _areSearchControlsVisible; set { _areSearchControlsVisible = value; OnPropertyChanged(nameof(AreSearchControlsVisible)); } }
        bool _areSearchControlsVisible;

        public bool ShowRtfText { get => _showRtfText; set { _showRtfText = value; OnPropertyChanged(nameof(ShowRtfText)); } }
        bool _showRtfText;

        public bool ShowHtmlText { get => _showHtmlText; set { _showHtmlText = value; OnPropertyChanged(nameof(ShowHtmlText)); } }
        bool _showHtmlText;

        /// <summary>
        /// The setter invokes LoadingToggled and then sets UiEnabled to the opposite value. Setting
        /// true therefore disables the UI, and setting false enables it again.
        /// </summary>
        public bool IsLoadingProducts
        {
            get => _loadingProducts;
            set
            {
                _loadingProducts = value;
                OnPropertyChanged(nameof(IsLoadingProducts));
                LoadingToggled?.Invoke();
                UiEnabled = !IsLoadingProducts;
            }
        }
        bool _loadingProducts;

        public bool UiEnabled { get => _uiEnabled; set { _uiEnabled = value; OnPropertyChanged(nameof(UiEnabled)); } }
        bool _uiEnabled;

        /// <summary>
        /// The filtered article list shown in the result table. It is rebuilt as a new collection
        /// each time, so bindings always get a change notification.
        /// </summary>
        public ObservableCollection<Article> Articles { get => _articles; set { _articles = value; OnPropertyChanged(nameof(Articles)); } }
        ObservableCollection<Article> _articles;

        /// <summary>
        /// The base set that filters run against. The database load, region changes and database
        /// switches set it, and filtering never modifies it.
        /// </summary>
        public ObservableCollection<Article> UnfilteredArticles { get => _unfilteredArticles; set { _unfilteredArticles = value; OnPropertyChanged(nameof(UnfilteredArticles)); } }
        ObservableCollection<Article> _unfilteredArticles;

        /// <summary>
        /// Built from Articles by InitResultListTable. ParseArticleFromDataRowView reads column 0
        /// of each row as the article NodeId.
        /// </summary>
        public DataTable ResultDataTable { get => _resultDataTable; set { _resultDataTable = value; OnPropertyChanged(nameof(ResultDataTable)); } }
        DataTable _resultDataTable;

        public ICommand SelectedArticleChangedCommand { get => _selectedItemChangedCommand; set { _selectedItemChangedCommand = value; OnPropertyChanged(nameof(SelectedArticleChangedCommand)); } }
        ICommand _selectedItemChangedCommand;

        public ICommand ExportPhotometryCommand { get => _exportPhotometryCommand; set { _exportPhotometryCommand = value; OnPropertyChanged(nameof(ExportPhotometryCommand)); } }
        ICommand _exportPhotometryCommand;

        public ICommand SendToRalnerenCommand { get => _sendToRalnerenCommand; set { _sendToRalnerenCommand = value; OnPropertyChanged(nameof(SendToRalnerenCommand)); } }
        ICommand _sendToRalnerenCommand;

        public ICommand ExportPdfCommand { get => _exportPdfCommand; set { _exportPdfCommand = value; OnPropertyChanged(nameof(ExportPdfCommand)); } }
        ICommand _exportPdfCommand;

        public ImageSource ProductImage { get => _productImage; set { _productImage = value; OnPropertyChanged(nameof(ProductImage)); } }
        ImageSource _productImage;

        public ImageSource ProductLdc { get => _productLdc; set { _productLdc = value; OnPropertyChanged(nameof(ProductLdc)); } }
        ImageSource _productLdc;

        /// <summary>
        /// The first element feeds the image, LDC and description panes. The whole list is what the
        /// export and send commands process.
        /// </summary>
        public List<Article> SelectedArticles { get => _selectedArticles; set { _selectedArticles = value; OnPropertyChanged(nameof(SelectedArticles)); } }
        List<Article> _selectedArticles;

        /// <summary>
        /// The watcher sets this flag. Each export also turns it off while it runs and then
        /// restores the saved value.
        /// </summary>
        public bool EnableSendToRalneren { get => _enableSendToRalneren; set { _enableSendToRalneren = value; OnPropertyChanged(nameof(EnableSendToRalneren)); } }
        bool _enableSendToRalneren;

        public bool IsSearchBox1Visible { get => _isSearchBox1Visible; set { _isSearchBox1Visible = value; OnPropertyChanged(nameof(IsSearchBox1Visible)); } }
        bool _isSearchBox1Visible;
        public bool IsSearchBox2Visible { get => _isSearchBox2Visible; set { _isSearchBox2Visible = value; OnPropertyChanged(nameof(IsSearchBox2Visible)); } }
        bool _isSearchBox2Visible;
        public bool IsSearchBox3Visible { get => _isSearchBox3Visible; set { _isSearchBox3Visible = value; OnPropertyChanged(nameof(IsSearchBox3Visible)); } }
        bool _isSearchBox3Visible;
        public bool IsSearchBox4Visible { get => _isSearchBox4Visible; set { _isSearchBox4Visible = value; OnPropertyChanged(nameof(IsSearchBox4Visible)); } }
        bool _isSearchBox4Visible;
        public bool IsSearchBox5Visible { get => _isSearchBox5Visible; set { _isSearchBox5Visible = value; OnPropertyChanged(nameof(IsSearchBox5Visible)); } }
        bool _isSearchBox5Visible;

        /// <summary>
        /// Drop-down choices for each criterion. Box N is filled from the N-th entry of the
        /// configured SearchCriteria list.
        /// </summary>
        public ObservableCollection<string> SearchValues1 { get => _searchValues1; set { _searchValues1 = value; OnPropertyChanged(nameof(SearchValues1)); } }
        ObservableCollection<string> _searchValues1;
        public ObservableCollection<string> SearchValues2 { get => _searchValues2; set { _searchValues2 = value; OnPropertyChanged(nameof(SearchValues2)); } }
        ObservableCollection<string> _searchValues2;
        public ObservableCollection<string> SearchValues3 { get => _searchValues3; set { _searchValues3 = value; OnPropertyChanged(nameof(SearchValues3)); } }
        ObservableCollection<string> _searchValues3;
        public ObservableCollection<string> SearchValues4 { get => _searchValues4; set { _searchValues4 = value; OnPropertyChanged(nameof(SearchValues4)); } }
        ObservableCollection<string> _searchValues4;
        public ObservableCollection<string> SearchValues5 { get => _searchValues5; set { _searchValues5 = value; OnPropertyChanged(nameof(SearchValues5)); } }
        ObservableCollection<string> _searchValues5;

        public string SearchCriteriaLabel1 { get => _searchCriteriaLabel1; set { _searchCriteriaLabel1 = value; OnPropertyChanged(nameof(SearchCriteriaLabel1)); } }
        string _searchCriteriaLabel1;
        public string SearchCriteriaLabel2 { get => _searchCriteriaLabel2; set { _searchCriteriaLabel2 = value; OnPropertyChanged(nameof(SearchCriteriaLabel2)); } }
        string _searchCriteriaLabel2;
        public string SearchCriteriaLabel3 { get => _searchCriteriaLabel3; set { _searchCriteriaLabel3 = value; OnPropertyChanged(nameof(SearchCriteriaLabel3)); } }
        string _searchCriteriaLabel3;
        public string SearchCriteriaLabel4 { get => _searchCriteriaLabel4; set { _searchCriteriaLabel4 = value; OnPropertyChanged(nameof(SearchCriteriaLabel4)); } }
        string _searchCriteriaLabel4;
        public string SearchCriteriaLabel5 { get => _searchCriteriaLabel5; set { _searchCriteriaLabel5 = value; OnPropertyChanged(nameof(SearchCriteriaLabel5)); } }
        string _searchCriteriaLabel5;

        /// <summary>
        /// Each setter calls FilterArticles with its own box identifier. FillSearchBoxes uses that
        /// identifier to leave the triggering box's list untouched.
        /// </summary>
        public string SelectedValue1 { get => _selectedValue1; set { _selectedValue1 = value; OnPropertyChanged(nameof(SelectedValue1)); FilterArticles("ComboBox1"); } }
        string _selectedValue1;
        public string SelectedValue2 { get => _selectedValue2; set { _selectedValue2 = value; OnPropertyChanged(nameof(SelectedValue2)); FilterArticles("ComboBox2"); } }
        string _selectedValue2;
        public string SelectedValue3 { get => _selectedValue3; set { _selectedValue3 = value; OnPropertyChanged(nameof(SelectedValue3)); FilterArticles("ComboBox3"); } }
        string _selectedValue3;
        public string SelectedValue4 { get => _selectedValue4; set { _selectedValue4 = value; OnPropertyChanged(nameof(SelectedValue4)); FilterArticles("ComboBox4"); } }
        string _selectedValue4;
        public string SelectedValue5 { get => _selectedValue5; set { _selectedValue5 = value; OnPropertyChanged(nameof(SelectedValue5)); FilterArticles("ComboBox5"); } }
        string _selectedValue5;

        public ICommand ResetCommand { get => _resetCommand; set { _resetCommand = value; OnPropertyChanged(nameof(ResetCommand)); } }
        ICommand _resetCommand;


        /// <summary>
        /// Read from the configuration on every access, with no caching.
        /// </summary>
        public bool ShowRegions => ControllerLocator.ConfigurationController.Configuration.EnableRegions;

        public ObservableCollection<Region> Regions { get => _regions; set { _regions = value; OnPropertyChanged(nameof(Regions)); } }
        ObservableCollection<Region> _regions;

        /// <summary>
        /// A NodeId of 0 means no region filter. The constructor's placeholder region named "*"
        /// uses that value.
        /// </summary>
        public Region SelectedRegion { get => _selectedRegion; set { _selectedRegion = value; OnPropertyChanged(nameof(SelectedRegion)); } }
        Region _selectedRegion;

        public ICommand SelectedRegionChangedCommand { get => _selectedRegionChangedCommand; set { _selectedRegionChangedCommand = value; OnPropertyChanged(nameof(SelectedRegionChangedCommand)); } }
        ICommand _selectedRegionChangedCommand;



        public bool ShowDatabases => ControllerLocator.ConfigurationController.Configuration.EnableMultipleDatabases;

        public bool ShowSendToRalnerenButton => ControllerLocator.ConfigurationController.Configuration.EnableSendToRalneren;

        public bool ShowPdfButton => ControllerLocator.ConfigurationController.Configuration.EnablePdfCreation;

        public bool ShowPhotometryExportButton => ControllerLocator.ConfigurationController.Configuration.EnablePhotometryExport;

        public ObservableCollection<DatabaseInfo> Databases { get => _databases; set { _databases = value; OnPropertyChanged(nameof(Databases)); } }
        ObservableCollection<DatabaseInfo> _databases;

        public DatabaseInfo SelectedDatabase { get => _selectedDatabase; set { _selectedDatabase = value; OnPropertyChanged(nameof(SelectedDatabase)); } }
        DatabaseInfo _selectedDatabase;

        public ICommand SelectedDatabaseChangedCommand { get => _selectedDatabaseChangedCommand; set { _selectedDatabaseChangedCommand = value; OnPropertyChanged(nameof(SelectedDatabaseChangedCommand)); } }
        ICommand _selectedDatabaseChangedCommand;

        #endregion

        /// <summary>
        /// Order matters here. InitializeProperties creates the collections and the search engine
        /// that InitArticleList fills. The result table must exist before SelectFirstResultRow
        /// reads its first row. FillSearchBoxes(true) selects the first value of every box while
        /// _fireSearchEvents is still false, so those assignments do not filter.
        /// </summary>
        public SearchPageViewModel(bool allowUnittesting = false)
        {
            _fireSearchEvents = false;
            _logger = ControllerLocator.LoggingController.Factory.CreateForType<SearchPageViewModel>();
            InitializeProperties();

            // Unit tests skip database loading and command wiring, so the commands and the RalneRen
            // watcher stay inactive.
            if (!allowUnittesting)
            {
                InitArticleList();
                InitResultListTable();

                SelectFirstResultRow();

                UpdateFoundLabel();

                UpdateArticleInformation();

                FillSearchBoxes(true, string.Empty);

                InitializeEvents();
            }

            // When regions are enabled, the region list is built from the unfiltered articles and
            // the placeholder is selected. The saved region is then restored, which rebuilds the
            // article list through SelectedRegionChanged and Reset.
            if (ShowRegions)
            {
                Regions = new ObservableCollection<Region>(_searchEngine.GetRegions(UnfilteredArticles.ToList()));
                SelectedRegion = new Region { Name = "*", NodeId = 0 };

                LoadCurrendRegion();
            }

            // Selection changes start filtering only from this point on.
            _fireSearchEvents = true;
        }

        /// <summary>
        /// Takes the first row of the table's sorted default view, so the selection follows display
        /// order, not the order of Articles. The view needs at least one row, because indexing an
        /// empty view throws.
        /// </summary>
        public void SelectFirstResultRow()
        {
            SelectedArticles = new List<Article> { ParseArticleFromDataRowView(ResultDataTable.DefaultView[0]) };
            SelectedResultIndex = 0;
        }

        /// <summary>
        /// Sets the defaults: search controls shown, details hidden, HTML description mode and
        /// loading off. It builds the watcher notifier without starting it, and takes the exporter,
        /// database list and current database from the active data access.
        /// </summary>
        void InitializeProperties()
        {
            Articles = new ObservableCollection<Article>();
            UnfilteredArticles = new ObservableCollection<Article>();
            SelectedArticles = new List<Article>();

            AreSearchControlsVisible = true;
            IsDetailControlVisible = false;
            ShowRtfText = false;
            ShowHtmlText = true;
            // Setting this to false also sets UiEnabled to true through the setter.
            IsLoadingProducts = false;
            ArticleDescription = string.Empty;
            SelectedResultIndex = 0;

            _ralnerenNotifier = new TimedNotifyer();
            _ralnerenNotifier.IntervalMilliSeconds = 1000;
            _ralnerenNotifier.SetPeripheryWatcher(new RalnerenWatcher());

            _exporter = new Exporter(ControllerLocator.DataAccessController.DataBaseAccess.Dba, ControllerLocator.LoggingController.Factory);

            Databases = new ObservableCollection<DatabaseInfo>(ControllerLocator.DataAccessController.DataBaseAccess.Databases);
            SelectedDatabase = ControllerLocator.DataAccessController.DataBaseAccess.CurrentDatabase;

            // Regions are enabled on the engine unconditionally. Whether the page actually uses
            // regions is decided separately by ShowRegions.
            _searchEngine = new SearchEngine(enableRegions: true);
        }

        /// <summary>
        /// Wires every command and starts the watcher polling. The constructor calls it only
        /// outside unit-test mode.
        /// </summary>
        void InitializeEvents()
        {
            ExportPhotometryCommand = new RelayCommand(p => ExportPhotometry());
            // This is a no-op until the watcher reports a connection; RalnerenPerpheryChanged then
            // swaps in the real command.
            SendToRalnerenCommand = new RelayCommand(p => { });
            ExportPdfCommand = new RelayCommand(p => ExportPdf());

            ResetCommand = new RelayCommand(p => Reset());

            SelectedRegionChangedCommand = new RelayCommand(p => SelectedRegionChanged());

            SelectedDatabaseChangedCommand = new RelayCommand(p => ChangeDatabase());

            // The handler is attached before Start, so events raised by the first polls already
            // reach RalnerenPerpheryChanged.
            _ralnerenNotifier.PeripheryChanged += new TimedNotifyer.PeripheryChangedEventHandler(RalnerenPerpheryChanged);
            _ralnerenNotifier.Start();

            // The parameter is expected to be the grid's selected items as an IList; any other
            // parameter keeps the current selection. With 3 articles selected, the label is
            // SelectedArticlesText formatted with "3", and with one article it is empty.
            SelectedArticleChangedCommand = new RelayCommand(p =>
            {
                if (p is System.Collections.IList args)
                {
                    GetSelectedArticlesFromDatagridRows(args);
                }

                if (SelectedArticles.Count > 1)
                {
                    SelectedArticlesLabelText = string.Format(ResourceRepository.SelectedArticlesText, SelectedArticles.Count.ToString());
                }
                else
                {
                    SelectedArticlesLabelText = string.Empty;
                }

                UpdateArticleInformation();
            });
        }

        /// <summary>
        /// Builds an ascending sort string from the configured ordering column, then rebuilds the
        /// table from the current Articles using the configured output columns. Callers select the
        /// first row again afterwards, because the new table replaces the old rows.
        /// </summary>
        void InitResultListTable()
        {
            _resultListBuilder = _resultListBuilder ?? new ResultListBuilder(ControllerLocator.LoggingController.Factory);
            string sortage = _resultListBuilder.BuildSortageString(ControllerLocator.ConfigurationController.Configuration.ResultListOrderedBy, "asc");
            ResultDataTable = _resultListBuilder.BuildDataTable(
                Articles.ToList(),
                ControllerLocator.ConfigurationController.Configuration.ResultListOutput,
                sortage);
        }

        /// <summary>
        /// An empty identifier is the reset path, which uses cached defaults computed from the
        /// unfiltered list; a box identifier takes values from the filtered Articles. Box N is
        /// refilled unless it is the triggering box and its value is not "*". For example, after
        /// choosing "X" in ComboBox2, boxes 1, 3, 4 and 5 are narrowed while box 2 keeps its full
        /// list. When initialising is true, the first value of each refilled box is also selected.
        /// </summary>
        void FillSearchBoxes(bool initialising, string comboboxIdentifier)
        {
            var searchCriteria = ControllerLocator.ConfigurationController.Configuration.SearchCriteria;
            var t = ResourceRepository.GetTranslations();
            Dictionary<string, List<string>> sValues;
            
            if (!string.IsNullOrWhiteSpace(comboboxIdentifier))
            {
                // Search boxes are initialised by filtering the products first. 
                // The filtered products define the search values and thus every search box can get a filled DropDownList.
                sValues = _searchEngine.GetSearchValues(Articles.ToList(), searchCriteria);
            } 
            else
            {
                // When this method is called by the Reset() method, the products and thus the search values will not be filtered.
                // To avoid unnecessary search engine iteration, the values are made available through the CatalogueCache
                sValues = CatalogueCache.GetDefaultSearchValues(_searchEngine, UnfilteredArticles.ToList());
            }
            
            // The shared SearchValues is set only while it is null or empty, so the first computed
            // set is kept and later calls do not overwrite it.
            if (ControllerLocator.DataAccessController.DataBaseAccess.SearchValues == null ||
                !ControllerLocator.DataAccessController.DataBaseAccess.SearchValues.Any())
            {
                ControllerLocator.DataAccessController.DataBaseAccess.SearchValues = sValues;
            }

            // Sorry for the long conditions for the next 5 sentences.
            // But without these conditions the DropDownLists in wide search mode (search explicitly with chosen values)
            // will be filled with all possible choices afterwards.
            // The translation for the labels on the search boxes above the DropDownLists are filled with the 5 highest
            // priority. So the most wanted options are shown, but if more then 5 in the catalogue exists they remain 
            // not selectable in the DropDownLists. This behaviour is regarded as nice to use, but in special cases
            // this could be error-prone.
            if (comboboxIdentifier != "ComboBox1" || SelectedValue1 == "*")
            {
                // Box N is shown only when at least N value lists exist. Its list is the entry
                // whose key equals the N-th criterion, and First throws if no such key is present.
                if (sValues.Count >= 1)
                {
                    IsSearchBox1Visible = true;
                    SearchValues1 = new ObservableCollection<string>(sValues.First(pair => pair.Key == searchCriteria[0]).Value);
                    if (initialising)
                    {
                        // This setter calls FilterArticles, which returns at once because every
                        // caller that passes initialising true has cleared _fireSearchEvents.
                        SelectedValue1 = SearchValues1.FirstOrDefault();
                    }
                    SearchCriteriaLabel1 = t.GetTranslation(searchCriteria[0]);
                }
            }
            if (comboboxIdentifier != "ComboBox2" || SelectedValue2 == "*")
            {
                if (sValues.Count >= 2)
                {
                    IsSearchBox2Visible = true;
                    SearchValues2 = new ObservableCollection<string>(sValues.First(pair => pair.Key == searchCriteria[1]).Value);
                    if (initialising)
                    {
                        SelectedValue2 = SearchValues2.FirstOrDefault();
                    }
                    SearchCriteriaLabel2 = t.GetTranslation(searchCriteria[1]);
                }
            }
            if (comboboxIdentifier != "ComboBox3" || SelectedValue3 == "*")
            {
                if (sValues.Count >= 3)
                {
                    IsSearchBox3Visible = true;
                    SearchValues3 = new ObservableCollection<string>(sValues.First(pair => pair.Key == searchCriteria[2]).Value);
                    if (initialising)
                    {
                        SelectedValue3 = SearchValues3.FirstOrDefault();
                    }
                    SearchCriteriaLabel3 = t.GetTranslation(searchCriteria[2]);
                }
            }
            if (comboboxIdentifier != "ComboBox4" || SelectedValue4 == "*")
            {
                if (sValues.Count >= 4)
                {
                    IsSearchBox4Visible = true;
                    SearchValues4 = new ObservableCollection<string>(sValues.First(pair => pair.Key == searchCriteria[3]).Value);
                    if (initialising)
                    {
                        SelectedValue4 = SearchValues4.FirstOrDefault();
                    }
                    SearchCriteriaLabel4 = t.GetTranslation(searchCriteria[3]);
                }
            }
            if (comboboxIdentifier != "ComboBox5" || SelectedValue5 == "*")
            {
                if (sValues.Count >= 5)
                {
                    IsSearchBox5Visible = true;
                    SearchValues5 = new ObservableCollection<string>(sValues.First(pair => pair.Key == searchCriteria[4]).Value);
                    if (initialising)
                    {
                        SelectedValue5 = SearchValues5.FirstOrDefault();
                    }
                    SearchCriteriaLabel5 = t.GetTranslation(searchCriteria[4]);
                }
            }
        }

        /// <summary>
        /// Returns without doing anything while events are suppressed or while any box holds a
        /// value that is not in its own list. Otherwise it clears the flag for the rest of the
        /// method, so properties changed while refilling do not start a nested filter run.
        /// </summary>
        void FilterArticles(string comboBox)
        {
            if (!_fireSearchEvents)
            {
                return;
            }

            //This is added because when initialising the Suchboxes SelectedValue1 or SelectedValue2
            //are filled after the first, necessary conduction of FilterArticles(...). Thus it could happen,
            //that at first there are two searchValues (defined in the config) but no SelectedValue yet
            //because the searchBoxes get filled prioritized according to the values in the Article list. After the 
            //(re)setting of the searchboxes (FillSearchBoxes()) then the selected values can be allocated.
            //On some occasions however - perhaps when the Selected values is not completely right - it can happen
            //that the FilterArticles() before was satisfied and thus all Articles are wrongly filtered.
            if (SearchBoxesContainInvalidValues())
            {
                return;
            }

            IsLoadingProducts = true;

            _fireSearchEvents = false;
            var filter = new SearchEngine(enableRegions: true);

            // Maps each configured criterion to its non-null selected value. This map is the whole
            // filter input for the engine.
            Dictionary<string, string> pair = PairSearchValues();

            if (ShowRegions)
            {
                if (SelectedRegion?.NodeId != 0)
                {
                    Articles = new ObservableCollection<Article>(Articles.Where(a => a.Regions.Contains(SelectedRegion)));
                }
            }

            // Always filters starting from UnfilteredArticles, so narrowing one box and then
            // widening it again can restore articles that the earlier filter removed.
            Articles = new ObservableCollection<Article>(filter.FilterArticles(UnfilteredArticles.ToList(), pair));

            // The remaining steps run in dependency order. The boxes are refilled from the new
            // Articles, the table is rebuilt from them, the label is updated, and the first row of
            // the new table is selected.
            FillSearchBoxes(false, comboBox);

            InitResultListTable();

            UpdateFoundLabel();

            SelectFirstResultRow();

            IsLoadingProducts = false;

            _fireSearchEvents = true;
        }

        /// <summary>
        /// Checks boxes 1 to 5 in order and returns true at the first non-null selected value that
        /// is missing from its list. A null value counts as valid. A non-null selected value needs
        /// its matching SearchValues list to exist.
        /// </summary>
        bool SearchBoxesContainInvalidValues()
        {
            if (SelectedValue1 != null && !SearchValues1.Contains(SelectedValue1))
            {
                return true;
            } 
            else if (SelectedValue2 != null && !SearchValues2.Contains(SelectedValue2))
            {
                return true;
            } 
            else if (SelectedValue3 != null && !SearchValues3.Contains(SelectedValue3))
            {
                return true;
            } 
            else if (SelectedValue4 != null && !SearchValues4.Contains(SelectedValue4))
            {
                return true;
            } 
            else if (SelectedValue5 != null && !SearchValues5.Contains(SelectedValue5))
            {
                return true;
            } 
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Skips criteria whose box value is null and ignores boxes beyond the configured criterion
        /// count. For example, criteria ["A","B"] with SelectedValue1 "x" and SelectedValue2 null
        /// give {A: "x"}. Dictionary.Add throws if the same criterion name is configured twice.
        /// </summary>
        Dictionary<string, string> PairSearchValues()
        {
            var pair = new Dictionary<string, string>();
            var searchCriteria = ControllerLocator.ConfigurationController.Configuration.SearchCriteria;

            if (searchCriteria.Count >= 1 && SelectedValue1 != null)
            {
                pair.Add(searchCriteria[0], SelectedValue1);
            }
            if (searchCriteria.Count >= 2 && SelectedValue2 != null)
            {
                pair.Add(searchCriteria[1], SelectedValue2);
            }
            if (searchCriteria.Count >= 3 && SelectedValue3 != null)
            {
                pair.Add(searchCriteria[2], SelectedValue3);
            }
            if (searchCriteria.Count >= 4 && SelectedValue4 != null)
            {
                pair.Add(searchCriteria[3], SelectedValue4);
            }
            if (searchCriteria.Count >= 5 && SelectedValue5 != null)
            {
                pair.Add(searchCriteria[4], SelectedValue5);
            }

            return pair;
        }

        /// <summary>
        /// Restores Articles to a copy of UnfilteredArticles and refills every box from the cached
        /// defaults, selecting the first value of each. It then rebuilds the table, the selection,
        /// the label and the detail panes, with filtering suppressed the whole time.
        /// </summary>
        internal virtual void Reset()
        {
            IsLoadingProducts = true;
            _fireSearchEvents = false;
            Articles = new ObservableCollection<Article>(UnfilteredArticles);
            // On an empty list this holds a single null. SelectFirstResultRow replaces it with the
            // first row in display order.
            SelectedArticles = new List<Article> { Articles.FirstOrDefault() };
            
            FillSearchBoxes(true, string.Empty);
            InitResultListTable();
            SelectFirstResultRow();

            UpdateFoundLabel();
            UpdateArticleInformation();

            IsLoadingProducts = false;
            _fireSearchEvents = true;
        }

        /// <summary>
        /// Saves the region first. It then rebuilds UnfilteredArticles from every database article
        /// that lists the selected region, or from all articles when NodeId is 0, and finishes with
        /// Reset. A null SelectedRegion throws when its NodeId is read.
        /// </summary>
        void SelectedRegionChanged()
        {
            SaveCurrentRegion(SelectedRegion);

            if (SelectedRegion.NodeId != 0)
            {
                UnfilteredArticles = new ObservableCollection<Article>(ControllerLocator.
                DataAccessController.DataBaseAccess.Articles.Values.Where(a => a.Regions.Contains(SelectedRegion)));
            }
            else
            {
                UnfilteredArticles = new ObservableCollection<Article>(ControllerLocator.
                    DataAccessController.DataBaseAccess.Articles.Values);
            }

            Reset();
        }

        /// <summary>
        /// A null region is stored as 0, which means all regions. Save failures are logged and not
        /// rethrown.
        /// </summary>
        void SaveCurrentRegion(Region region)
        {
            try
            {
                if (region != null)
                {
                    Settings.Default.LastRegion = region.NodeId;
                }
                else
                {
                    Settings.Default.LastRegion = 0;
                }
                Settings.Default.Save();
            }
            catch (Exception e)
            {
                _logger.Error(string.Format(StandardOfflinePlugin.Translations.Resources.ErrorMessages.CouldNotSaveRegion, e.Message));
            }
        }

        /// <summary>
        /// Looks up the saved NodeId in Regions. If no region matches, SelectedRegion becomes null,
        /// SelectedRegionChanged saves 0 and then throws on the null region, and the catch logs the
        /// error. The next start therefore looks for NodeId 0.
        /// </summary>
        void LoadCurrendRegion()
        {
            try
            {
                SelectedRegion = Regions.FirstOrDefault(r => r.NodeId == Settings.Default.LastRegion);
                SelectedRegionChanged();
            }
            catch (Exception e)
            {
                _logger.Error(e, e.Message);
            }
        }

        /// <summary>
        /// Asks for confirmation above ten articles, then exports every selected article, not just
        /// ten, on a background STA thread. That keeps the UI thread free, and the background flag
        /// means the thread does not keep the process alive. The loading and send flags are reset
        /// from that thread once the export returns.
        /// </summary>
        void ExportPhotometry()
        {
            IsLoadingProducts = true;
            // The Send-to-RalneRen state is saved and disabled for the export, then set back to the
            // saved value when the export ends or is cancelled. A connection change reported
            // meanwhile is replaced by that restore.
            bool isRalneRenAvailable = EnableSendToRalneren;
            EnableSendToRalneren = false;

            if (MoreThanTenArticlesAreSelected(ResourceRepository.MoreThanTenArticlesAreSelectedToExportPhotometry, ResourceRepository.PhotometryExportDialog))
            {
                // The pattern stays empty when pattern naming is disabled. Otherwise it is built
                // on the UI thread before the worker starts.
                string fileNamePattern = string.Empty;
                if (ControllerLocator.ConfigurationController.Configuration.EnableFileNamePatternPhotometryExport)
                {
                    fileNamePattern = _exporter.BuildPhotometryFileNamePattern(ControllerLocator.ConfigurationController.Configuration.FileNamePatternPhotometryExport);
                }

                Thread thread = new Thread(() =>
                {
                    _exporter.ExportPhotometry(SelectedArticles, ControllerLocator.LanguageController.Lcid,
                        ControllerLocator.ConfigurationController.Configuration.ManufacturerName, fileNamePattern, string.Empty, PhotometryType.WELNOLIOInNEC);

                    IsLoadingProducts = false;
                    EnableSendToRalneren = isRalneRenAvailable;
                });

                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            } 
            else
            {
                IsLoadingProducts = false;
                EnableSendToRalneren = isRalneRenAvailable;
            }
        }

        /// <summary>
        /// Exports only the first ten selected articles, even after the user agrees to more. For
        /// example, 14 selected and Yes gives 10 pages. Each export uses a fresh Exporter, and the
        /// thread is a foreground thread, so it can keep the process running until it finishes.
        /// </summary>
        void ExportPdf()
        {
            IsLoadingProducts = true;
            bool isRalneRenAvailable = EnableSendToRalneren;
            EnableSendToRalneren = false;

            if (MoreThanTenArticlesAreSelected(ResourceRepository.MoreThanTenArticlesAreSelectedToCreatePdf, ResourceRepository.PdfExportDialog))
            {
                Exporter exporter = new Exporter(ControllerLocator.DataAccessController.DataBaseAccess.Dba, ControllerLocator.LoggingController.Factory);
                // The list is copied before the thread starts, so later selection changes do not
                // affect this export.
                List<Article> selectedArticles = SelectedArticles.Take(10).ToList();

                Thread thread = new Thread(() =>
                {
                    string databaseVersion = string.Empty;
                    // Version text is included only for the CatalogueOnly and DatabaseWithFallBack
                    // sources; any other source leaves it empty.
                    if (ControllerLocator.ConfigurationController.Configuration.VersionSource ==
                        VersionSources.CatalogueOnly ||
                        ControllerLocator.ConfigurationController.Configuration.VersionSource ==
                        VersionSources.DatabaseWithFallBack)
                    {
                        databaseVersion = ResourceRepository.VersionText;
                    }

                    Dictionary<int, string> languageDependentFonts = ControllerLocator.ConfigurationController.Configuration.
                        LanguageDependentFonts;
                    string defaultFont = ControllerLocator.ConfigurationController.Configuration.
                        DefaultFont;
                    // The font name comes from the configured language-dependent font map and the
                    // default font.
                    string fontName = ResourceRepository.GetLanguageDependendFontName(languageDependentFonts, defaultFont);
                    byte[] manufacturerLogo;
                    // When the logo is flagged as SVG, the raw bytes are passed through as they
                    // are. Otherwise the same bytes are decoded with System.Drawing and converted
                    // with the size arguments 118 and 98.
                    if (ControllerLocator.ConfigurationController.Configuration.ManufacturerLogoIsSvg)
                    {
                        manufacturerLogo = ManufacturerPictures.PDFLogoSVG;
                    }
                    else
                    {
                        manufacturerLogo =
                            PdfStandardDocument.StandardPdf.GetImageByteArrayForPdf(System.Drawing.Image.FromStream(new MemoryStream(ManufacturerPictures.PDFLogoSVG)),
                                118, 98);
                    }


                    exporter.ExportPdf(selectedArticles, ControllerLocator.LanguageController.Lcid,
                        ControllerLocator.ConfigurationController.Configuration.ManufacturerName,
                        ResourceRepository.ManufacturerEmail, ResourceRepository.ManufacturerWebsite,
                        ResourceRepository.ManufacturerPDFInformation,
                        databaseVersion, manufacturerLogo, fontName);

                    IsLoadingProducts = false;
                    EnableSendToRalneren = isRalneRenAvailable;
                });
                thread.Start();
            } 
            else
            {
                IsLoadingProducts = false;
                EnableSendToRalneren = isRalneRenAvailable;
            }
        }

        /// <summary>
        /// Sends the selected articles one NodeId at a time on a background thread. The wait cursor
        /// and the disabled UI are set on the UI thread before the thread starts.
        /// </summary>
        void SendToRalneren()
        {
            IsLoadingProducts = true;
            bool isRalneRenAvailable = EnableSendToRalneren;
            EnableSendToRalneren = false;

            if (MoreThanTenArticlesAreSelected(ResourceRepository.MoreThanTenArticlesAreSelectedToSendToRalneren, ResourceRepository.SendToRalnerenTitle))
            {
                Exporter exporter = new Exporter(ControllerLocator.DataAccessController.DataBaseAccess.Dba, ControllerLocator.LoggingController.Factory);
                Mouse.OverrideCursor = Cursors.Wait;
                UiEnabled = false;

                Thread thread = new Thread(() =>
                {
                    foreach (Article art in SelectedArticles)
                    {
                        exporter.SendToRalneren(art.NodeId);
                    }

                    // The cursor, UiEnabled and the send flag are restored through
                    // Dispatcher.BeginInvoke, because WPF cursor state belongs to the UI thread.
                    Action isLoadingDelegate = () =>
                    {
                        Mouse.OverrideCursor = null;
                        UiEnabled = true;
                        EnableSendToRalneren = isRalneRenAvailable;
                    };
                    Application.Current.Dispatcher.BeginInvoke(isLoadingDelegate);
                    // This runs on the worker thread, possibly before the queued restore has
                    // executed.
                    IsLoadingProducts = false;
                })
                { IsBackground = true };

                thread.Start();
            }
            else
            {
                IsLoadingProducts = false;
                EnableSendToRalneren = isRalneRenAvailable;
            }
        }

        /// <summary>
        /// Returns whether the caller should continue. It prompts only when more than ten articles
        /// are selected: 11 selected shows the Yes/No box and No returns false, while 10 or fewer
        /// returns true without asking.
        /// </summary>
        bool MoreThanTenArticlesAreSelected(string text, string caption)
        {
            if(SelectedArticles.Count > 10)
            {
                MessageBoxButton buttons = MessageBoxButton.YesNo;
                MessageBoxImage icon = MessageBoxImage.Exclamation;
                if(MessageBox.Show(text, caption, buttons, icon) == MessageBoxResult.No)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps the watcher's reported state onto EnableSendToRalneren. It then rebuilds the
        /// command so the bound button runs SendToRalneren only while the flag is true and does
        /// nothing otherwise.
        /// </summary>
        void RalnerenPerpheryChanged(object sender, PeripheryNotificationEventArgs args)
        {
            // States not listed here leave EnableSendToRalneren as it was.
            switch (args.PeripheryState)
            {
                case PeripheryState.Connected:
                    {
                        EnableSendToRalneren = true;
                        break;
                    }

                case PeripheryState.Error:
                    {
                        EnableSendToRalneren = false;
                        break;
                    }

                case PeripheryState.NotExisting:
                    {
                        EnableSendToRalneren = false;
                        break;
                    }
            }

            if (EnableSendToRalneren)
            {
                SendToRalnerenCommand = new RelayCommand(p => SendToRalneren());
            }
            else
            {
                SendToRalnerenCommand = new RelayCommand(p => { });
            }
        }

        /// <summary>
        /// Clamps a negative index to 0 and returns early when the index is past Articles or
        /// nothing is selected. It opens the database connection only around the image and LDC
        /// lookups, and fills either one with the placeholder resource when it is missing.
        /// </summary>
        void UpdateArticleInformation()
        {
            SelectedResultIndex = Math.Max(SelectedResultIndex, 0);
            if (SelectedResultIndex >= Articles.Count || SelectedArticles.Count == 0)
            {
                return;
            }

            ControllerLocator.DataAccessController.DataBaseAccess.Dba.OpenDBConnection();
            ProductImage = ControllerLocator.DataAccessController.DataBaseAccess.
                GetProductImage(SelectedArticles[0].Picture);
            ProductLdc = ControllerLocator.DataAccessController.DataBaseAccess.
                GetProductLdc(SelectedArticles[0].Ldc);

            if (ProductImage == null)
            {
                ProductImage =
                    new BitmapImage(
                        new Uri("pack://application:,,,/Resources/noImagePlaceholder.png"));
            }

            if (ProductLdc == null)
            {
                ProductLdc = new BitmapImage(
                    new Uri("pack://application:,,,/Resources/noImagePlaceholder.png"));
            }

            ControllerLocator.DataAccessController.DataBaseAccess.Dba.CloseDBConnection();

            // Reads the description from the database article dictionary by NodeId, so the
            // selected article's NodeId must be a key there. The indexer throws if it is not.
            ArticleDescription = ControllerLocator.DataAccessController.DataBaseAccess.Articles[SelectedArticles[0].NodeId].DescriptionText;
            TextValidator validator = new TextValidator();
            // HTML text goes to the HTML view, and plain text and rich text go to the RTF view.
            // Any other detected type leaves both flags as they were.
            switch (validator.DetectTextType(ArticleDescription))
            {
                case TextValidator.TextType.Html:
                    {
                        ShowHtmlDescription();
                        break;
                    }
                case TextValidator.TextType.Plaintext:
                case TextValidator.TextType.Richtext:
                    {
                        ShowRtfDescription();
                        break;
                    }
            }
        }

        /// <summary>
        /// The two Show methods keep exactly one description view active at a time.
        /// </summary>
        void ShowHtmlDescription()
        {
            ShowRtfText = false;
            ShowHtmlText = true;
        }

        void ShowRtfDescription()
        {
            ShowHtmlText = false;
            ShowRtfText = true;
        }

        /// <summary>
        /// Casts every item to DataRowView, which throws if the grid supplies another item type. A
        /// row that cannot be parsed is logged and throws NoNullAllowedException, leaving
        /// SelectedArticles unchanged. An empty selection also keeps the previous articles.
        /// </summary>
        void GetSelectedArticlesFromDatagridRows(System.Collections.IList selectedRows)
        {
            List<Article> tmp = new List<Article>();
            foreach (DataRowView row in selectedRows)
            {
                Article currentArticle = ParseArticleFromDataRowView(row);

                if (currentArticle != null)
                {
                    tmp.Add(currentArticle);
                }
                else
                {
                    _logger.Error("Could not parse article.");
                    throw new NoNullAllowedException("Could not parse article");
                }
            }

            if (selectedRows.Count != 0)
            {
                SelectedArticles = tmp;
            }
        }

        /// <summary>
        /// Parses column 0 as an integer NodeId and returns the matching article from the current
        /// filtered Articles. It returns null when the row is null, the value is not an integer, or
        /// no filtered article has that id. For example, "42" returns the article with NodeId 42
        /// only if it is in the filtered list.
        /// </summary>
        internal Article ParseArticleFromDataRowView(DataRowView row)
        {
            if (row != null)
            {
                string parsee = row.Row.ItemArray[0].ToString();
                int parsedId = 0;
                if (int.TryParse(parsee, out parsedId))
                {
                    if (Articles.Select(a => a.NodeId).Contains(parsedId))
                    {
                        return Articles.First(a => a.NodeId == parsedId);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// When regions are enabled and any exist, it uses the articles of the region whose Name is
        /// empty, if there is one. Otherwise it takes all distinct database articles. The two lists
        /// are always separate collections, so filtering Articles never touches UnfilteredArticles.
        /// </summary>
        void InitArticleList()
        {
            if (ControllerLocator.ConfigurationController.Configuration.EnableRegions && ControllerLocator.DataAccessController.DataBaseAccess.Regions.Any())
            {
                Region defaultRegion = ControllerLocator.DataAccessController.DataBaseAccess.Regions.Values.FirstOrDefault(x => x.Name.Equals(""));
                
                if (defaultRegion != null)
                {
                    UnfilteredArticles = new ObservableCollection<Article>(defaultRegion.UsedInArticles);
                    Articles = new ObservableCollection<Article>(defaultRegion.UsedInArticles);
                    return;
                }
            }
                
            UnfilteredArticles = new ObservableCollection<Article>
                (ControllerLocator.DataAccessController.DataBaseAccess.Articles.Values.Distinct());
            Articles = new ObservableCollection<Article>
                (ControllerLocator.DataAccessController.DataBaseAccess.Articles.Values.Distinct());
        }

        /// <summary>
        /// For example, 12 filtered out of 340 total formats FoundText with 12 and 340.
        /// </summary>
        void UpdateFoundLabel()
        {
            FoundLabelText = string.Format(ResourceRepository.FoundText, Articles.Count, UnfilteredArticles.Count);
        }

        #region Public

        /// <summary>
        /// This method and ShowDetailsControls switch between two mutually exclusive views.
        /// </summary>
        public void ShowSearchControls()
        {
            AreSearchControlsVisible = true;
            IsDetailControlVisible = false;
        }

        public void ShowDetailsControls()
        {
            AreSearchControlsVisible = false;
            IsDetailControlVisible = true;
        }

        /// <summary>
        /// Does nothing when no database is selected. Otherwise it deletes the old PDF files for
        /// the manufacturer, stores the label as the last database, and starts loading from the
        /// selected folder.
        /// </summary>
        public void ChangeDatabase()
        {
            if (SelectedDatabase == null)
            {
                return;
            }

            IsLoadingProducts = true;

            _exporter.DeleteOldPdfFiles(ControllerLocator.ConfigurationController.Configuration.ManufacturerName);
            Settings.Default.LastDatabase = SelectedDatabase.Label;
            Settings.Default.Save();

            DatabaseAccess dataAccess = ControllerLocator.DataAccessController.DataBaseAccess;
            // The handler is attached before the load starts, so it also runs if the event is
            // raised during that call. It replaces the base list, clears the loading flag and runs
            // Reset on the UI thread through Dispatcher.Invoke.
            dataAccess.DatabaseChanged += () =>
            {
                UnfilteredArticles = new ObservableCollection<Article>(dataAccess.Articles.Values);
               
                IsLoadingProducts = false;
                
                Application.Current.Dispatcher.Invoke(Reset);
            };

            dataAccess.LoadArticlesFromNewDatabase(SelectedDatabase.FolderPath);

            // The exporter is recreated on the data access connection after the load call returns.
            _exporter = new Exporter(dataAccess.Dba, ControllerLocator.LoggingController.Factory);
        }

        #endregion
    }
}
