/*
 * Holds a product's filters and the relations between them. Each child is stored in its own
 * storage, named FilterObj0, FilterObj1 and so on, or FilterRelationObj0, FilterRelationObj1 and
 * so on, next to a CONTENTS stream. Save writes the controller's own data and then each child into
 * its own storage. Loading picks the child type by name prefix, creates a Filter or a
 * FilterRelationObject, and loads it from that storage. Each relation object is created with this
 * controller as its Controller.
 */
using System;
using System.Collections.Generic;
using System.IO;

using OblaNix.Abstract.CompoundFile;

using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter;

public class FilterController : UldItemBase, IFilterController
	{
	private static readonly Guid DefaultClsid = Guid.Parse("5DEB2215-5031-469f-ADD1-F1AE5D8BB3EA");
	private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_Current);

	#region Constructor

	public FilterController()
		: base(DefaultClsid, DefaultVersion)
		{
		}

	public FilterController( IUldProduct product )
		: this()
		{
		Product = product;
		}

	#endregion

	#region Overrides of UldItemBase

	public override void Save( ICFStorage storage )
		{
		storage.Clsid = Clsid;
		// The version is raised to DefaultVersion before Version.Save, so the stored version
		// matches the layout this class writes.
		UpdateVersionTo(DefaultVersion);
		Version.Save(storage);
		SaveContents(storage);
		SaveFilters(storage);
		SaveFilterRelations(storage);
		}

	protected override void SaveContents( BinaryWriter writer )
		{
		// Only base contents are written here; before that, the stream length is set to the
		// current position plus 16 bytes.
		writer.BaseStream.SetLength(writer.BaseStream.Position + 16);

		base.SaveContents(writer);
		}

	private void SaveFilters( ICFStorage rootStorage )
		{
		for (var i = 0; i < Filters.Count; i++)
			{
			// Child names come from the list index, not from Id: for example, the third filter
			// goes to FilterObj2.
			var storage = rootStorage.CreateStorage($"FilterObj{i}");
			Filters[i].Save(storage);
			}
		}

	private void SaveFilterRelations( ICFStorage rootStorage )
		{
		for (var i = 0; i < FilterRelations.Count; i++)
			{
			var storage = rootStorage.CreateStorage($"FilterRelationObj{i}");
			FilterRelations[i].Save(storage);
			}
		}

	/// <inheritdoc />
	protected override void LoadItem( ICFStorage baseStorage, ICFItem item )
		{
		switch (item.Name)
			{
			case "VersionInfo":
				//already been loaded
				break;

			case "CONTENTS":
				LoadContents(item.AsStream.BaseStream);
				break;

			default:
				if (item.Name.StartsWith("FilterObj", StringComparison.Ordinal))
					{
					var filter = new Filter();
					// Each child is added to its list before it is loaded, so if its Load throws,
					// the partly loaded object is already in the list.
					Filters.Add(filter);
					filter.Load(item.AsStorage);
					break;
					}

				if (item.Name.StartsWith("FilterRelationObj", StringComparison.Ordinal))
					{
					// This controller becomes the new relation's Controller.
					var filterRelation = new FilterRelationObject(this);
					FilterRelations.Add(filterRelation);
					filterRelation.Load(item.AsStorage);
					break;
					}

				// Any name that is not VersionInfo, not CONTENTS and does not start with one of
				// the two prefixes stops the load with an exception.
				throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(FilterController)}.");
			}
		}

	protected override void PrepareLoad( ICFStorage storage )
		{
		base.PrepareLoad(storage);
		// Loading adds to both lists, so they are emptied first.
		Filters.Clear();
		FilterRelations.Clear();
		}

	#endregion

	#region IFilterController Members

	/// <inheritdoc />
	public List<IFilter> Filters { get; } = [];

	/// <inheritdoc />
	public List<IFilterRelationObject> FilterRelations { get; } = [];

	/// <inheritdoc />
	public IUldProduct Product { get; set; }

	#endregion
	}
