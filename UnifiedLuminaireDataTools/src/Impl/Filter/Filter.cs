/*
 * Reads and writes one filter record in a compound-file storage: a CONTENTS stream holding the id,
 * the spectrum name, one spectrum and the texts, plus any number of Picture items. Loading runs
 * PrepareLoad to empty the text and picture collections, then calls LoadItem for each storage
 * entry, which sends CONTENTS to LoadContents. The spectrum data, spectrum type and colour
 * temperature are kept in a private one-spectrum container and are stored through it, not as
 * separate fields.
 */
using System;
using System.Collections.Generic;
using System.IO;

using OblaNix.Abstract.CompoundFile;
using OblaNix.Extensions;

using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.Filter;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.Filter;

public class Filter : UldItemBase, IFilter
	{
	private static readonly Guid DefaultClsid = Guid.Parse("996A384B-DE27-43f8-B6A2-BFF7699086E0");
	private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_Current);

	/// <summary>
	/// Backs SpectrumData, SpectrumType and SpectrumColorTemperature, which all read and write
	/// through this container, so its Load and Save carry all three values.
	/// </summary>
	private readonly ISpectrumContainer _spectrumContainer = KnownSpectrumContainer.CreateOneSpectrum();

	#region Constructor

	public Filter()
		: base(DefaultClsid, DefaultVersion)
		{
		}

	#endregion

	#region Overrides of UldItemBase

	/// <summary>
	/// Field order must match SaveContents exactly: base fields, then Id, SpectrumName, the
	/// spectrum container and Texts.
	/// </summary>
	protected override void LoadContents( BinaryReader reader )
		{
		base.LoadContents(reader);

		Id = reader.ReadInt32();
		SpectrumName = reader.ReadUldString();
		_spectrumContainer.Load(reader);
		Texts.Load(reader);
		}

	protected override void SaveContents( BinaryWriter writer )
		{
		// Sets the stream length to the current position plus the byte count UldSizeCalculator
		// gives for this object, before any content is written.
		writer.BaseStream.SetLength(writer.BaseStream.Position + UldSizeCalculator.SizeOfStream(this));

		base.SaveContents(writer);

		writer.Write(Id);
		writer.WriteUldString(SpectrumName);
		_spectrumContainer.Save(writer);
		Texts.Save(writer);
		}

	/// <summary>
	/// Writes the class id, the version and the CONTENTS data into the given storage, then one item
	/// for each entry in Pictures.
	/// </summary>
	public override void Save( ICFStorage storage )
		{
		storage.Clsid = Clsid;
		Version.Save(storage);
		SaveContents(storage);
		SavePictureItems(storage, Pictures);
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
				// Uses an ordinal prefix match, so names such as Picture0 or Picture12 all go to
				// LoadPictureItem. Any other unlisted name throws and stops the load.
				if (item.Name.StartsWith("Picture", StringComparison.Ordinal))
					{
					var picture = LoadPictureItem(item);
					Pictures.Add(picture);
					break;
					}

				throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(Filter)}.");
			}
		}

	/// <inheritdoc />
	protected override void PrepareLoad( ICFStorage storage )
		{
		base.PrepareLoad(storage);
		// LoadContents and LoadItem add to Texts and Pictures, so both are emptied first;
		// otherwise a reload into the same instance would keep the old entries.
		Texts.Clear();
		Pictures.Clear();
		}

	#endregion

	#region IFilter Members

	/// <inheritdoc />
	public int Id { get; set; }

	/// <inheritdoc />
	public string SpectrumName { get; set; } = string.Empty;

	/// <inheritdoc />
	public SpectrumDataSource? DataSource { get; set; }

	/// <inheritdoc />
	public ISpectrumData SpectrumData
		{
		get => _spectrumContainer.Data;
		set => _spectrumContainer.Data = value;
		}

	/// <inheritdoc />
	public SpectrumType SpectrumType
		{
		get => _spectrumContainer.Type;
		set => _spectrumContainer.Type = value;
		}

	/// <inheritdoc />
	public double SpectrumColorTemperature
		{
		get => _spectrumContainer.ColorTemperature;
		set => _spectrumContainer.ColorTemperature = value;
		}

	/// <inheritdoc />
	public IFilterTexts Texts { get; } = new FilterTexts();

	/// <inheritdoc />
	public List<IUldPicture> Pictures { get; } = [];

	#endregion
	}
