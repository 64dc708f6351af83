/*
 * Drives a catalogue browsing screen of picture tiles: group elements become tiles, filtered by an
 * article specification, and picking a tile loads the next group level. Each tile records the
 * level it was built at, and SelectProductGroup uses that level to choose the next load. Each
 * drill-down publishes a breadcrumb whose action repeats the same load. The overload that takes a
 * sort number stores it and then calls the three-argument overload.
 */
using Caliburn.Micro;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Landeno.Fennorix.Catalogue.Models;
    using Landeno.Fennorix.Catalogue.Services;
    using Landeno.Fennorix.Catalogue.Services.Specifications;
    using Landeno.Fennorix.Catalogue.ViewModels.Extensions;
    using Landeno.PlugInComponents.Model;

    public partial class ProductGroupViewModel : PropertyChangedBase
    {
        readonly IDatabaseAccessService _databaseAccessService;
        readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Group level currently shown; it starts at 0 and is copied into every tile GroupAsModel
        /// builds.
        /// </summary>
        private int _currentGroup;
        private int _groupSortnumber;
        private bool _filterApplication;
        private int _applicationSortNumber;
        private IList<PictureSearchItem> _productGroups;

        public IList<PictureSearchItem> ProductGroups
        {
            get => _productGroups;
            set
            {
                _productGroups = value;
                NotifyOfPropertyChange("ProductGroups");
            } 
        }

        private string _productsHeadline;

        public string ProductsHeadline
        {
            get => _productsHeadline;
            set
            {
                _productsHeadline = value;
                NotifyOfPropertyChange("ProductsHeadline");
            }   
        }


        public ProductGroupViewModel(IDatabaseAccessService databaseAccessService, IEventAggregator eventAggregator)
        {
            _currentGroup = 0;
            _databaseAccessService = databaseAccessService;
            _eventAggregator = eventAggregator;
            // Registers this instance with the aggregator so it can receive published messages.
            _eventAggregator.Subscribe(this);
        }

        public void LoadProducts(ISpecification<Article> prefilter, int forGroupNumber, int sortnumber, string headline)
        {
            _groupSortnumber = sortnumber;
            LoadProducts(prefilter, forGroupNumber, headline);
        }

        /// <summary>
        /// Builds one tile for a group element, or returns null when no article of the element
        /// passes the prefilter.
        /// </summary>
        private PictureSearchItem GroupAsModel(GroupElement groupElement, ISpecification<Article> prefilter)
        {
            // A badge is shown when any article using this element has a Group3 element with sort
            // number 2; this ignores the prefilter.
            var isApplicationGroup = groupElement.UsedInArticles.Any(x =>
                x.Groups.ContainsKey("Group3") &&
                x.Groups["Group3"].Elements.Any(g => g.Value.SortNo == 2));

            var articles = groupElement.UsedInArticles.Select(a => (Article)a);
            // A FalseSpecification prefilter means no filtering here, so every article of the
            // element counts.
            if (prefilter.GetType() != typeof(FalseSpecification<Article>))
            {
                articles = articles.Where(a => prefilter.IsSatisfiedBy(a));
            }

            if (!articles.Any())
            {
                // Callers must allow for this null, which stands for an element with no matching
                // articles.
                return null;
            }

            var pictureId = groupElement.Picture;
            // A picture id of 0 falls back to the picture of the first matching article.
            if (pictureId == 0)
            {
                pictureId = articles.First().Picture;
            }

            return new PictureSearchItem()
            {
                Name = groupElement.Name,
                Id = groupElement.NodeId,
                ImageFileId = pictureId,
                ShowBadge = isApplicationGroup,
                CurrendGroup = _currentGroup,
                RxGroup = groupElement
            };

        }

        public void SelectProductGroup(PictureSearchItem item)
        {
            if (item.CurrendGroup == 1)
            {
                // A level-1 tile opens level 6 with no article filter, headed by the tile's name.
                Action searchAction = () =>
                    LoadProducts(
                        new FalseSpecification<Article>(),
                        6,
                        item.Name);

                _eventAggregator.Publish(new BreadcrumbAddedEvent(this, item.Name, searchAction));
                searchAction();
                
            }

            if (item.CurrendGroup == 6)
            {
                Action searchAction = () =>
                {
                    ISpecification<Article> filter = new GroupNameSpecification(6, item.Name);
                    // The lambda reads _applicationSortNumber when it runs, so replaying the
                    // breadcrumb later uses the value current at that time.
                    filter = filter.And(new GroupSortNumberSpecification(9, _applicationSortNumber));

                    LoadProducts(filter, 1, item.Name);

                    
                };

                _eventAggregator.Publish(new BreadcrumbAddedEvent(this, item.Name, searchAction));
                
                searchAction();
                
                
            }

            // This check repeats the one above, so a level-1 tile also announces its product
            // family after its load.
            if (item.CurrendGroup == 1)
            {
                _eventAggregator.Publish(new ProductFamilySelectedEvent(this, item.Name, item.RxGroup));
            }


        }


    }
}
