using System.Collections.Generic;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
    /// <summary>
    /// Get and GetAll in the form the view models call them: the result type is the one the query
    /// declares.
    /// </summary>
    public static class QueryHandlerExtensions
    {
        public static TResult Get<TEntity, TResult>(this IQueryHandler<TEntity> handler, IQuery<TEntity, TResult> query)
        {
            return handler.Get<TResult>(query);
        }

        public static IEnumerable<TResult> GetAll<TEntity, TResult>(this IQueryHandler<TEntity> handler, IQuery<TEntity, TResult> query)
        {
            return handler.GetAll<TResult>(query);
        }
    }
}
