using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// Query handler base
   /// </summary>
   /// <typeparam name="TEntity">Entity type</typeparam>
   /// <seealso cref="Services.Query.IQueryHandler{`0}" />
   public abstract class QueryHandlerBase<TEntity> : IQueryHandler<TEntity>
   {
      #region Public members

      /// <summary>
      /// Gets or sets the data context.
      /// </summary>
      /// <value>The data context.</value>
      public IEnumerable<TEntity> DataContext
      {
         get;
         set;
      }

      #endregion Public members

      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="QueryHandlerBase{TEntity}" /> class.
      /// </summary>
      /// <param name="dataContext">Data context</param>
      protected QueryHandlerBase(IEnumerable<TEntity> dataContext)
      {
         DataContext = dataContext;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="QueryHandlerBase{TEntity}" /> class.
      /// <param name="dataContext">Data context.</param>
      /// </summary>
      protected QueryHandlerBase(TEntity dataContext)
      {
         // A single entity is wrapped in a one element collection so all queries can enumerate it.
         DataContext = new ConcurrentBag<TEntity>() { dataContext };
      }

      #endregion Constructor

      #region Public members

      /// <summary>
      /// Gets all.
      /// </summary>
      /// <typeparam name="TResult">Result type</typeparam>
      /// <param name="query">Query</param>
      /// <returns>IEnumerable TResult</returns>
      public IEnumerable<TResult> GetAll<TResult>(IQuery<TEntity> query)
      {
         // The distinct call is nessecary, if there are more than one
         // Assortment for one packungskomponente row, e.g. "DN400C8-VM-2     AR,AS"
       return query.FindAll(DataContext).Distinct().Select(value => (TResult)value);
      }

      /// <summary>
      /// Gets the first value of the query.
      /// </summary>
      /// <typeparam name="TResult">Result type</typeparam>
      /// <param name="query">Query</param>
      /// <returns>TResult value</returns>
      public TResult Get<TResult>(IQuery<TEntity> query)
      {
         // Returns default when the query yields nothing, also for a value type such as int.
         var first = query.FindAll(DataContext).FirstOrDefault();
         return first == null ? default(TResult) : (TResult)first;
      }

      /// <summary>
      /// Joins the specified query.
      /// </summary>
      /// <param name="query">Query</param>
      /// <returns>joined values as string</returns>
      public string Join(IQuery<TEntity> query)
      {
         return Join(query, ",");
      }

      /// <summary>
      /// Joins the specified query.
      /// </summary>
      /// <param name="query">Query</param>
      /// <param name="separator">Separator char used to join values e.g. ';', ',' ...</param>
      /// <returns>joined values as string</returns>
      public string Join(IQuery<TEntity> query, string separator)
      {
         // Distinct again here, because the Equals queries do not remove duplicates themselves.
         var result = query.FindAll(DataContext).Distinct();

         // ConcurrentBag enumerates in an order that is not the insertion order, so the joined
         // text need not follow the query's sort.
         var stringList = new ConcurrentBag<string>();
         foreach (var value in result)
         {
            stringList.Add(Convert.ToString(value, CultureInfo.CurrentCulture));
         }

         // The aggregate places each new item before the previous text, so values "a", "b" become
         // "b, a"; a space always follows the separator.
         return stringList.Any() ?
              stringList.Aggregate((a, b) => $"{b}{separator} {a}") : string.Empty;
      }

      #endregion Public members
   }
}
