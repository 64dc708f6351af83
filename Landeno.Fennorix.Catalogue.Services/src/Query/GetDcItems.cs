/*
 * Gathers the values of one classification list across a set of articles and sorts them; each
 * subclass chooses the list by handing a selector to the base constructor, which FindAll then
 * applies to every article.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    /// <summary>
    /// The values of one catalogue classification list of the articles, sorted; duplicates are
    /// left to the handler.
    /// </summary>
    public abstract class DcItemQuery : IQuery<Article, string>
    {
        private readonly Func<Article, List<DcItem>> _source;

        protected DcItemQuery(Func<Article, List<DcItem>> source)
        {
            _source = source;
        }

        public IEnumerable<object> FindAll(IEnumerable<Article> dataContext)
        {
            // An article whose list is null adds nothing instead of throwing, and duplicate values
            // are kept in the sorted result.
            return dataContext.SelectMany(a => _source(a) ?? new List<DcItem>()).Select(d => d.Value).OrderBy(v => v);
        }
    }

    public class GetDcLightDistribution : DcItemQuery
    {
        public GetDcLightDistribution() : base(a => a.DCLightDistribution) { }
    }

    public class GetProtection : DcItemQuery
    {
        public GetProtection() : base(a => a.DCProtection) { }
    }
}
