/*
 * Reads and writes one filter relation: an Id, a LeoId and a list of filter ids, all in the single
 * CONTENTS stream of its storage. It has no child items, so LoadItem accepts only VersionInfo and
 * CONTENTS. The Controller reference is set at construction and is not written to storage.
 */
using System;
using System.Collections.Generic;
using System.IO;

using OblaNix.Abstract.CompoundFile;

using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter;

public class FilterRelationObject : UldItemBase, IFilterRelationObject
	{
	private static readonly Guid DefaultCslid = Guid.Parse("2BDD7C17-AD1B-4cdf-9284-7F81830EB736");
	private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_Current);

	#region Constructor

	public FilterRelationObject()
		: base(DefaultCslid, DefaultVersion)
		{
		}

	public FilterRelationObject( IFilterController controller )
		: this()
		{
		Controller = controller;
		}

	#endregion

	#region Overrides of UldItemBase

	protected override void LoadContents( BinaryReader reader )
		{
		base.LoadContents(reader);

		// The layout matches SaveContents: Id, LeoId, then a count followed by that many ints. A
		// count of zero or less reads no ids.
		Id = reader.ReadInt32();
		LeoId = reader.ReadInt32();
		var filterCount = reader.ReadInt32();
		for (var i = 0; i < filterCount; i++)
			FilterIds.Add(reader.ReadInt32());
		}

	protected override void SaveContents( BinaryWriter writer )
		{
		writer.BaseStream.SetLength(writer.BaseStream.Position + UldSizeCalculator.SizeOfStream(this));

		base.SaveContents(writer);

		writer.Write(Id);
		writer.Write(LeoId);
		// The list is written with its count first; for example, FilterIds [4, 7] is written as 2,
		// 4, 7.
		writer.Write(FilterIds.Count);
		foreach (var filterId in FilterIds)
			writer.Write(filterId);
		}

	public override void Save( ICFStorage storage )
		{
		storage.Clsid = Clsid;
		Version.Save(storage);
		// A relation writes no picture items or child storages.
		SaveContents(storage);
		}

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
				throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(FilterRelationObject)}.");
			}
		}

	protected override void PrepareLoad( ICFStorage storage )
		{
		base.PrepareLoad(storage);
		// LoadContents adds to FilterIds, so the list is emptied first; without this, reloading
		// the same object would double the list.
		FilterIds.Clear();
		}

	#endregion

	#region IFilterRelationObject Members

	/// <inheritdoc />
	public IFilterController Controller { get; set; }

	/// <inheritdoc />
	public int Id { get; set; }

	/// <inheritdoc />
	public int LeoId { get; set; }

	/// <inheritdoc />
	public List<int> FilterIds { get; } = [];

	#endregion
	}
