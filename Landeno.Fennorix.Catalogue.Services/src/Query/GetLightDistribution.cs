/*
 * Flattens every article's LumDistType entries into one sequence sorted by default ordering,
 * keeping duplicates; nothing runs until it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public class GetLightDistribution : IQuery<Article>
    {
        #region Implementation of IQuery<Article>

        public IEnumerable<object> FindAll( IEnumerable<Article> dataContext )
        {
            return dataContext.SelectMany( x => x.LumDistType ).OrderBy( x => x );
        }

        #endregion
    }
}
