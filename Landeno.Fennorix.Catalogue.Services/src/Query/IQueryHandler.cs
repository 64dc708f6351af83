/*
 * Holds a settable TEntity sequence and runs IQuery objects against it, returning the results as a
 * typed sequence, a single typed value, or joined text with an optional separator.
 */
using System.Collections.Generic;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    public interface IQueryHandler<TEntity>
    {
        IEnumerable<TEntity> DataContext { get; set; }

        IEnumerable<TResult> GetAll<TResult>(IQuery<TEntity> query);

        TResult Get<TResult>(IQuery<TEntity> query);

        string Join(IQuery<TEntity> query);

        string Join(IQuery<TEntity> query, string separator);
    }
}
