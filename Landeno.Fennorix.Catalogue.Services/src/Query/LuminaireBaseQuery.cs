using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// Luminaire query is a base query and specifes the query to be executed
   /// </summary>
   /// <seealso cref="Services.Query.IQuery{Landeno.PlugInComponents.Model.Article}" />
   public abstract class LuminaireBaseQuery : IQuery<Article>
   {
      #region Private members

      /// <summary>
      /// The aggregate function
      /// </summary>
      private AggregateFunction _aggregateFunction;

      /// <summary>
      /// The source
      /// </summary>
      private readonly Func<Article, dynamic> _source;

      #endregion

      #region Constructor

      #region Protected

      /// <summary>
      /// Initializes a new instance of the <see cref="LuminaireBaseQuery" /> class.
      /// </summary>
      /// <param name="source">Source</param>
      protected LuminaireBaseQuery(Func<Article, dynamic> source) : this(source, AggregateFunction.Equals)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="LuminaireBaseQuery" /> class.
      /// </summary>
      /// <param name="source">Source</param>
      /// <param name="aggregateFunction">Which aggregate function will be used to aggregate the results</param>
      protected LuminaireBaseQuery(Func<Article, dynamic> source, AggregateFunction aggregateFunction)
      {
         _source = source;
         _aggregateFunction = aggregateFunction;
      }

      #endregion

      #endregion Constructor

      #region Public members

      /// <summary>
      /// Finds all.
      /// </summary>
      /// <param name="dataContext">Data</param>
      /// <returns>List of objects</returns>
      public IEnumerable<dynamic> FindAll(IEnumerable<Article> dataContext)
      {
         // Any aggregate value other than Min, Max or Equals falls through to an empty list.
         switch (_aggregateFunction)
         {
            // the min or max aggregation is only usefull if all articles
            // are taken into account and the distinct values are aggregated
            case AggregateFunction.Min:
            case AggregateFunction.Max:
            {
               // The set holds doubles, so the source value must convert to double; a string
               // source such as the name fails at runtime under Min or Max.
               var hashset = new HashSet<double>();
               foreach (var article in dataContext)
               {
                  // The HashSet drops repeated values; for min and max this changes nothing but
                  // keeps the set small.
                  hashset.Add(_source(article));
               }

               // Max and Min throw on an empty set, so an empty data context is not allowed with
               // these aggregates.
               return _aggregateFunction == AggregateFunction.Max ? new List<dynamic> { hashset.Max() } : new List<dynamic> { hashset.Min() };
            }

            // In case of Equals the distinct value is applied
            case AggregateFunction.Equals:
               // Not distinct here; the handler's GetAll and Join apply Distinct afterwards.
               return dataContext.Select(_source).OrderBy(x => x);
         }
         return new List<dynamic>();
      }

      #endregion Public members
   }

   /// <summary>
   /// Specifies the <see cref="Article" /> source for querying the mouting type
   /// </summary>
   /// <seealso cref="Services.Query.LuminaireBaseQuery" />
   public class GetMountingType : LuminaireBaseQuery, IQuery<Article, string>
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetMountingType" /> class.
      /// </summary>
      public GetMountingType()
         : base(x => x.MountingTypes.FirstOrDefault()?.MountingType)
      {
      }

      #endregion
   }

   /// <summary>
   /// Specifies the <see cref="Article" /> source for querying the luminaire name
   /// </summary>
   /// <seealso cref="Services.Query.LuminaireBaseQuery" />
   public class GetLuminaireName : LuminaireBaseQuery
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLuminaireName" /> class.
      /// </summary>
      public GetLuminaireName()
         : base(x => x.Name)
      {
      }

      #endregion
   }

   /// <summary>
   /// Specifies the <see cref="Article" /> source for querying the IK rating
   /// </summary>
   /// <seealso cref="Services.Query.LuminaireBaseQuery" />
   public class GetIkRating : LuminaireBaseQuery, IQuery<Article, string>
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetIkRating" /> class.
      /// </summary>
      public GetIkRating()
         : base(x => x.IkRating)
      {
      }

      #endregion
   }
}
