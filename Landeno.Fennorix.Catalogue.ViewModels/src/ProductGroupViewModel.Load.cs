using System.Collections.Generic;
using System.Linq;
using Landeno.Fennorix.Catalogue.Models;
using Landeno.Fennorix.Catalogue.Services.Specifications;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.ViewModels
{
    public partial class ProductGroupViewModel
    {
        /// <summary>
        /// Shows one tile per element of group "Group" + forGroupNumber that has an article passing
        /// the prefilter, ordered by sort number and name; a FalseSpecification lets every article
        /// pass.
        /// </summary>
        public void LoadProducts(ISpecification<Article> prefilter, int forGroupNumber, string headline)
        {
            _currentGroup = forGroupNumber;

            ProductGroups = _databaseAccessService.Groups.TryGetValue("Group" + forGroupNumber, out var group)
                ? group.Elements.Values
                    .OrderBy(element => element.SortNo)
                    .ThenBy(element => element.Name)
                    .Select(element => GroupAsModel(element, prefilter))
                    .Where(item => item != null)
                    .ToList()
                : new List<PictureSearchItem>();

            ProductsHeadline = headline;
        }
    }
}
