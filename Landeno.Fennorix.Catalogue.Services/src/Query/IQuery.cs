/*
 * Produces a sequence of untyped objects from a sequence of TEntity data.
 */
using System.Collections.Generic;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public interface IQuery<in TEntity>
    {
        IEnumerable<object> FindAll(IEnumerable<TEntity> dataContext);
    }
}
