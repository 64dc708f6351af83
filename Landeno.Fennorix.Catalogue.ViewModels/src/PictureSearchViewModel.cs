/*
 * Hosts picture-based product browsing. It switches ActiveViewModel between the product group and
 * product family view models and keeps a breadcrumb trail. Breadcrumbs are added by publishing
 * BreadcrumbAddedEvent, which this class handles itself, so the trail grows only through the event
 * aggregator. Each category method resets the trail to Home plus its own crumb and passes itself
 * as that crumb's action, so clicking the crumb reruns the category load. Family selection events
 * switch the view to the family view model and load the chosen group.
 */
using System;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Landeno.Fennorix.Catalogue.Localisation;
using Landeno.Fennorix.Catalogue.Models;
using Landeno.Fennorix.Catalogue.Services;
using Landeno.Fennorix.Catalogue.Services.Specifications;
using Landeno.Fennorix.Catalogue.ViewModels.Extensions;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public  class PictureSearchViewModel : PropertyChangedBase,
                                          IHandle<BreadcrumbAddedEvent>,
                                          IHandle<ProductFamilySelectedEvent>,
                                          IHandle<ProductAndFamilySelectedEvent>
    {
        public PropertyChangedBase      ActiveViewModel { get { return _activeViewModel; } set {_activeViewModel = value; NotifyOfPropertyChange(@"ActiveViewModel"); } }
        public ObservableCollection<BreadcrumbModel> Breadcrumbs { get { return _breadcrumbs; }  set { _breadcrumbs = value; NotifyOfPropertyChange(@"Breadcrumbs"); }  }

        private ObservableCollection<BreadcrumbModel> _breadcrumbs;
        private PropertyChangedBase                   _activeViewModel;

        private readonly ProductGroupViewModel  _productGroupViewModel;
        private readonly ProductFamilyViewModel _productFamilyViewModel;
        private readonly IEventAggregator       _eventAggregator;

        public PictureSearchViewModel(ProductGroupViewModel productGroupViewModel, ProductFamilyViewModel productFamilyViewModel, IEventAggregator eventAggregator)
        {
            _productGroupViewModel  = productGroupViewModel;
            _productFamilyViewModel = productFamilyViewModel;
            _eventAggregator        = eventAggregator;
            // Subscribing before the home crumb is added is needed, or the first
            // BreadcrumbAddedEvent would not reach Handle.
            _eventAggregator.Subscribe(this);

            // The collection must exist before the handler appends to it.
            Breadcrumbs   = new ObservableCollection<BreadcrumbModel>();
            
            AddHomeBreadcrumb();

            ShowPopularProducts();
        }
        public void ShowPopularProducts()
        { 

            _productGroupViewModel.LoadProducts(new GroupSortNumberSpecification(3), 1, Translation.PopularProducts);
            ActiveViewModel = _productGroupViewModel;
        }

        public void AddHomeBreadcrumb()
        {
            AddBreadcrumb(Translation.HomeText, ShowPopularProducts);
        }

        public void ShowOnlyInterior()
        {
            // Each category method follows the same order: new empty trail, Home crumb, category
            // crumb, then load the group view and show it.
            Breadcrumbs = new ObservableCollection<BreadcrumbModel>();

            AddHomeBreadcrumb();

            AddBreadcrumb(Translation.IndoorText, ShowOnlyInterior);


            _productGroupViewModel.LoadProducts(new IsIndoorLuminaireSpecification(), 6, Translation.IndoorText);
            ActiveViewModel = _productGroupViewModel;
        }
        public void ShowOnlyIndustry()
        {
            Breadcrumbs = new ObservableCollection<BreadcrumbModel>();

            AddHomeBreadcrumb();

            AddBreadcrumb(Translation.IndustryText, ShowOnlyIndustry);


            _productGroupViewModel.LoadProducts(new IsIndustryLuminaireSpecification(), 6, Translation.IndustryText);
            ActiveViewModel = _productGroupViewModel;
        }
        public void ShowOnlyOutdoor()
        {
            Breadcrumbs = new ObservableCollection<BreadcrumbModel>();

            AddHomeBreadcrumb();

            AddBreadcrumb(Translation.OutdoorText, ShowOnlyOutdoor);

            _productGroupViewModel.LoadProducts(new IsOutdoorLuminaireSpecification(), 6, Translation.OutdoorText);
            ActiveViewModel = _productGroupViewModel;
        }
        public void ShowOnlyEmergencyLighting()
        {
            Breadcrumbs = new ObservableCollection<BreadcrumbModel>();

            AddHomeBreadcrumb();

            AddBreadcrumb(Translation.EmergencyLightingText, ShowOnlyEmergencyLighting);

            _productGroupViewModel.LoadProducts(new IsEmergencyLightingSpecification(), 6, Translation.EmergencyLightingText);
            ActiveViewModel = _productGroupViewModel;
        }
        public void ShowOnlySpotAndDownlights()
        {
            Breadcrumbs = new ObservableCollection<BreadcrumbModel>();

            AddHomeBreadcrumb();

            AddBreadcrumb(Translation.SpotAndDownlightText, ShowOnlySpotAndDownlights);

            _productGroupViewModel.LoadProducts(new IsSpotAndDownlightSpecification(), 6, Translation.SpotAndDownlightText);
            ActiveViewModel = _productGroupViewModel;
        }

        public void BreadCrumbClicked(BreadcrumbModel model)
        {
            // The trail is rebuilt up to and including the clicked crumb, and later crumbs are
            // dropped. Equals is reference equality here, because BreadcrumbModel does not
            // override it. If the crumb is not found, the whole trail is rebuilt.
            var beforeProcessedBreadCrumbs = new ObservableCollection<BreadcrumbModel>(Breadcrumbs);
            Breadcrumbs = new ObservableCollection<BreadcrumbModel>();
            foreach (var breadcrumbModel in beforeProcessedBreadCrumbs)
            {
                if (!breadcrumbModel.Equals(model))
                {
                    AddBreadcrumb(breadcrumbModel.DisplayName, breadcrumbModel.Predicate);
                }
                else
                {
                    AddBreadcrumb(breadcrumbModel.DisplayName, breadcrumbModel.Predicate);
                    break;
                }
            }

            // For example, clicking Indoor in Home > Indoor > X first trims the trail to Home >
            // Indoor, then ShowOnlyInterior resets it again to Home > Indoor and reloads. Clicking
            // the last crumb does nothing more.
            if (!model.IsLastChild)
            {
                model.Predicate?.Invoke();
                ActiveViewModel = _productGroupViewModel;
            }

            // Home is recognised by its display text, and it also publishes
            // HomeButtonClickedEvent.
            if (model.DisplayName == Translation.HomeText)
            {
                HomeBreadcrumbClicked();
            }
        }

        private void AddBreadcrumb(String name, Action predicate)
        {
            _eventAggregator.Publish(new BreadcrumbAddedEvent(this, name, predicate));
        }
        public void HomeBreadcrumbClicked()
        {
            _eventAggregator.Publish(new HomeButtonClickedEvent(this));
        }
        
        public void Handle(BreadcrumbAddedEvent message)
        {
            // Only the newest crumb stays marked as last, so it is the only one whose click runs
            // no action.
            foreach (var breadcrumbModel in Breadcrumbs)
            {
                breadcrumbModel.IsLastChild = false;
            }

            Breadcrumbs.Add(new BreadcrumbModel
            {
                DisplayName = message.Name,
                Predicate = message.Predicate,
                IsLastChild = true
            });

            // Reassigning through the property setter raises the Breadcrumbs change notification,
            // which Add alone would not.
            Breadcrumbs = Breadcrumbs.ToObservable();
        }

        public void Handle(ProductFamilySelectedEvent message)
        {
            // The family view becomes active before its data loads.
            ActiveViewModel = _productFamilyViewModel;
            _productFamilyViewModel.LoadProductFamily(message.RxGroup);
        }

        public void Handle(ProductAndFamilySelectedEvent message)
        {
            Breadcrumbs = new ObservableCollection<BreadcrumbModel>();

            // Indexing Breadcrumbs[0] right after this relies on the published event already
            // having been handled.
            AddHomeBreadcrumb();
            
            Breadcrumbs[0].IsLastChild = false;
            
            // These two crumbs are added directly, not by event. The search crumb's action
            // publishes SearchSelectedEvent, and the group crumb has no action.
            Breadcrumbs.Add(new BreadcrumbModel
            {
                DisplayName = Translation.TechnicalSearch,
                Predicate   = () => _eventAggregator.Publish(new SearchSelectedEvent(this)),
                IsLastChild = false
            });

            Breadcrumbs.Add(new BreadcrumbModel
            {
                DisplayName = message.RxGroup.Name,
                IsLastChild = true,
            });

            ActiveViewModel = _productFamilyViewModel;

            _productFamilyViewModel.LoadProductFamily(message.RxGroup, message.ArticleNodeId);
        }
    }
}
