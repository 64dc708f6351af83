using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// Specifies the <see cref="Article"></see> grouping oder by sortNo and defines the select of uniq values
   /// </summary>
   /// <seealso cref="Services.Query.IQuery{Landeno.PlugInComponents.Model.Article}" />
   public abstract class GroupQueryBase : IQuery<Article>, IQuery<GroupElement>
   {
      #region Private members

      /// <summary>
      /// The source
      /// </summary>
      private readonly Func<GroupElement, dynamic> _source;

      /// <summary>
      /// The group identifier
      /// </summary>
      private readonly string _groupIdentifier;

      #endregion

      #region Constructor

      #region Protected

      /// <summary>
      /// Initializes a new instance of the <see cref="GroupQueryBase" /> class.
      /// </summary>
      /// <param name="groupName">Group name</param>
      /// <param name="source">Source</param>
      protected GroupQueryBase(string groupName, Func<GroupElement, dynamic> source)
      {
         // A named group is used as the key unchanged, while a number is prefixed as "Group" plus
         // number.
         _groupIdentifier = groupName;
         _source = source;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="GroupQueryBase" /> class.
      /// </summary>
      /// <param name="number">Group number</param>
      /// <param name="source">Source</param>
      protected GroupQueryBase(int number, Func<GroupElement, dynamic> source)
      {
         _groupIdentifier = "Group" + number;
         _source = source;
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
         // Articles lacking the group contribute nothing instead of throwing on the missing key.
         return dataContext
            .SelectMany(a =>
               a.Groups.ContainsKey(_groupIdentifier)
                  ? (IEnumerable<GroupElement>)a.Groups[_groupIdentifier].Elements.Values
                  : new List<GroupElement>())
            .OrderBy(g => g.SortNo)
            .ThenBy(g => g.Name)
            .Select(_source)
            .Distinct();
      }

      /// <summary>
      /// Finds all.
      /// </summary>.
      /// <param name="dataContext">Data</param>
      /// <returns>List of objects</returns>
      public IEnumerable<dynamic> FindAll(IEnumerable<GroupElement> dataContext)
      {
         // No ordering here; the elements keep their input order, only duplicates are removed.
         return
            dataContext.Select(_source).Distinct();
      }

      #endregion Public members
   }
}
