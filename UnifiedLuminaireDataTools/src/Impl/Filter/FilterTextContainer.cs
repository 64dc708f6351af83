/*
 * Stores three filter text strings using the ULD string helpers. Load and Save use the same fixed
 * order: Description, ArticleName, ArticleNo, which is not the order the properties are declared
 * in.
 */
using System.IO;

using OblaNix.Extensions;

using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter;

public class FilterTextContainer : ItemBase, IFilterTextContainer
	{
	public string ArticleNo { get; set; } = string.Empty;
	public string ArticleName { get; set; } = string.Empty;
	public string Description { get; set; } = string.Empty;

	#region Overrides of ItemBase

	public override void Load( BinaryReader reader )
		{
		Description = reader.ReadUldString();
		ArticleName = reader.ReadUldString();
		ArticleNo = reader.ReadUldString();
		}

	public override void Save( BinaryWriter writer )
		{
		writer.WriteUldString(Description);
		writer.WriteUldString(ArticleName);
		writer.WriteUldString(ArticleNo);
		}

	#endregion
	}
