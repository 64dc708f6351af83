/*
 * Drives a product family screen. LoadProductFamily turns the family's UsedInArticles into
 * LuminaireModel rows and selects one. LoadArticle then fills the picture, LDC, description, name,
 * technical details and additional pictures from the selected row. An ArticleQueryHandler for that
 * article is kept in _queries, which the details, picture and datasheet members all query.
 * _eventsBlocked is true from construction until the end of the first load, and again during every
 * reload; while it is set, SelectedArticle notifications are silenced and ArticleSelectionChanged
 * is ignored. The Can-prefixed properties act as Caliburn.Micro guards for the actions of the same
 * name.
 */
using Caliburn.Micro;
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Models;
using Landeno.Fennorix.Catalogue.Services;
using Landeno.Fennorix.Catalogue.Services.Notify;
using Landeno.Fennorix.Catalogue.Services.Options;
using Landeno.Fennorix.Catalogue.Services.Query;
using Landeno.Infrastructure.Logging;
using Landeno.PlugInComponents.Model;
using Landeno.WindowsProcessing;
using PhotometryExport;
using Structure;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public class ProductFamilyViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Created on the first ExportPhotometry call and kept afterwards; once its FolderPath is
        /// non-empty, the desktop is no longer set as the initial folder.
        /// </summary>
        private PhotometryExporter _photometryExporter;
        private PhotometricFolderBrowser _photometricFolderBrowser;
        /// <summary>
        /// When non-empty, this wins over any other initial folder in ExportPhotometry.
        /// </summary>
        private string _ldcTempPath;
        private readonly IDatabaseAccessService _databaseAccessService;
        private readonly INotificationFactory _notificationFactory;
        private readonly RalnerenService _ralnerenService;
        private readonly ILogger _logger;

        /// <summary>
        /// Query handler for the current SelectedArticle's RxArticle. LoadTechnicalDetails rebuilds
        /// it and LoadArticle clears it when no article could be selected. Only CanOpenPdfDatasheet
        /// checks it for null, so the other readers depend on a successful load.
        /// </summary>
        private ArticleQueryHandler _queries;

        private GroupElement _family;
        private int _imageId;
        private int _ldcId;
        private string _descriptionText;
        private bool _showPictureOverlay;
        private int _overlayPictureId;
        private string _articleName;
        private int _articleId;
        /// <summary>
        /// Replaced rather than mutated at the end of LoadTechnicalDetails, so bindings receive a
        /// new instance that has no blank rows.
        /// </summary>
        private Dictionary<string, string> _articleTechnicalDetails;
        private List<LuminaireModel> _articles;
        private List<int> _additionalPictures;
        private bool _showTechnicalDetails;
        /// <summary>
        /// While true, SelectedArticle changes are not announced and ArticleSelectionChanged
        /// returns at once.
        /// </summary>
        private bool _eventsBlocked;
        private LuminaireModel _selectedArticle;
        private string _technicalDetailsHeaderText;

        public List<LuminaireModel> Articles
        {
            get { return _articles; }
            set
            {
                _articles = value;
                NotifyOfPropertyChange(() => Articles);
            }
        }

        /// <summary>
        /// While _eventsBlocked is set, the value is stored silently; LoadProductFamily relies on
        /// this to pick the initial row without raising a change for it.
        /// </summary>
        public LuminaireModel SelectedArticle
        {
            get { return _selectedArticle; }
            set
            {
                _selectedArticle = value;
                if (_eventsBlocked == false)
                {
                    NotifyOfPropertyChange(() => SelectedArticle);
                }
            }
        }

        public List<int> AdditionalPictures
        {
            get { return _additionalPictures; }
            set
            {
                _additionalPictures = value;
                NotifyOfPropertyChange(() => AdditionalPictures);
            }
        }

        public int ImageId
        {
            get { return _imageId; }
            set { _imageId = value; NotifyOfPropertyChange(() => ImageId); }
        }

        public int LdcId
        {
            get
            {
                return _ldcId;
            }
            set
            {
                _ldcId = value;
                NotifyOfPropertyChange(() => LdcId);
            }
        }

        public string DescriptionText
        {
            get { return _descriptionText; }
            set { _descriptionText = value; NotifyOfPropertyChange(() => DescriptionText); }
        }

        public bool ShowPictureOverlay
        {
            get { return _showPictureOverlay; }
            set { _showPictureOverlay = value; NotifyOfPropertyChange(() => ShowPictureOverlay); }
        }

        public int OverlayPictureId
        {
            get { return _overlayPictureId; }
            set { _overlayPictureId = value; NotifyOfPropertyChange(() => OverlayPictureId); }
        }

        public bool ShowTechnicalDetails
        {
            get { return _showTechnicalDetails; }
            set { _showTechnicalDetails = value; NotifyOfPropertyChange(() => ShowTechnicalDetails); }
        }

        public Dictionary<string, string> ArticleTechnicalDetails
        {
            get { return _articleTechnicalDetails; }
            set { _articleTechnicalDetails = value; NotifyOfPropertyChange(() => ArticleTechnicalDetails); }
        }

        public string ArticleName
        {
            get { return _articleName; }
            set
            {
                _articleName = value;
                NotifyOfPropertyChange(() => ArticleName);
            }
        }

        public string TechnicalDetailsHeaderText
        {
            get { return _technicalDetailsHeaderText; }
            set
            {
                _technicalDetailsHeaderText = value;
                NotifyOfPropertyChange(() => TechnicalDetailsHeaderText);
            }
        }

        /// <summary>
        /// Flux is rounded first, so an article below 0.5 lm cannot export photometry; false if no
        /// article is selected.
        /// </summary>
        public bool CanExportPhotometry => _selectedArticle != null && Math.Round(_selectedArticle.RxArticle.TotalFlux) > 0;

        /// <summary>
        /// Starts with events blocked and an empty details dictionary. Selection events before the
        /// first LoadProductFamily are therefore ignored, and LoadTechnicalDetails has a dictionary
        /// to clear on its first run.
        /// </summary>
        public ProductFamilyViewModel(IDatabaseAccessService databaseAccessService, INotificationFactory notificationFactory, RalnerenService ralnerenService, ILoggerFactory loggerFactory)
        {
            _databaseAccessService = databaseAccessService;
            _notificationFactory = notificationFactory;
            _ralnerenService = ralnerenService;
            _logger = loggerFactory.CreateForType<ProductFamilyViewModel>();
            _eventsBlocked = true;
            ArticleTechnicalDetails = new Dictionary<string, string>();
            // Re-evaluates CanSendArticleToRalneren whenever the design program starts or stops.
            _ralnerenService.RalnerenRunningChanged += (state) => NotifyOfPropertyChange(() => CanSendArticleToRalneren);
        }

        /// <summary>
        /// Selects the family's first UsedInArticles node by NodeId. The sequence must be non-empty
        /// or First throws. If that node is not an Article, it has no row in Articles, so
        /// LoadArticle takes its no-selection branch.
        /// </summary>
        public void LoadProductFamily(GroupElement family)
        {
            LoadProductFamily(family, family.UsedInArticles.First().NodeId);
        }

        /// <summary>
        /// The overlay and details panel are closed first. Events are then blocked, so replacing
        /// Articles and setting SelectedArticle neither announce SelectedArticle nor reach
        /// ArticleSelectionChanged. LoadArticle fills the detail properties before events are
        /// released. An id not present in Articles leaves SelectedArticle null and ends in the
        /// error path.
        /// </summary>
        public void LoadProductFamily(GroupElement family, int selectedArticleId)
        {
            ClosePictureOverlay();
            HideTechnicalDetails();
            _eventsBlocked = true;
            _family = family;
            ShowPictureOverlay = false;

            LoadArticles();

            // Must follow LoadArticles, because the lookup searches the freshly built list.
            SelectedArticle = Articles.FirstOrDefault(a => a.Id == selectedArticleId);
            LoadArticle(selectedArticleId);

            _eventsBlocked = false;
        }

        /// <summary>
        /// Builds one row per node that is an Article; nodes of other types are skipped. Dimming
        /// and sensor text are comma-joined lists: Group4 elements named A and B give "A, B". A
        /// luminaire without integrated sensors shows "-", and one without Group4 elements keeps an
        /// empty dimming text.
        /// </summary>
        private void LoadArticles()
        {
            var articles = new List<LuminaireModel>();
            foreach (var nodeElement in _family.UsedInArticles)
            {
                var luminaire = nodeElement as Landeno.PlugInComponents.Model.Article;
                if (luminaire != null)
                {
                    string dimmingText = string.Empty;
                    string sensorText = string.Empty;
                    // Aggregate throws on an empty sequence, which is why both joins are guarded
                    // by Any.
                    if (luminaire.Groups.ContainsKey("Group4") && luminaire.Groups["Group4"].Elements.Any())
                    {
                        dimmingText = luminaire.Groups["Group4"].Elements.Select(e => e.Value.Name).Aggregate((a, b) => a + ", " + b);
                    }

                    if (luminaire.IntegratedSensors.Any())
                    {
                        sensorText = luminaire.IntegratedSensors?.Select(x => x.Value).Aggregate((a, b) => a + ", " + b);
                    }
                    else
                    {
                        sensorText = "-";
                    }

                    var loadedArticle = new LuminaireModel
                    {
                        Id = luminaire.NodeId,
                        Number = luminaire.Number,
                        Name = luminaire.Name,
                        Power = luminaire.Power,
                        Flux = luminaire.Flux,
                        ColorTemperature = luminaire.Lamps.First().ColorTemperature,
                        Description = luminaire.DescriptionText,
                        Ljusreglering = dimmingText,
                        Sensor = sensorText,
                        RxArticle = luminaire
                    };

                    articles.Add(loadedArticle);
                }
            }

            // Assigned once after the loop, so the view gets a single change notification for the
            // whole list.
            Articles = articles;
        }

        /// <summary>
        /// Always yields four ids, queried with the 1-based positions 1 to 4 against the current
        /// _queries. It must therefore run after LoadTechnicalDetails has built the handler.
        /// </summary>
        private void LoadAdditionalPictures()
        {
            AdditionalPictures = new List<int>();

            for (int i = 0; i < 4; i++)
            {
                AdditionalPictures.Add(_queries.Get(new GetLuminaireAdditionalPicture(i + 1)));
            }
        }

        /// <summary>
        /// Copies the display values from SelectedArticle and then refreshes technical details and
        /// pictures. With no selection, it logs and shows an error, drops _queries and empties the
        /// picture list. CanOpenPdfDatasheet is re-announced at the end because its result depends
        /// on _queries.
        /// </summary>
        private void LoadArticle(int articleId)
        {
            if (SelectedArticle != null)
            {
                // _articleId is the id used by the ULD, Ralneren and photometry exports, so it must
                // follow the selected article.
                _articleId = SelectedArticle.Id;

                ImageId = SelectedArticle.RxArticle.Picture;
                LdcId = SelectedArticle.RxArticle.Ldc;
                DescriptionText = SelectedArticle.Description;
                ArticleName = SelectedArticle.Name;
            }
            else
            {
                _logger.Error(Translation.CouldNotLoadArticleErrorText);
                _notificationFactory.Error(Translation.CouldNotLoadArticleErrorText);
                _queries = null;
            }

            // Runs after ArticleName is set, because the details header is built from it.
            LoadTechnicalDetails();
            if (SelectedArticle != null)
            {
                LoadAdditionalPictures();
            }
            else
            {
                AdditionalPictures = new List<int>();
            }

            NotifyOfPropertyChange(() => CanOpenPdfDatasheet);
        }

        /// <summary>
        /// Fills the labelled rows in a fixed order from _queries and from the article's own
        /// dimensions and flux, then keeps only rows with non-blank values. Formatting follows the
        /// current culture, so a length of 1.5 shows as "1.5m" or "1,5m". Dimensions, flux and
        /// wattage whose text is "0" become empty and are dropped. An IK rating of IK00, in any
        /// letter case, is dropped the same way. An exception is logged and leaves the rows added
        /// before it.
        /// </summary>
        private void LoadTechnicalDetails()
        {
            try
            {
                _queries = new ArticleQueryHandler(SelectedArticle.RxArticle);

                ArticleTechnicalDetails.Clear();

                ArticleTechnicalDetails.Add(Translation.MountingTypeText, _queries.Get(new GetMountingType()));
                ArticleTechnicalDetails.Add(Translation.AssortmentText, _queries.Get(new GetGroupName(2)));
                ArticleTechnicalDetails.Add(Translation.DimmingText, _queries.Get(new GetGroupName(4)));
                ArticleTechnicalDetails.Add(Translation.LightdistributionText, _queries.Get(new GetDcLightDistribution()));
                ArticleTechnicalDetails.Add(Translation.ProtectionClassText, _queries.Get(new GetProtection()));
                ArticleTechnicalDetails.Add(Translation.IKRatingText, _queries.Get(new GetIkRating()).ToOption(ik => ik?.ToLower() != "ik00").Some(ik => ik).None(string.Empty));
                ArticleTechnicalDetails.Add(Translation.ColorTemperatureText, _queries.Get(new GetColorTemperature()));
                ArticleTechnicalDetails.Add(Translation.MacAdamText, _queries.Get(new GetGroupName(5)));
                ArticleTechnicalDetails.Add(Translation.ColorRenderingIndexText, _queries.Get(new GetColorRenderingIndex()).ToOption(v => v != 0).Some(m => m).None(0).ToString());
                ArticleTechnicalDetails.Add(Translation.SensorText, _queries.Get(new GetIntegratedSensors()));
                ArticleTechnicalDetails.Add(Translation.LengthText, SelectedArticle.RxArticle.Length.ToString(CultureInfo.CurrentCulture).ToOption(v => v != "0").Some(m => m + "m").None(string.Empty));
                ArticleTechnicalDetails.Add(Translation.WidthText, SelectedArticle.RxArticle.Width.ToString(CultureInfo.CurrentCulture).ToOption(v => v != "0").Some(m => m + "m").None(string.Empty));
                ArticleTechnicalDetails.Add(Translation.HeightText, SelectedArticle.RxArticle.Height.ToString(CultureInfo.CurrentCulture).ToOption(v => v != "0").Some(m => m + "m").None(string.Empty));
                ArticleTechnicalDetails.Add(Translation.LampTypeText, _queries.Get(new GetLampType()));
                ArticleTechnicalDetails.Add(Translation.LampNameText, _queries.Get(new GetLampName()));
                ArticleTechnicalDetails.Add(Translation.FluxText, SelectedArticle.RxArticle.TotalFlux.ToString(CultureInfo.CurrentCulture).ToOption(v => v != "0").Some(lm => lm + "lm").None(string.Empty));
                ArticleTechnicalDetails.Add(Translation.LampPowerText, _queries.Get(new GetLampWattage()).ToString(CultureInfo.CurrentCulture).ToOption(v => v != "0").Some(w => w + "W").None(string.Empty));
                ArticleTechnicalDetails.Add(Translation.TemperatureText, _queries.Get(new GetGroupName(7)));
                ArticleTechnicalDetails.Add(Translation.DClassificationText, _queries.Get(new GetGroupName(8)));

                // Filtering creates a new dictionary, so the setter announces
                // ArticleTechnicalDetails once. The earlier Clear and Add calls on the old
                // instance raise no notification of their own.
                ArticleTechnicalDetails = ArticleTechnicalDetails.Where(x => !string.IsNullOrWhiteSpace(x.Value)).ToDictionary(k => k.Key, v => v.Value);

                TechnicalDetailsHeaderText = ArticleName + " - " + Translation.TechnicalDataText;
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        public void ShowTechnicalDetail()
        {
            ShowTechnicalDetails = true;
        }

        public void HideTechnicalDetails()
        {
            ShowTechnicalDetails = false;
        }

        /// <summary>
        /// Fetches the ULD-ready luminaire for _articleId inside a DbaConnectionScope and sends it
        /// on. Under Caliburn.Micro's naming convention, CanSendArticleToRalneren guards this
        /// action.
        /// </summary>
        public void SendArticleToRalneren()
        {
            using (var scope = new DbaConnectionScope(_databaseAccessService.Dba))
            {
                ULDEngine.CreateULDAndSendToProject(scope.Dba.GetUldReadyLuminaire(_articleId, 0), false);
            }
        }

        public void ExportUld()
        {
            // The article may be null if _articleId is not in the current list; then nothing is
            // exported.
            var article = Articles.FirstOrDefault(a => a.Id == _articleId);
            if (article == null) return;

            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            // The article number is suggested as the file name, or nothing when the number is
            // null; AddExtension appends .uld when the user leaves it off.
            saveFileDialog.FileName = article.Number ?? "";
            saveFileDialog.AddExtension = true;
            saveFileDialog.Filter = "ULD file (*.uld)|*.uld";

            // ShowDialog returns a nullable bool, and a null result counts as cancelled.
            if (saveFileDialog.ShowDialog().GetValueOrDefault())
            {
                using (var scope = new DbaConnectionScope(_databaseAccessService.Dba))
                {
                    Structure.Article uldArticle = scope.Dba.GetUldReadyLuminaire(_articleId, 0);
                    _databaseAccessService.SaveAsUld(uldArticle, saveFileDialog.FileName);
                }
            }
        }

        public bool CanSendArticleToRalneren => _ralnerenService.IsRalnerenRunning;

        /// <summary>
        /// Creates the folder browser on first use and keeps it, sets its captions on every call
        /// and picks an initial folder. After OK, it exports the luminaire for _articleId into the
        /// chosen folder.
        /// </summary>
        public void ExportPhotometry(Landeno.PlugInComponents.Model.Article article)
        {
            if (_photometricFolderBrowser == null)
            {
                _photometricFolderBrowser = new PhotometricFolderBrowser();
            }

            if (_photometryExporter == null)
            {
                _photometryExporter = new PhotometryExporter(_databaseAccessService.PathToDatabase);
            }

            _photometricFolderBrowser.AllowFolderCreation = true;
            _photometricFolderBrowser.CancelText = "Cancel";
            _photometricFolderBrowser.ExportFormatText = "Export format";
            _photometricFolderBrowser.OKText = "OK";
            _photometricFolderBrowser.TitleText = "Export photometry";

            // The desktop is used only while no folder has been chosen and the desktop exists.
            // _ldcTempPath, when set, is assigned after it and so takes precedence.
            if (string.IsNullOrEmpty(_photometricFolderBrowser.FolderPath) &&
                Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)))
            {
                _photometricFolderBrowser.InitialFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            if (!string.IsNullOrEmpty(_ldcTempPath))

            {
                _photometricFolderBrowser.InitialFolder = _ldcTempPath; 
            }
            if (_photometricFolderBrowser.ShowDialog() == DialogResult.OK)
            {
                using (var scope = new DbaConnectionScope(_databaseAccessService.Dba))
                {
                    var foldername = _photometricFolderBrowser.FolderPath;
                    _logger.Info($"exporting photometry for article {_articleId} to {foldername}");
                    var exporter = new PhotometryExporter(_databaseAccessService.PathToDatabase);
                    Structure.Article uldArticle = scope.Dba.GetUldReadyLuminaire(_articleId, 0);
                    // The pattern builds names from the article name, article number, lamp flux,
                    // colour temperature and equipment power, for example
                    // Name_Number_1200lm_3000K_15W.
                    var photometricSettings = new PhotometryExportSettings
                    {
                        FileType = _photometricFolderBrowser.PhotometryType,
                        LangId = 0,
                        RotateIes = _photometricFolderBrowser.RotateBy90,
                        UseLeoShapeAsModelShape = true,
                        FileNamePattern = "<Article_Name>_<Article_Number>_<Lamp_Flux>lm_<Lamp_ColorTemperature>K_<Equipment_Power>W"
                    };
                    exporter.ExportPhotometries(new List<Structure.Article> { uldArticle }, foldername, Configuration.OpkName, photometricSettings);

                    // The user gets one error notification naming the folder, and each error value
                    // is written to the log.
                    if (exporter.Errors.Any())
                    {
                        _notificationFactory.Error("Could not export photometric file to " + foldername);
                        foreach (var error in exporter.Errors)
                        {
                            _logger.Error(error.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the deeplink for whichever article _queries was last built for, which is the last
        /// successfully loaded article.
        /// </summary>
        public void OpenPdfDatasheet()
        {
            string linkUrl = _queries.Get(new GetDatasheetDeeplink());
            Processing.StartProcess(linkUrl);
        }

        /// <summary>
        /// Queries the handler each time it is read, so it has to be re-announced whenever _queries
        /// changes, as LoadArticle does. It returns false when _queries is null or the deeplink is
        /// blank.
        /// </summary>
        public bool CanOpenPdfDatasheet
        {
            get
            {
                string linkUrl = _queries?.Get(new GetDatasheetDeeplink());

                if (string.IsNullOrWhiteSpace(linkUrl))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// The picture id is set before the overlay is shown, so the overlay opens with the new id
        /// already in place.
        /// </summary>
        public void SelectAdditionalPicture(int pictureId)
        {
            OverlayPictureId = pictureId;
            ShowPictureOverlay = true;
        }

        public void ClosePictureOverlay()
        {
            ShowPictureOverlay = false;
        }

        /// <summary>
        /// Returns early while loading or when nothing was added, such as on a pure deselection.
        /// Otherwise it loads the id of the first added LuminaireModel.
        /// </summary>
        public void ArticleSelectionChanged(SelectionChangedEventArgs args)
        {
            if (_eventsBlocked || args.AddedItems.Count <= 0)
            {
                return;
            }

            var id = args.AddedItems.OfType<LuminaireModel>().FirstOrDefault().Id;

            LoadArticle(id);
        }
    }
}
