using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// Get product picture of the store
   /// </summary>
   /// <seealso cref="Services.Query.IQuery{Landeno.PlugInComponents.Model.Article}" />
   public class GetProductPicture : IQuery<Article>, IQuery<GroupElement>
   {
      #region Public members

      /// <summary>
      /// Find all method
      /// </summary>
      /// <param name="dataContext">Data context</param>
      /// <returns>IEnumerable dynamic</returns>
      public IEnumerable<dynamic> FindAll(IEnumerable<GroupElement> dataContext)
      {
         // Prefers the element's own picture; falls back to the first using article's picture; 0
         // means none.
         return dataContext.Select<GroupElement, dynamic>(groupElement =>
            {
               int picture = 0;
               // Zero or negative picture ids count as missing.
               if (groupElement.Picture > 0)
               {
                  picture = groupElement.Picture;
               }
               else if (groupElement.UsedInArticles != null
                        && groupElement.UsedInArticles.Any())
               {
                  picture = groupElement.UsedInArticles.First().Picture;
               }

               return picture;
            }
         ).Distinct();
      }

      /// <summary>
      /// Find all method
      /// </summary>
      /// <param name="dataContext">Data context</param>
      /// <returns>IEnumerable dynamic</returns>
      public IEnumerable<dynamic> FindAll(IEnumerable<Article> dataContext)
      {
         // Distinct picture ids of the articles, in first seen order.
         return dataContext.Select<Article, dynamic>(article => article.Picture).Distinct();
      }

      #endregion Public members
   }
}
