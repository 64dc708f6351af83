/*
 * Collects the Value of every integrated sensor across the articles into one list, skipping
 * articles whose sensor collection is null or empty. Duplicates are kept, and the list is built at
 * once rather than lazily.
 */
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    /// <summary>
    ///   Holt alle vorhandenen LumSearchAttribut - Typen
    /// </summary>
    public class GetIntegratedSensors : IQuery<Article, string>
    {
        #region Implementation of IQuery<Article>

        public IEnumerable<object> FindAll(IEnumerable<Article> dataContext)
        {
            return dataContext.Where(a => a.IntegratedSensors != null && a.IntegratedSensors.Any())
                              .SelectMany(article => article.IntegratedSensors)
                              .Select(sensor => sensor.Value)
                              .ToList();
        }

        #endregion
    }
}
