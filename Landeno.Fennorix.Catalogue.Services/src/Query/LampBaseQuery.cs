using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// Lamp based query
   /// </summary>
   /// <seealso cref="Services.Query.IQuery{Landeno.PlugInComponents.Model.Article}" />
   public abstract class LampBaseQuery : IQuery<Article>
   {
      #region Private members

      /// <summary>
      /// The aggregate function
      /// </summary>
      private readonly AggregateFunction _aggregateFunction;

      /// <summary>
      /// The source
      /// </summary>
      private readonly Func<Lamp, dynamic> _source;

      #endregion

      #region Constructor

      #region Protected

      /// <summary>
      /// Initializes a new instance of the <see cref="LampBaseQuery" /> class.
      /// </summary>
      /// <param name="source">Source</param>
      protected LampBaseQuery(Func<Lamp, dynamic> source) : this(source, AggregateFunction.Equals)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="LampBaseQuery" /> class.
      /// </summary>
      /// <param name="source">Source</param>
      /// <param name="aggregateFunction">Which aggregate function will be used to aggregate the results</param>
      protected LampBaseQuery(Func<Lamp, dynamic> source, AggregateFunction aggregateFunction)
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
         switch (_aggregateFunction)
         {
            // the min or max aggregation is only usefull if all lamps
            // are taken into account and the distinct values are aggregated
            case AggregateFunction.Min:
            case AggregateFunction.Max:
            {
               var hashset = new HashSet<double>();
               // All lamps of all articles form one pool, so the min or max spans the whole
               // article set.
               foreach (var lamp in dataContext.SelectMany(article => article.Lamps))
               {
                  hashset.Add(_source(lamp));
               }

               // Throws when there are no lamps at all, because Max and Min of an empty set fail.
               return _aggregateFunction == AggregateFunction.Max ? new List<dynamic> { hashset.Max() } : new List<dynamic> { hashset.Min() };
            }

            // In case of Equals the distinct value is applied
            case AggregateFunction.Equals:
               // One value per lamp, so an article with two lamps gives two entries.
               return dataContext.SelectMany(x => x.Lamps).Select(_source).OrderBy(x => x);
         }
         return new List<dynamic>();
      }

      #endregion Public members
   }

   /// <summary>
   /// Defines the lamp souce to query for lamp flux
   /// </summary>
   /// <seealso cref="Services.Query.LampBaseQuery" />
   public class GetLampFlux : LampBaseQuery
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampFlux" /> class.
      /// </summary>
      public GetLampFlux()
         : base(x => x.Flux)
      {
      }

      #endregion
   }

   /// <summary>
   /// Defines the lamp souce to query for lamp name
   /// </summary>
   /// <seealso cref="Services.Query.LampBaseQuery" />
   public class GetLampName : LampBaseQuery, IQuery<Article, string>
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampName" /> class.
      /// </summary>
      public GetLampName()
         : base(x => x.Name)
      {
      }

      #endregion
   }

   /// <summary>
   /// Defines the lamp souce to query for lamp wattage
   /// </summary>
   /// <seealso cref="Services.Query.LampBaseQuery" />
   public class GetLampWattage : LampBaseQuery, IQuery<Article, double>
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampWattage" /> class.
      /// </summary>
      public GetLampWattage()
         : base(x => x.Power)
      {
      }

      #endregion
   }

   /// <summary>
   /// Defines the lamp souce to query for lamp type
   /// </summary>
   /// <seealso cref="Services.Query.LampBaseQuery" />
   public class GetLampType : LampBaseQuery, IQuery<Article, string>
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampType" /> class.
      /// </summary>
      public GetLampType()
         : base(x => x.DCLampType)
      {
      }

      #endregion
   }

   /// <summary>
   /// Defines the lamp souce to query for color temperature
   /// </summary>
   /// <seealso cref="Services.Query.LampBaseQuery" />
   public class GetColorTemperature : LampBaseQuery, IQuery<Article, string>
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetColorTemperature" /> class.
      /// </summary>
      public GetColorTemperature()
         : base(x => x.ColorTemperature)
      {
      }

      #endregion
   }

   /// <summary>
   /// Defines the lamp souce to query for light color
   /// </summary>
   /// <seealso cref="Services.Query.LampBaseQuery" />
   public class GetLightColor : LampBaseQuery
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLightColor" /> class.
      /// </summary>
      public GetLightColor()
         : base(x => x.Color)
      {
      }

      #endregion
   }

   /// <summary>
   /// Defines the lamp souce to query for color rendering index
   /// </summary>
   /// <seealso cref="Services.Query.LampBaseQuery" />
   public class GetColorRenderingIndex : LampBaseQuery, IQuery<Article, int>
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetColorRenderingIndex" /> class.
      /// </summary>
      public GetColorRenderingIndex()
         : base(x => x.ColorIndex)
      {
      }

      #endregion
   }

   /// <summary>
   /// Defines the lamp souce to query for lamp socket
   /// </summary>
   /// <seealso cref="Services.Query.LampBaseQuery" />
   public class GetLampSocket : LampBaseQuery
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampSocket" /> class.
      /// </summary>
      public GetLampSocket()
         : base(x => x.Socket)
      {
      }

      #endregion
   }
}
