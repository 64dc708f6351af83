/*
 * Drives the main window: it builds a row of navigation tabs, tracks which child view model is
 * shown through CurrentViewModel, and reacts to navigation events from the event aggregator. The
 * constructor creates five category tabs that all show the shared picture search view model, each
 * with a filter callback taken from it, plus one technical search tab without a callback.
 * Selecting a tab through LoadTabViewModel clears every tab's highlight, marks the chosen one,
 * swaps CurrentViewModel and then runs the tab's callback. Home, product-and-family and search
 * events switch CurrentViewModel back to the picture or the technical search view model.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Models;
using Landeno.Fennorix.Catalogue.Services;
using Landeno.Fennorix.Catalogue.ViewModels.Extensions;
using Landeno.Infrastructure.Logging;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public sealed class ShellViewModel : Screen, IHandle<HomeButtonClickedEvent>,
                                                 IHandle<ProductAndFamilySelectedEvent>,
                                                 IHandle<SearchSelectedEvent>
    {
        private readonly IDatabaseAccessService _databaseAccess;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILogger _logger;
        private readonly UpdateService _updateService;
        /// <summary>
        /// Backing field for CurrentViewModel, which decides which child view the shell displays.
        /// </summary>
        private PropertyChangedBase _currentViewModel;
        private readonly PictureSearchViewModel _pictureSearchViewModel;
        private readonly TechnicalSearchViewModel _technicalSearchViewModel;
        public int LanguageId { get; set; }

        public ObservableCollection<TabModel> ViewModels { get; set; }

        public PropertyChangedBase CurrentViewModel
        {
            get { return _currentViewModel; }
            // Raises the change notification on every assignment, even when the same instance is
            // set again.
            set
            {
                _currentViewModel = value;
                NotifyOfPropertyChange(() => CurrentViewModel);
            }
        }

        public string AboutText
        {
            // Read from Translation on each get, with no change notification.
            get { return Translation.AboutText; }
        }

        public string UpdateText
        {
            get { return Translation.UpdateButtonText; }
        }

        /// <summary>
        /// The fields are assigned before the tabs are built because AddEntryPoint reads
        /// _pictureSearchViewModel and _technicalSearchViewModel.
        /// </summary>
        public ShellViewModel(IInternalisation internalisation,
            UpdateService updateService, ILoggerFactory loggerFactory,
            IDatabaseAccessService databaseAccess, IEventAggregator eventAggregator,
            PictureSearchViewModel pictureSearchViewModel, TechnicalSearchViewModel searchViewModel)
        {
            _updateService = updateService;
            _databaseAccess = databaseAccess;
            _eventAggregator = eventAggregator;
            _pictureSearchViewModel = pictureSearchViewModel;
            _logger = loggerFactory.CreateForType<ShellViewModel>();
            ViewModels = new ObservableCollection<TabModel>();
            DisplayName = Configuration.ManufacturerName;
            LanguageId = internalisation.LanguageId;
            _technicalSearchViewModel = searchViewModel;

            // ShowOnlyInterior is passed as a method group, not called here; it runs only when
            // this tab is selected.
            AddEntryPoint(Translation.IndoorText.ToUpper(), _pictureSearchViewModel,
                _pictureSearchViewModel.ShowOnlyInterior, "\\Resources\\Navigation\\interior.png");
            AddEntryPoint(Translation.SpotAndDownlightText.ToUpper(), _pictureSearchViewModel,
                _pictureSearchViewModel.ShowOnlySpotAndDownlights, "\\Resources\\Navigation\\spotlight.png");
            AddEntryPoint(Translation.IndustryText.ToUpper(), _pictureSearchViewModel,
                _pictureSearchViewModel.ShowOnlyIndustry, "\\Resources\\Navigation\\industri.png");
            AddEntryPoint(Translation.OutdoorText.ToUpper(), _pictureSearchViewModel,
                _pictureSearchViewModel.ShowOnlyOutdoor, "\\Resources\\Navigation\\exterior.png");
        
            AddEntryPoint(Translation.EmergencyLightingText.ToUpper(), _pictureSearchViewModel, _pictureSearchViewModel.ShowOnlyEmergencyLighting,
                "\\Resources\\Navigation\\nodbelysning.png");
            // Uses the overload without a callback, so selecting this tab only switches the view.
            AddEntryPoint(Translation.TechnicalSearch.ToUpper(), _technicalSearchViewModel, "\\Resources\\Navigation\\sok.png");


            // Registers the three Handle methods below; navigation events published before this
            // line are not received.
            _eventAggregator.Subscribe(this);
            // The picture search view is shown at start-up, although no tab is marked activated
            // yet.
            CurrentViewModel = _pictureSearchViewModel;
        }

       

        public void UpdateButton()
        {
            // A failure to launch the updater is logged and swallowed, so the shell keeps running.
            try
            {
                _updateService.StartUpdater();
            }
            catch (Exception e)
            {
                _logger.Error(e, "Could not start the update proccess");
            }
        }

        private void AddEntryPoint(string name, PropertyChangedBase viewModel, string tabImageUrl)
        {
            var tabModel = new TabModel
            {
                DisplayName = name,
                ViewModel = viewModel,
                TabImageUrl = tabImageUrl,
            };
            ViewModels.Add(tabModel);
        }

        /// <summary>
        /// A tab built this way has no ViewModel, so selecting it leaves the current view and the
        /// tab highlights unchanged and only runs the callback.
        /// </summary>
        private void AddEntryPoint(string name, Action callback, string tabImageUrl)
        {
            ViewModels.Add(new TabModel
            {
                DisplayName = name,
                TabImageUrl = tabImageUrl,
                Predicate = callback
            });
        }

        private void AddEntryPoint(string name, PropertyChangedBase viewModel , Action callback, string tabImageUrl)
        {
            ViewModels.Add(new TabModel
            {
                DisplayName = name, ViewModel = viewModel,  TabImageUrl = tabImageUrl,Predicate = callback, 
            });
        }

        public void LoadTabViewModel(object obj)
        {
            // obj comes from the view's binding; anything other than a TabModel, null included, is
            // logged and ignored.
            var selectedTab = obj as TabModel;
            if (selectedTab == null)
            {
                _logger.Error("no viewmodel have been found for the selected tab item");
                return;
            }

            if (selectedTab.ViewModel != null)
            {
                // All tabs are cleared before the chosen one is set, so only one tab stays
                // highlighted.
                foreach (var viewModel in ViewModels)
                {
                    viewModel.IsActivated = false;
                }
                selectedTab.IsActivated = true;
                CurrentViewModel = selectedTab.ViewModel;
                selectedTab.IsTopLevel = true;
            }

            // Runs after the view switch, so for a picture search tab the filter applies to the
            // view model just made current; a tab without a callback is skipped.
            selectedTab.Predicate?.Invoke();
        }

        public void LogoClicked()
        {
            Process.Start("https://www.lighting-supplier.example/");
        }

        public void AboutButton()
        {
            // The about button opens the same page as the logo.
            LogoClicked();
        }

        public void OnWindowClose(object closeEventArgs)
        {
            // Releases the update service when the window closes; the event argument is not used.
            _updateService.Dispose();
        }

        #region Implementation of IHandle<HomeButtonClickedEvent>

        public void Handle(HomeButtonClickedEvent message)
        {
            // Every tab loses its highlight, whichever view model sent the event.
            foreach (TabModel viewModel in ViewModels)
            {
                viewModel.IsActivated = false;
            }

            // Only a home click from technical search switches back to picture search and resets
            // it; otherwise the current view stays.
            if (message.Sender is TechnicalSearchViewModel)
            {
                CurrentViewModel = _pictureSearchViewModel;
                _pictureSearchViewModel.ShowPopularProducts();
                // A fresh breadcrumb list is assigned before the home crumb is added, so the trail
                // restarts with just the home entry.
                _pictureSearchViewModel.Breadcrumbs = new ObservableCollection<BreadcrumbModel>();
                _pictureSearchViewModel.AddHomeBreadcrumb();
            }
        }

        #endregion

        #region Implementation of IHandle<ProductAndFamilySelectedEvent>

        public void Handle(ProductAndFamilySelectedEvent message)
        {
            // Any product or family selection brings back the picture search view; the message
            // contents are not read.
            CurrentViewModel = _pictureSearchViewModel;
        }

        #endregion

        #region Implementation of IHandle<SearchSelectedEvent>

        public void Handle(SearchSelectedEvent message)
        {
            CurrentViewModel = _technicalSearchViewModel;
        }

        #endregion
    }
}
