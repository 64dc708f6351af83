using System;
using System.Collections.Generic;
using System.Linq;
using Landeno.PlugInComponents.Model;

namespace Landeno.Fennorix.Catalogue.Services.Query
{
   /// <summary>
   /// Distinct AdditionalInfos
   /// </summary>
   public class AdditionalInfoType
   {
      #region Public members

      /// <summary>
      /// The picture
      /// </summary>
      public const string Picture = "AdditionalPicture";

      /// <summary>
      /// The PDF
      /// </summary>
      public const string Pdf = "AdditionalPDF";

      /// <summary>
      /// The generic file
      /// </summary>
      public const string GenericFile = "AdditionalFile";

      /// <summary>
      /// The text
      /// </summary>
      public const string Text = "AdditionalText";

      #endregion Public members
   }

   /// <summary>
   /// Lamp based query used fetching additional info e.g. pdf, picture
   /// </summary>
   /// <seealso cref="Services.Query.IQuery{Landeno.PlugInComponents.Model.Article}" />
   public class LampAdditionalInfoBaseQuery : IQuery<Article>
   {
      #region Private members

      /// <summary>
      /// The information identifier
      /// </summary>
      private readonly string _infoIdentifier;

      /// <summary>
      /// The group identifier
      /// </summary>
      private readonly string _groupIdentifier;

      #endregion

      #region Constructor

      #region Protected

      /// <summary>
      /// Initializes a new instance of the <see cref="LampAdditionalInfoBaseQuery" /> class.
      /// </summary>
      /// <param name="groupNumber">Group number</param>
      /// <param name="fileType">Any value of the <see cref="AdditionalInfoType" /></param>
      /// <param name="infoNumber">Additional info number</param>
      protected LampAdditionalInfoBaseQuery(int groupNumber, string fileType, int infoNumber)
      {
         // Identifier is type plus number with no separator, e.g. "AdditionalText" and 3 give
         // "AdditionalText3"; it must match the key in the element's info dictionary.
         _infoIdentifier = fileType + infoNumber;
         // Group number 1 gives "Group1", the same key format that GroupQueryBase builds from a
         // number.
         _groupIdentifier = "Group" + groupNumber;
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
         // One value per article, so the result stays aligned with the input; duplicates are only
         // removed later by the handler's Distinct.
         return 
            dataContext
            .Select<Article, dynamic>(article =>
               {
                  // Articles without the group or without the info keep the empty string, which is
                  // returned as is for text and becomes 0 otherwise.
                  var information = string.Empty;
                  if (article.Groups.ContainsKey(_groupIdentifier))
                  {
                     // ToDictionary throws on a duplicate key, so the same info identifier on two
                     // elements of one group makes the whole query fail.
                     var additionalInfos =
                        article.Groups[_groupIdentifier]
                           .Elements.Values.SelectMany(element => element.AdditionalInfos)
                           .ToDictionary(k => k.Key, v => v.Value);

                     if (additionalInfos.ContainsKey(_infoIdentifier))
                     {
                        information = additionalInfos[_infoIdentifier];
                     }
                  }

                  // Only the text type keeps the string; picture, pdf and file values are treated
                  // as integer ids, and their stored value must parse as int or int.Parse throws.
                  if (_infoIdentifier.Contains("Text"))
                  {
                     return information;
                  }

                  // Blank means no file and maps to 0, so callers must treat 0 as "not present".
                  return (string.IsNullOrWhiteSpace(information) ? 0 : int.Parse(information));
               }
            )
            .OrderBy(x => x);
      }

      #endregion Public members
   }

   /// <summary>
   /// GetLampAdditionalText
   /// </summary>
   /// <seealso cref="Services.Query.LampAdditionalInfoBaseQuery" />
   public class GetLampAdditionalText : LampAdditionalInfoBaseQuery
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampAdditionalText" /> class.
      /// </summary>
      /// <param name="groupNumber">Group number</param>
      /// <param name="infoNumber">Information number</param>
      public GetLampAdditionalText(int groupNumber, int infoNumber) : base(groupNumber, AdditionalInfoType.Text, infoNumber)
      {
      }

      #endregion

      #endregion Constructor
   }

   /// <summary>
   /// GetLampAdditionalPicture
   /// </summary>
   /// <seealso cref="Services.Query.LampAdditionalInfoBaseQuery" />
   public class GetLampAdditionalPicture : LampAdditionalInfoBaseQuery
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampAdditionalPicture" /> class.
      /// </summary>
      /// <param name="groupNumber">Group number</param>
      /// <param name="infoNumber">Information number</param>
      public GetLampAdditionalPicture(int groupNumber, int infoNumber) : base(groupNumber, AdditionalInfoType.Picture, infoNumber)
      {
      }

      #endregion

      #endregion Constructor
   }

   /// <summary>
   /// GetLampAdditionalPdf
   /// </summary>
   /// <seealso cref="Services.Query.LampAdditionalInfoBaseQuery" />
   public class GetLampAdditionalPdf : LampAdditionalInfoBaseQuery
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampAdditionalPdf" /> class.
      /// </summary>
      /// <param name="groupNumber">Group number</param>
      /// <param name="infoNumber">Information number</param>
      public GetLampAdditionalPdf(int groupNumber, int infoNumber) : base(groupNumber, AdditionalInfoType.Pdf, infoNumber)
      {
      }

      #endregion

      #endregion Constructor
   }

   /// <summary>
   /// GetLampAdditionalFile
   /// </summary>
   /// <seealso cref="Services.Query.LampAdditionalInfoBaseQuery" />
   public class GetLampAdditionalFile : LampAdditionalInfoBaseQuery
   {
      #region Constructor

      #region Public

      /// <summary>
      /// Initializes a new instance of the <see cref="GetLampAdditionalFile" /> class.
      /// </summary>
      /// <param name="groupNumber">Group number</param>
      /// <param name="infoNumber">Information number</param>
      public GetLampAdditionalFile(int groupNumber, int infoNumber) : base(groupNumber, AdditionalInfoType.GenericFile, infoNumber)
      {
      }

      #endregion

      #endregion Constructor
   }
}
