using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// GetGroupName defines an name of the group (eg. family name or assortment name)
   /// </summary>
   /// <seealso cref="Services.Query.GroupQueryBase" />
   public class GetGroupName : GroupQueryBase, IQuery<Article, string>
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetGroupName" /> class.
      /// </summary>
      /// <param name="groupName">Name of the group.</param>
      public GetGroupName(string groupName)
         : base(groupName, (element) => element.Name)
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="GetGroupName"/> class.
      /// </summary>
      /// <param name="number">Group number</param>
      public GetGroupName(int number) : base(number, (element) => element.Name)
      {
      }

      #endregion

      #endregion Constructor
   }

   /// <summary>
   /// GetFamilyName defines an name of the family group
   /// </summary>
   /// <seealso cref="Services.Query.GetGroupName" />
   public class GetFamilyName : GetGroupName
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetFamilyName"/> class.
      /// </summary>
      public GetFamilyName() : base(1)
      {
      }

      #endregion
   }

   /// <summary>
   /// Assortment group, addressed by number 2, so the base query reads the key "Group2" and selects
   /// each element's name.
   /// </summary>
   public class GetAssortmentName : GetGroupName
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetAssortmentName"/> class.
      /// </summary>
      public GetAssortmentName() : base(2)
      {
      }

      #endregion
   }

   /// <summary>
   /// Gets the luminaire width.
   /// </summary>
   internal class GetLuminaireWidth
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLuminaireWidth"/> class.
      /// </summary>
      public GetLuminaireWidth()
      {
      }

      #endregion Constructor
   }
}
