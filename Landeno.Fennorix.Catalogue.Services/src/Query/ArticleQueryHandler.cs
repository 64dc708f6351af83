/*
 * Specializes the generic query handler base for Article data, passing either a sequence of
 * articles or a single article through.
 */
using System.Collections.Generic;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public class ArticleQueryHandler : QueryHandlerBase<Article>
    {
        public ArticleQueryHandler(IEnumerable<Article> dataContext)
            : base(dataContext) { }

        public ArticleQueryHandler(Article dataContext)
            : base(dataContext) { }
    }
}
