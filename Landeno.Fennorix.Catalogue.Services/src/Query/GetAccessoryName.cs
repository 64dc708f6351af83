/*
 * Yields one empty string per article, keeping the output aligned with the input; no accessory
 * data is read.
 */
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public class GetAccessoryName : IQuery<Article>
    {
        #region Implementation of IQuery<Article>

        public IEnumerable<object> FindAll( IEnumerable<Article> dataContext )
        {
            return dataContext.Select( x => string.Empty );
        }

        #endregion
    }
}
