/*
 * Drives a filterable luminaire list for a WPF view through Caliburn.Micro bindings. Every article
 * from the database service becomes a LuminaireModel row, sorted by name then number, and each
 * technical attribute gets a drop-down whose first entry is a localised placeholder meaning "no
 * filter". Changing a selection while _articlesCanBeFiltered is set calls StartSearch. StartSearch
 * builds a chain of specifications from the text inputs and every non-placeholder selection,
 * filters the full article set and passes the matches back through LoadArticles, which clears that
 * flag while it rebuilds rows and option lists so its own assignments start no nested search. Text
 * boxes search on Return or one second after a key press, and the selected article can be opened
 * on its article page, sent to the running design tool or exported as a ULD file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Models;
using Landeno.Fennorix.Catalogue.Services;
using Landeno.Fennorix.Catalogue.Services.Options;
using Landeno.Fennorix.Catalogue.Services.Query;
using Landeno.Fennorix.Catalogue.Services.Specifications;
using Landeno.Fennorix.Catalogue.ViewModels.Extensions;
using Landeno.PlugInComponents.Model;
using Microsoft.Win32;
using Structure;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public class TechnicalSearchViewModel : PropertyChangedBase
    {
        /// <summary>
        /// Used to subscribe this instance in the constructor and to publish the home and
        /// article-page navigation events.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Supplies the full article dictionary, whose Values every search filters again from
        /// scratch rather than the current rows, and the connection used for sending and exporting
        /// ULD data.
        /// </summary>
        private readonly IDatabaseAccessService _databaseAccessService;
        #region Private fields

        /// <summary>
        /// Rows shown in the list; each load replaces the whole list, and it is never filtered in
        /// place.
        /// </summary>
        private List<LuminaireModel> _articles;
        /// <summary>
        /// Picture and Ldc ids of the previewed article, set from the first row after each load and
        /// from the list's selection changes.
        /// </summary>
        private int _imageId;
        private int _ldcId;
        private string _articleDescription;

        private string _productFamilyTextInput;
        private string _articleNumberTextInput;

        private ObservableCollection<string> _mountingTypes;
        private string _selectedMountingType;

        private ObservableCollection<string> _dimmingOptions;
        private string _selectedDimmingOption;

        private ObservableCollection<string> _assortments;
        private string _selectedAssortment;

        private ObservableCollection<string> _lightDistributions;
        private string _selectedLightDistribution;

        /// <summary>
        /// Checked by every filter setter. It is false while LoadArticles or Reset assigns
        /// selections and option lists, so those writes do not call StartSearch, and it becomes
        /// true once a load has finished.
        /// </summary>
        private bool _articlesCanBeFiltered;

        private ObservableCollection<string> _protectionClasses;
        private string _selectedProtectionClass;

        private ObservableCollection<string> _ikRatings;
        private string _selectedIkRating;

        private ObservableCollection<string> _colorTemperatures;
        private string _selectedColorTemperature;

        private ObservableCollection<string> _macAdamElements;
        private string _selectedMacAdamElement;

        private ObservableCollection<string> _colorRenderingIndecies;
        private string _selectedColorRenderingIndex;

        private ObservableCollection<string> _sensors;
        private string _selectedSensor;

        private ObservableCollection<string> _dClassifications;
        private string _selectedDClassification;

        private ObservableCollection<string> _temperatures;
        private string _selectedTemperature;

        private LuminaireModel _selectedArticle;
        #endregion
        /// <summary>
        /// Substring matched case-insensitively against the element names of the article's "Group1"
        /// group. Changing it does not search by itself; TextboxKeyPressed does. FilterArticles
        /// calls ToLower on it, so it is kept non-null.
        /// </summary>
        public string ProductFamilyTextInput
        {
            get { return _productFamilyTextInput; }
            set
            {
                _productFamilyTextInput = value;
                NotifyOfPropertyChange(() => ProductFamilyTextInput);
            }
        }
        /// <summary>
        /// Substring matched case-insensitively against the article number; an empty value matches
        /// every number because Contains with an empty string returns true.
        /// </summary>
        public string ArticleNumberTextInput
        {
            get { return _articleNumberTextInput; }
            set
            {
                _articleNumberTextInput = value;
                NotifyOfPropertyChange(() => ArticleNumberTextInput);
            }
        }
        #region LuminaireModel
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
        /// Set to the first row after each load and null when the result is empty; the page, send
        /// and export actions then return without doing anything.
        /// </summary>
        public LuminaireModel SelectedArticle
        {
            get { return _selectedArticle; }
            set
            {
                _selectedArticle = value;
                NotifyOfPropertyChange(() => SelectedArticle);
            }
        }

        public int ImageId
        {
            get { return _imageId; }
            set
            {
                _imageId = value;
                NotifyOfPropertyChange(() => ImageId);
            }
        }

        public int LdcId
        {
            get { return _ldcId; }
            set
            {
                _ldcId = value;
                NotifyOfPropertyChange(() => LdcId);
            }
        }

        public string ArticleDescription
        {
            get { return _articleDescription; }
            set
            {
                _articleDescription = value;
                NotifyOfPropertyChange(() => ArticleDescription);
            }
        }
        #endregion
        #region Filter properties
        /// <summary>
        /// Option lists are replaced whole by LoadArticles; apart from the placeholder inserted at
        /// index 0, they are not edited in place.
        /// </summary>
        public ObservableCollection<string> MountingTypes
        {
            get { return _mountingTypes; }
            set
            {
                _mountingTypes = value;
                NotifyOfPropertyChange(() => MountingTypes);
            }
        }

        /// <summary>
        /// A selection holds either an option text or the placeholder at index 0 of the matching
        /// list, and the placeholder adds no clause in FilterArticles.
        /// </summary>
        public string SelectedMountingType
        {
            get { return _selectedMountingType; }
            set
            {
                // Skipping an unchanged value avoids running a whole new search when the same
                // selection is written back.
                if (_selectedMountingType == value) { return; }

                _selectedMountingType = value;
                NotifyOfPropertyChange(() => SelectedMountingType);
                // StartSearch leads to LoadArticles, which clears the flag before it touches this
                // property again, so the chain does not recurse.
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> Assortments
        {
            get { return _assortments; }
            set
            {
                _assortments = value;
                NotifyOfPropertyChange(() => Assortments);
            }
        }

        public string SelectedAssortment
        {
            get { return _selectedAssortment; }
            set
            {
                if (_selectedAssortment == value) { return; }

                _selectedAssortment = value;
                NotifyOfPropertyChange(() => SelectedAssortment);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public string SelectedDimmingOption
        {
            get { return _selectedDimmingOption; }
            set
            {
                if (_selectedDimmingOption == value) { return; }

                _selectedDimmingOption = value;
                NotifyOfPropertyChange(() => SelectedDimmingOption);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> DimmingOptions
        {
            get { return _dimmingOptions; }
            set
            {
                _dimmingOptions = value;
                NotifyOfPropertyChange(() => DimmingOptions);
            }
        }

        public ObservableCollection<string> LightDistributions
        {
            get { return _lightDistributions; }
            set
            {
                _lightDistributions = value;
                NotifyOfPropertyChange(() => LightDistributions);
            }
        }

        public string SelectedLightDistribution
        {
            get { return _selectedLightDistribution; }
            set
            {
                // Unlike the mounting-type setter, this one has no equality check, so assigning
                // the same value again while filtering is enabled still runs a search.
                _selectedLightDistribution = value;
                NotifyOfPropertyChange(() => SelectedLightDistribution);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> ProtectionClasses
        {
            get { return _protectionClasses; }
            set
            {
                _protectionClasses = value;
                NotifyOfPropertyChange(() => ProtectionClasses);
            }
        }

        public string SelectedProtectionClass
        {
            get { return _selectedProtectionClass; }
            set
            {
                _selectedProtectionClass = value;
                NotifyOfPropertyChange(() => SelectedProtectionClass);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> IkRatings
        {
            get { return _ikRatings; }
            set
            {
                _ikRatings = value;
                NotifyOfPropertyChange(() => IkRatings);
            }
        }

        public string SelectedIkRating
        {
            get { return _selectedIkRating; }
            set
            {
                _selectedIkRating = value;
                NotifyOfPropertyChange(() => SelectedIkRating);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> ColorTemperatures
        {
            get { return _colorTemperatures; }
            set
            {
                _colorTemperatures = value;
                NotifyOfPropertyChange(() => ColorTemperatures);
            }
        }

        public string SelectedColorTemperature
        {
            get { return _selectedColorTemperature; }
            set
            {
                if (value == _selectedColorTemperature) { return; }

                _selectedColorTemperature = value;
                NotifyOfPropertyChange(() => SelectedColorTemperature);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> MacAdamElements
        {
            get { return _macAdamElements; }
            set
            {
                _macAdamElements = value;
                NotifyOfPropertyChange(() => MacAdamElements);
            }
        }

        public string SelectedMacAdamElement
        {
            get { return _selectedMacAdamElement; }
            set
            {
                _selectedMacAdamElement = value;
                NotifyOfPropertyChange(() => SelectedMacAdamElement);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> ColorRenderingIndecies
        {
            get { return _colorRenderingIndecies; }
            set
            {
                _colorRenderingIndecies = value;
                NotifyOfPropertyChange(() => ColorRenderingIndecies);
            }
        }

        /// <summary>
        /// Holds the text form of an index, and FilterArticles parses it back to an integer for
        /// ColorIndexSpecification.
        /// </summary>
        public string SelectedColorRenderingIndex
        {
            get { return _selectedColorRenderingIndex; }
            set
            {
                _selectedColorRenderingIndex = value;
                NotifyOfPropertyChange(() => SelectedColorRenderingIndex);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> Sensors
        {
            get { return _sensors; }
            set
            {
                _sensors = value;
                NotifyOfPropertyChange(() => Sensors);
                // Replacing this option list also starts a search when filtering is enabled.
                // Inside LoadArticles the flag is off, so rebuilding the list there does not.
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public string SelectedSensor
        {
            get { return _selectedSensor; }
            set
            {
                _selectedSensor = value;
                NotifyOfPropertyChange(() => SelectedSensor);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> Temperatures
        {
            get { return _temperatures; }
            set
            {
                _temperatures = value;
                NotifyOfPropertyChange(() => Temperatures);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public string SelectedTemperature
        {
            get { return _selectedTemperature; }
            set
            {
                _selectedTemperature = value;
                NotifyOfPropertyChange(() => SelectedTemperature);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public ObservableCollection<string> DClassifications
        {
            get { return _dClassifications; }
            set
            {
                _dClassifications = value;
                NotifyOfPropertyChange(() => DClassifications);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }

        public string SelectedDClassification
        {
            get { return _selectedDClassification; }
            set
            {
                _selectedDClassification = value;
                NotifyOfPropertyChange(() => SelectedDClassification);
                if (_articlesCanBeFiltered) { StartSearch(); }
            }
        }
        #endregion


        /// <summary>
        /// Reports whether the design tool is running; its change event refreshes
        /// CanSendToRalneren.
        /// </summary>
        private readonly RalnerenService _ralnerenService;

        /// <summary>
        /// Order matters here. The text inputs become empty before the first LoadArticles, and the
        /// flag stays false until that load ends, so the initial placeholder selections start no
        /// search.
        /// </summary>
        public TechnicalSearchViewModel(IEventAggregator eventAggregator, RalnerenService ralnerenService, IDatabaseAccessService databaseAccessService)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.Subscribe(this);

            _databaseAccessService = databaseAccessService;

            _ralnerenService = ralnerenService;
            // Only the availability of the send action is raised; the state value itself is read
            // again through CanSendToRalneren.
            _ralnerenService.RalnerenRunningChanged += state =>
            {
                NotifyOfPropertyChange(() => CanSendToRalneren);
            };
            // Empty rather than null, because FilterArticles lowercases both inputs and an empty
            // needle matches every article.
            ProductFamilyTextInput = string.Empty;
            ArticleNumberTextInput = string.Empty;

            LoadArticles(databaseAccessService.Articles.Values);
        }

        /// <summary>
        /// Rebuilds everything the view shows from the given articles: rows, preview fields, option
        /// lists and the selected row. It is called with the whole catalogue at start and on Reset,
        /// and with the filtered subset by FilterArticles, so the option lists narrow to values
        /// present in the current results. The wait cursor stays on for the whole rebuild.
        /// </summary>
        private void LoadArticles(IEnumerable<Article> articles)
        {
            using (new WaitCursor())
            {
                // Turned off first so that assigning placeholders and option lists below does not
                // call StartSearch.
                _articlesCanBeFiltered = false;
                Articles = articles.Select(a =>
                {
                    // Column values come from a per-article query handler. Ljusreglering reads
                    // group 4, the same group DimmingOptions lists and the dimming filter matches,
                    // and an empty or whitespace sensor text is shown as "-".
                    var handler = new ArticleQueryHandler(a);
                    return new LuminaireModel
                    {
                        Name = a.Name,
                        Number = a.Number,
                        ColorTemperature = handler.Get(new GetColorTemperature()),
                        Id = a.NodeId,
                        Power = a.Power,
                        Flux = a.Flux,
                        Ljusreglering = handler.Join(new GetGroupName(4)),
                        LampCount = a.Lamps.Count,
                        Sensor = handler.Join(new GetIntegratedSensors())
                            .ToOption(x => !string.IsNullOrWhiteSpace(x))
                            .Some(x => x)
                            .None("-"),
                        Description = a.DescriptionText,
                        Family = handler.Join(new GetGroupName(1)),
                        RxArticle = a
                    };
                })
                    .OrderBy(a => a.Name)
                    .ThenBy(a => a.Number)
                    .ToList();
                // When no article matches, the option lists, preview fields and selections keep
                // their previous values; only SelectedArticle changes, to null.
                if (Articles.Any())
                {
                    // The preview starts at the first row in name-then-number order.
                    ImageId = Articles.First().RxArticle.Picture;
                    LdcId = Articles.First().RxArticle.Ldc;
                    ArticleDescription = Articles.First().Description;


                    // A handler over all articles in this load collects the values for each
                    // drop-down.
                    var articleVm = new ArticleQueryHandler(articles);

                    #region FilterProperties
                    // Each list is sorted and then gets its placeholder at index 0. A selection is
                    // set to the placeholder only when it is empty, so a filter chosen before a
                    // search keeps its value through the rebuild.
                    MountingTypes = articleVm.GetAll(new GetMountingType()).OrderBy(s => s).ToObservable();
                    MountingTypes.Insert(0, Translation.MountingTypeText);
                    if (string.IsNullOrEmpty(SelectedMountingType))
                    {
                        SelectedMountingType = Translation.MountingTypeText;
                    }

                    // The assortment, dimming, MacAdam, temperature and D classification lists
                    // read group numbers 2, 4, 5, 7 and 8, and FilterArticles matches the same
                    // numbers through GroupNameSpecification.
                    Assortments = articleVm.GetAll(new GetGroupName(2)).OrderBy(s => s).ToObservable();
                    Assortments.Insert(0, Translation.AssortmentText);
                    if (string.IsNullOrEmpty(SelectedAssortment))
                    {
                        SelectedAssortment = Translation.AssortmentText;
                    }

                    DimmingOptions = articleVm.GetAll(new GetGroupName(4)).OrderBy(s => s).ToObservable();
                    DimmingOptions.Insert(0, Translation.DimmingText);
                    if (string.IsNullOrEmpty(SelectedDimmingOption))
                    {
                        SelectedDimmingOption = Translation.DimmingText;
                    }

                    LightDistributions = articleVm.GetAll(new GetDcLightDistribution()).OrderBy(s => s).ToObservable();
                    LightDistributions.Insert(0, Translation.LightdistributionText);
                    if (string.IsNullOrEmpty(SelectedLightDistribution))
                    {
                        SelectedLightDistribution = Translation.LightdistributionText;
                    }

                    ProtectionClasses = articleVm.GetAll(new GetProtection()).OrderBy(x => x).ToObservable();
                    ProtectionClasses.Insert(0, Translation.ProtectionClassText);
                    if (string.IsNullOrEmpty(SelectedProtectionClass))
                    {
                        SelectedProtectionClass = Translation.ProtectionClassText;
                    }

                    IkRatings = articleVm.GetAll(new GetIkRating()).OrderBy(x => x).ToObservable();
                    IkRatings.Insert(0, Translation.IKRatingText);
                    // From here on the empty checks use IsNullOrWhiteSpace, so a whitespace-only
                    // selection is also replaced by the placeholder.
                    if (string.IsNullOrWhiteSpace(SelectedIkRating))
                    {
                        SelectedIkRating = Translation.IKRatingText;
                    }

                    // A value without a trailing "K" gets one, and Distinct then merges the two
                    // spellings: "3000" and "3000K" both end up as a single "3000K" entry. An
                    // empty or null value becomes "K".
                    ColorTemperatures = articleVm.GetAll(new GetColorTemperature())
                        .Select(x =>
                        {
                            if (!string.IsNullOrWhiteSpace(x) && x.EndsWith("K"))
                            {
                                return x;
                            }

                            return x = x + "K";
                        }).Distinct().ToList().OrderBy(x => x).ToObservable();
                    ColorTemperatures.Insert(0, Translation.ColorTemperatureText);
                    if (string.IsNullOrWhiteSpace(SelectedColorTemperature))
                    {
                        SelectedColorTemperature = Translation.ColorTemperatureText;
                    }

                    MacAdamElements = articleVm.GetAll(new GetGroupName(5)).OrderBy(x => x).ToObservable();
                    MacAdamElements.Insert(0, Translation.MacAdamText);
                    if (string.IsNullOrWhiteSpace(SelectedMacAdamElement))
                    {
                        SelectedMacAdamElement = Translation.MacAdamText;
                    }

                    // Sorted before ToString, so the order follows the index values rather than
                    // their text.
                    ColorRenderingIndecies = articleVm.GetAll(new GetColorRenderingIndex()).OrderBy(cri => cri).Select(cri => cri.ToString()).ToObservable();
                    ColorRenderingIndecies.Insert(0, Translation.ColorRenderingIndexText);
                    if (string.IsNullOrWhiteSpace(SelectedColorRenderingIndex))
                    {
                        SelectedColorRenderingIndex = Translation.ColorRenderingIndexText;
                    }

                    // Unlike the other lists, this one keeps the order in which GetAll returns the
                    // values.
                    Sensors = articleVm.GetAll(new GetIntegratedSensors()).ToObservable();
                    Sensors.Insert(0, Translation.SensorText);
                    if (string.IsNullOrWhiteSpace(SelectedSensor))
                    {
                        SelectedSensor = Translation.SensorText;
                    }

                    Temperatures = articleVm.GetAll(new GetGroupName(7)).OrderBy(x => x).ToObservable();
                    Temperatures.Insert(0, Translation.TemperatureText);
                    if (string.IsNullOrWhiteSpace(SelectedTemperature))
                    {
                        SelectedTemperature = Translation.TemperatureText;
                    }

                    DClassifications = articleVm.GetAll(new GetGroupName(8)).OrderBy(x => x).ToObservable();
                    DClassifications.Insert(0, Translation.DClassificationText);
                    if (string.IsNullOrWhiteSpace(SelectedDClassification))
                    {
                        SelectedDClassification = Translation.DClassificationText;
                    }
                    #endregion
                }
                // Null when the load produced no rows.
                SelectedArticle = Articles.FirstOrDefault();
                // Re-enabled only after every list and selection is in place, so user changes from
                // now on trigger searches.
                _articlesCanBeFiltered = true;
            }
        }

        /// <summary>
        /// Set by each key press and cleared by every StartSearch. A pending delayed check searches
        /// only if the flag is still set.
        /// </summary>
        private bool _delayRunning;
        /// <summary>
        /// Always filters the full article set from the database service rather than the current
        /// rows, so loosening a filter brings hidden articles back.
        /// </summary>
        public void StartSearch()
        {
            _delayRunning = false;
            FilterArticles(_databaseAccessService.Articles.Values);
        }

        /// <summary>
        /// Return searches at once, which clears the flag, so the check one second later does
        /// nothing unless another key press has set the flag again. For any other key the flag
        /// stays set, and one second after the press that check runs the search; for example, a
        /// single key press at 0 s with no further input searches at 1 s.
        /// </summary>
        public async void TextboxKeyPressed(KeyEventArgs args)
        {
            _delayRunning = true;
            if (args != null && args.Key == Key.Return)
            {
                StartSearch();
            }

            await Task.Delay(1000);
            if (_delayRunning)
            {
                StartSearch();
            }
        }
        /// <summary>
        /// Starts from a base specification on the two text inputs and adds one And clause for each
        /// drop-down whose selection differs from its placeholder, so an article must satisfy every
        /// clause. For example, with only "3000K" chosen and empty text boxes, the chain is the
        /// base test plus ColorTemperatureSpecification("3000").
        /// </summary>
        private void FilterArticles(IEnumerable<Article> articles)
        {
            // The family test needs at least one element in "Group1" whose name contains the text,
            // so an article whose group has no elements fails it even when the input is empty.
            ISpecification<Article> speccs = new ExpressionSpecification<Article>(a => a.Number.ToLower().Contains(ArticleNumberTextInput.ToLower()))
                .Expression(a => a.Groups["Group1"].Elements.Values.Any(g => g.Name.ToLower().Contains(ProductFamilyTextInput.ToLower())));
            #region Specifications
            if (!SelectedMountingType.Equals(Translation.MountingTypeText))
            {
                speccs = speccs.And(new MountingTypeSpecification(SelectedMountingType));
            }

            if (!SelectedAssortment.Equals(Translation.AssortmentText))
            {
                speccs = speccs.And(new GroupNameSpecification(2, SelectedAssortment));
            }

            if (!SelectedDimmingOption.Equals(Translation.DimmingText))
            {
                speccs = speccs.And(new GroupNameSpecification(4, SelectedDimmingOption));
            }

            if (!SelectedLightDistribution.Equals(Translation.LightdistributionText))
            {
                speccs = speccs.And(new DcLightDistributionSpecification(SelectedLightDistribution));
            }

            if (!SelectedProtectionClass.Equals(Translation.ProtectionClassText))
            {
                speccs = speccs.And(new ProtectionSpecification(SelectedProtectionClass));
            }

            if (!SelectedIkRating.Equals(Translation.IKRatingText))
            {
                // The IK rating and sensor clauses compare exact text, so the selection must equal
                // the stored value character for character.
                speccs = speccs.And(new ExpressionSpecification<Article>(a => a.IkRating == SelectedIkRating));
            }

            if (!SelectedColorTemperature.Equals(Translation.ColorTemperatureText))
            {
                // Removes the "K" that LoadArticles appended for display before matching.
                speccs = speccs.And(new ColorTemperatureSpecification(SelectedColorTemperature.Replace("K", string.Empty)));
            }

            if (!SelectedMacAdamElement.Equals(Translation.MacAdamText))
            {
                speccs = speccs.And(new GroupNameSpecification(5, SelectedMacAdamElement));
            }

            if (!SelectedColorRenderingIndex.Equals(Translation.ColorRenderingIndexText))
            {
                // Turns the displayed text back into the integer the specification takes.
                speccs = speccs.And(new ColorIndexSpecification(int.Parse(SelectedColorRenderingIndex)));
            }

            if (!SelectedSensor.Equals(Translation.SensorText))
            {
                speccs = speccs.And(new ExpressionSpecification<Article>(a => a.IntegratedSensors.Any(s => s.Value == SelectedSensor)));
            }

            if (!SelectedTemperature.Equals(Translation.TemperatureText))
            {
                speccs = speccs.And(new GroupNameSpecification(7, SelectedTemperature));
            }

            if (!SelectedDClassification.Equals(Translation.DClassificationText))
            {
                speccs = speccs.And(new GroupNameSpecification(8, SelectedDClassification));
            }
            #endregion

            // Passing the result to LoadArticles rebuilds the rows and narrows every option list
            // to values found in the filtered articles.
            var filtered = articles.Where(article => speccs.IsSatisfiedBy(article)).ToList();
            LoadArticles(filtered);
        }

        /// <summary>
        /// Clears the text inputs and puts every drop-down back on its placeholder with searching
        /// turned off, so the twelve assignments start no search, then reloads the full article set
        /// once.
        /// </summary>
        public void Reset()
        {
            ProductFamilyTextInput = string.Empty;
            ArticleNumberTextInput = string.Empty;

            _articlesCanBeFiltered = false;
            SelectedMountingType = Translation.MountingTypeText;
            SelectedAssortment = Translation.AssortmentText;
            SelectedDimmingOption = Translation.DimmingText;
            SelectedLightDistribution = Translation.LightdistributionText;
            SelectedProtectionClass = Translation.ProtectionClassText;
            SelectedIkRating = Translation.IKRatingText;
            SelectedColorTemperature = Translation.ColorTemperatureText;
            SelectedMacAdamElement = Translation.MacAdamText;
            SelectedColorRenderingIndex = Translation.ColorRenderingIndexText;
            SelectedSensor = Translation.SensorText;
            SelectedTemperature = Translation.TemperatureText;
            SelectedDClassification = Translation.DClassificationText;
            _articlesCanBeFiltered = true;

            // LoadArticles turns the flag off and on again itself, so setting it to true just
            // before has no effect on this call.
            LoadArticles(_databaseAccessService.Articles.Values);
        }

        public void HomeButton()
        {
            // Publishes a navigation request that carries this view model as its sender.
            _eventAggregator.Publish(new HomeButtonClickedEvent(this));
        }

        /// <summary>
        /// Updates the preview from the first LuminaireModel among the newly selected items. A pure
        /// deselection, or added items of another type, leaves the preview unchanged.
        /// </summary>
        public void ArticleSelectionChanged(SelectionChangedEventArgs args)
        {
            if (args.AddedItems.Count > 0)
            {
                var article = args.AddedItems.OfType<LuminaireModel>().FirstOrDefault();
                if (article != null)
                {
                    ImageId = article.RxArticle.Picture;
                    LdcId = article.RxArticle.Ldc;
                    ArticleDescription = article.Description;
                }
            }
        }

        public void ShowOnArticlePage()
        {
            // The family sent is the value of the first element of the article's "Group1" group;
            // nothing is sent when the result list is empty and no article is selected.
            if (SelectedArticle == null) { return; }
            // First() requires that group to hold at least one element.
            _eventAggregator.Publish(new ProductAndFamilySelectedEvent(this, SelectedArticle.Name, SelectedArticle.RxArticle.Groups["Group1"].Elements.First().Value, SelectedArticle.Id));
        }

        /// <summary>
        /// Returns when nothing is selected. Otherwise it fetches the ULD-ready form of the
        /// selected article by its id inside a connection scope and hands it to ULDEngine, which
        /// creates the ULD and sends it to the project before the scope closes.
        /// </summary>
        public void SendToRalneren()
        {
            if (SelectedArticle == null) { return; }
            using (var s = new DbaConnectionScope(_databaseAccessService.Dba))
            {
                var dbaArticle = s.Dba.GetUldReadyLuminaire(SelectedArticle.Id, 0);
                ULDEngine.CreateULDAndSendToProject(dbaArticle, false);
            }
        }

        /// <summary>
        /// Caliburn.Micro ties this to SendToRalneren by name, so the action is enabled only while
        /// the design tool runs.
        /// </summary>
        public bool CanSendToRalneren => _ralnerenService.IsRalnerenRunning;

        /// <summary>
        /// Opens a save dialog whose default name is the article number, or empty when the number
        /// is null. Only a true result leads to export; false and null both skip it. The luminaire
        /// is fetched and saved inside one connection scope.
        /// </summary>
        public void ExportUld()
        {
            if (SelectedArticle == null) { return; }
            var saveFileDialog = new SaveFileDialog
            {
                FileName = SelectedArticle.Number ?? string.Empty,
                AddExtension = true,
                Filter = "ULD file (*.uld)|*.uld"
            };
            bool? success = saveFileDialog.ShowDialog();

            if (success == true)
            {
                using (var s = new DbaConnectionScope(_databaseAccessService.Dba))
                {
                    var dbaArticle = s.Dba.GetUldReadyLuminaire(SelectedArticle.Id, 0);
                    _databaseAccessService.SaveAsUld(dbaArticle, saveFileDialog.FileName);
                }
            }
        }
    }

}
