using System.Collections.Generic;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// Group query
   /// </summary>
   /// <seealso cref="Landeno.Fennorix.Catalogue.Services.Query.QueryHandlerBase&lt;Landeno.PlugInComponents.Model.GroupElement&gt;" />
   public class GroupQueryHandler : QueryHandlerBase<GroupElement>
   {
      #region Constructor

      #region Public


      /// <summary>
      /// Initializes a new instance of the <see cref="GroupQueryHandler"/> class.
      /// </summary>
      /// <param name="dataContext">Datacontext.</param>
      public GroupQueryHandler(IEnumerable<GroupElement> dataContext)
         : base(dataContext)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="GroupQueryHandler"/> class.
      /// </summary>
      /// <param name="dataContext">Datacontext.</param>
      public GroupQueryHandler(GroupElement dataContext)
         : base(dataContext)
      {
      }

      #endregion

      #endregion Constructor
   }
}
