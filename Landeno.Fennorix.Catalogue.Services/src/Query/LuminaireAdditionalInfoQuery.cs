using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// General query for additional info
   /// </summary>
   /// <seealso cref="Services.Query.IQuery{Landeno.PlugInComponents.Model.Article}" />
   public abstract class LuminaireAdditionalInfoBaseQuery : IQuery<Article>
   {
      #region Private members

      /// <summary>
      /// The informatio identifier
      /// </summary>
      private string _identifier;

      #endregion

      #region Constructor

      #region Protected

      /// <summary>
      /// Initializes a new instance of the <see cref="LuminaireAdditionalInfoBaseQuery" /> class.
      /// </summary>
      /// <param name="fileType">Any value of the <see cref="AdditionalInfoType"/></param>
      /// <param name="infoNumber">Additional information number</param>
      protected LuminaireAdditionalInfoBaseQuery(string fileType, int infoNumber)
      {
         // Same key format as the lamp query, e.g. "AdditionalPdf" is not produced; the constant
         // gives "AdditionalPDF2" for number 2.
         _identifier = fileType + infoNumber;
      }

      #endregion

      #endregion Constructor

      #region Public members

      /// <summary>
      /// Finds all.
      /// </summary>
      /// <param name="dataContext">List of <see cref="Article" /></param>
      /// <returns>Any value of the luminaire</returns>
      public IEnumerable<dynamic> FindAll(IEnumerable<Article> dataContext)
      {
         // Reads the article's own additional infos, not a group's, one value per article.
         return
             dataContext
            .Select<Article, dynamic>(article =>
            {
               // Stays empty when the key is missing; for non text types that becomes id 0.
               string information = string.Empty;

               if (article.AdditionalInfos.ContainsKey(_identifier))
               {
                  information = article.AdditionalInfos[_identifier];
               }

               // Text identifiers return the raw string; every other type must hold a parsable
               // integer.
               if (_identifier.Contains("Text"))
               {
                  return information;
               }

               // int.Parse throws on any non numeric, non blank value, which aborts the
               // enumeration of the whole result.
               return (string.IsNullOrWhiteSpace(information) ? 0 : int.Parse(information));
            }
            )
            .OrderBy(x => x);
      }

      #endregion Public members
   }

   /// <summary>
   /// GetLuminaireAdditionalText
   /// </summary>
   /// <seealso cref="Services.Query.LuminaireAdditionalInfoBaseQuery" />
   public class GetLuminaireAdditionalText : LuminaireAdditionalInfoBaseQuery, IQuery<Article, string>
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLuminaireAdditionalText" /> class.
      /// </summary>
      /// <param name="infoNumber">Information number</param>
      public GetLuminaireAdditionalText(int infoNumber) : base(AdditionalInfoType.Text, infoNumber)
      {
      }

      #endregion

      #endregion Constructor
   }

   /// <summary>
   /// GetLuminaireAdditionalPicture
   /// </summary>
   /// <seealso cref="Services.Query.LuminaireAdditionalInfoBaseQuery" />
   public class GetLuminaireAdditionalPicture : LuminaireAdditionalInfoBaseQuery, IQuery<Article, int>
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLuminaireAdditionalPicture" /> class.
      /// </summary>
      /// <param name="infoNumber">Information number</param>
      public GetLuminaireAdditionalPicture(int infoNumber) : base(AdditionalInfoType.Picture, infoNumber)
      {
      }

      #endregion

      #endregion Constructor
   }

   /// <summary>
   /// GetLuminaireAdditionalPdf
   /// </summary>
   /// <seealso cref="Services.Query.LuminaireAdditionalInfoBaseQuery" />
   public class GetLuminaireAdditionalPdf : LuminaireAdditionalInfoBaseQuery
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLuminaireAdditionalPdf" /> class.
      /// </summary>
      /// <param name="infoNumber">Information number</param>
      public GetLuminaireAdditionalPdf(int infoNumber) : base(AdditionalInfoType.Pdf, infoNumber)
      {
      }

      #endregion

      #endregion Constructor
   }

   /// <summary>
   /// GetLuminaireAdditionalFile
   /// </summary>
   /// <seealso cref="Services.Query.LuminaireAdditionalInfoBaseQuery" />
   public class GetLuminaireAdditionalFile : LuminaireAdditionalInfoBaseQuery
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLuminaireAdditionalFile" /> class.
      /// </summary>
      /// <param name="infoNumber">Information number</param>
      public GetLuminaireAdditionalFile(int infoNumber) : base(AdditionalInfoType.GenericFile, infoNumber)
      {
      }

      #endregion

      #endregion Constructor
   }

   /// <summary>
   /// GetDatasheetDeeplink defines query for getting the link to the datasheet
   /// </summary>
   /// <seealso cref="Services.Query.GetLuminaireAdditionalText" />
   public class GetDatasheetDeeplink : GetLuminaireAdditionalText
   {
      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="GetDatasheetDeeplink"/> class.
      /// </summary>
      public GetDatasheetDeeplink() : base(1)
      {
      }

      #endregion
   }
}
