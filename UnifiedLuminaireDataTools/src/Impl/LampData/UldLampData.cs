/*
 * Reads and writes one lamp data record: a CONTENTS stream of lamp fields, plus Picture items and
 * an optional PhotometricObj item. LoadContents reads fields in blocks tied to the stored version
 * and stops at the first block the file's version is too old for. SaveContents always writes every
 * block, and Save first raises the version to 1.5. After loading, FinishLoad replaces an empty
 * spectrum with a black-body curve built from the colour temperature. LoadContents and
 * SaveContents must list the fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using OblaNix.Abstract.CompoundFile;
using OblaNix.Extensions;

using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.Exceptions;
using UnifiedLuminaireDataTools.Abstract.LampData;
using UnifiedLuminaireDataTools.Abstract.LightEmittingObj;
using UnifiedLuminaireDataTools.Abstract.MathTypes;
using UnifiedLuminaireDataTools.Abstract.Photometry;
using UnifiedLuminaireDataTools.Abstract.Picture;
using UnifiedLuminaireDataTools.Abstract.Spectrum;
using UnifiedLuminaireDataTools.Extensions;
using UnifiedLuminaireDataTools.Impl.Common;
using UnifiedLuminaireDataTools.Impl.MathTypes;
using UnifiedLuminaireDataTools.Impl.Spectrum;

namespace UnifiedLuminaireDataTools.Impl.LampData;

public class UldLampData : UldItemBase, IUldLampData
	{
	private static readonly Guid DefaultClsid = Guid.Parse("1CB1114B-62C6-11D4-A254-0060086E6D73");
	private static readonly IUldVersion DefaultVersion = new UldVersion(ConstantValues.UldVersion_1_5);

	#region Constructor

	public UldLampData()
		: base(DefaultClsid,DefaultVersion)
		{
		}

	/// <summary>
	/// LightEmittingObj is kept only in memory; SaveContents does not write it.
	/// </summary>
	public UldLampData( IUldLightEmittingObject leo )
		: this()
		{
		LightEmittingObj =  leo ;
		}

   #endregion

	#region Overrides of UldItemBase

	protected override void FinishLoad()
		{
		base.FinishLoad();

		// Runs when the loaded record has no wavelengths, for example a file older than version
		// 1.3, whose data has no spectrum block.
		if( SpectrumData.WaveLengths.Length == 0 )
			{
			string colorTemp;
			// An out-of-range temperature is replaced before the curve is built: for example, a
			// ColorTemperature of 0 becomes 3000, which gives the label 3000K.
			if( ColorTemperature is < 1000 or > 30000 )
				ColorTemperature = 3000;
			SpectrumData = SpectrumGenerator.CreateBlackBodySpectrum(ColorTemperature).Data ;
			// The same label, for example 3000K, becomes SpectrumName and the Color text of every
			// entry in Texts.
			colorTemp = ColorTemperature+"K";
			SpectrumName = colorTemp;	

			foreach( var textContainer in Texts )
				textContainer.Value.Color = colorTemp;
			}
		}


	/// <inheritdoc />
	public override void Save( ICFStorage storage )
		{
		storage.Clsid = Clsid ;
		// Raising the version to 1.5 before writing means readers will read every block that
		// SaveContents writes.
		UpdateVersionTo(DefaultVersion);
		Version.Save(storage);
		SaveContents(storage);
		SavePictureItems(storage,Pictures);
		SavePhotometricObject(storage,PhotometricObject);
		}

	protected override void SaveContents( BinaryWriter writer )
		{
		writer.BaseStream.SetLength( writer.BaseStream.Position + UldSizeCalculator.SizeOfStream(this) );

		base.SaveContents(writer);

		// The boolean is stored as a 32-bit int, 1 or 0; LoadContents treats any nonzero value as
		// true.
		writer.Write( Dimmable ? 1 : 0 );
		writer.Write( ColorIndex );
		writer.Write( TotalLoad );
		writer.Write( LampLoad );
		writer.Write( CorrectionFactor );
		writer.Write( TotalFlux );
		writer.Write( NoLamps );	
		// Texts.Save here and Texts.SaveExtended further down write two separate parts of the text
		// data, matching Texts.Load and Texts.LoadExtended in LoadContents.
		Texts.Save(writer) ;				
		MaintenanceFactors.Save(writer);
		writer.Write( LifeTime );
			
		writer.WriteUldString( Manufacturer ) ;
		writer.WriteUldString( LampType ) ;
		writer.WriteEnum( DesignationType );
		writer.WriteUldString( Socket ) ;
		writer.WriteUldString( ControlGear ) ;
		writer.Write( Voltage );
		writer.Write( EmergencyBallastLumenFactor );
		// The enum value is written as its fixed stream code, not as its numeric value.
		SaveMaintenanceLampType( writer , MaintenanceType );
		writer.Write( BeamAngle );
		Color.Save(writer);
		writer.Write( ColorTemperature );
		writer.Write( Diameter );
		writer.Write( Length );
		writer.Write( Width );
		writer.Write( Height );
		writer.WriteUldString( EuropeanArticleNo ) ;
		writer.Write( GrossPrice );
		writer.WriteUldString( Currency ) ;
		writer.Write( LampAdaptionFactor );
		writer.WriteEnum( EvaluationPower );
		writer.WriteTimeStamp( TimeStamp );
		writer.WriteEnum( DataSource );
		writer.Write( ArticleId );
		// Writes wavelengths, then intensities, the same order LoadSpectrumData reads them in.
		SaveSpectrumData(writer);

		Texts.SaveExtended(writer) ;	
		writer.Write(BallastLumenFactor);
		writer.WriteUldString(SpectrumName);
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
				if( item.Name.StartsWith("Picture",StringComparison.Ordinal) )
					{
					var picture = LoadPictureItem( item );
					Pictures.Add(picture);
					break;
					}

				if( item.Name == "PhotometricObj" )
					{
					// This is an exact name match, unlike the Picture prefix; a second
					// PhotometricObj entry would replace the first.
					PhotometricObject = LoadPhotometricObject( item );
					break;
					}
				// Any other name stops the load with an exception.
				throw new UnknownStorageItemException($"'{item.Name}' is an unknown item for {nameof(UldLampData)}.");
			}
		}


	protected override void LoadContents( BinaryReader reader )
		{
		base.LoadContents(reader);

		Dimmable = reader.ReadInt32() != 0 ;
		ColorIndex = reader.ReadInt32();
		TotalLoad = reader.ReadDouble();
		LampLoad = reader.ReadDouble();
		CorrectionFactor = reader.ReadDouble();
		TotalFlux = reader.ReadDouble();
		NoLamps = reader.ReadInt32();
		
		Texts.Load(reader) ;					
		// Each version check returns early and leaves the later properties at their current
		// values. For example, a version 1.2 file is read through MaintenanceType and stops before
		// BeamAngle, so Color, the spectrum and every later field are not read.
		if( Version.IsLower(ConstantValues.UldVersion_1_1) )
			return;

		MaintenanceFactors.Load(reader) ;
		LifeTime = reader.ReadDouble();

		if( Version.IsLower(ConstantValues.UldVersion_1_2) )
			return;

		Manufacturer = reader.ReadUldString() ;
		LampType = reader.ReadUldString() ;
		DesignationType = reader.ReadEnum<LampDesignationType>();
		Socket = reader.ReadUldString() ;
		ControlGear = reader.ReadUldString() ;
		Voltage = reader.ReadDouble();
		EmergencyBallastLumenFactor = reader.ReadDouble();
		MaintenanceType = LoadMaintenanceLampType( reader );
		if( Version.IsLower(ConstantValues.UldVersion_1_3) )
			return;

		BeamAngle = reader.ReadDouble() ;
		Color.Load(reader) ;
		// The colour temperature is stored as a 32-bit int.
		ColorTemperature = reader.ReadInt32() ;
		Diameter = reader.ReadDouble() ;
		Length = reader.ReadDouble() ;
		Width = reader.ReadDouble() ;
		Height = reader.ReadDouble() ;
		EuropeanArticleNo = reader.ReadUldString() ;
		GrossPrice = reader.ReadDouble() ;
		Currency = reader.ReadUldString() ;
		LampAdaptionFactor = reader.ReadDouble() ;
		EvaluationPower = reader.ReadEnum<EvaluationPowerType>();
		TimeStamp = reader.ReadTimeStamp() ;
		DataSource = reader.ReadEnum<LampDataSource>();
		ArticleId = reader.ReadInt32() ;
		LoadSpectrumData(reader);
		// The extended texts are part of the 1.3 block and are read after the spectrum.
		Texts.LoadExtended(reader) ;

		if( Version.IsLower(ConstantValues.UldVersion_1_4) )
			return;
		BallastLumenFactor = reader.ReadDouble();

		if( Version.IsLower(ConstantValues.UldVersion_1_5) )
			return;
		SpectrumName = reader.ReadUldString();
		}


	/// <inheritdoc />
	protected override void PrepareLoad( ICFStorage storage )
		{
		base.PrepareLoad(storage);
		// Texts and Pictures are emptied first so that entries from an earlier load do not remain
		// after a reload.
		Texts.Clear();
		Pictures.Clear() ;
		}

   #endregion

	private static MaintenanceLampType LoadMaintenanceLampType( BinaryReader reader )
		{
		// Codes 0 to 6 map to named types. Any other value, including the -1 that
		// SaveMaintenanceLampType writes for unmapped types, loads as Undefined.
		var loadMaintLamp = reader.ReadInt32() ;
		MaintenanceLampType maintenanceType;
		switch( loadMaintLamp )
			{
			case 0:
				maintenanceType = MaintenanceLampType.ManufacturerDefined;
				break;
			case 1:
				maintenanceType = MaintenanceLampType.Incandescent;
				break;
			case 2:
				maintenanceType = MaintenanceLampType.FluorescentTriPhosphorLowLossBallast;
				break;
			case 3:
				maintenanceType = MaintenanceLampType.FluorescentHaloPhosphate;
				break;
			case 4:
				maintenanceType = MaintenanceLampType.Mercury;
				break;
			case 5:
				maintenanceType = MaintenanceLampType.MetalHalide;
				break;
			case 6:
				maintenanceType = MaintenanceLampType.HighPressureSodium;
				break;
			default:
				maintenanceType = MaintenanceLampType.Undefined;
				break;
			}
		return maintenanceType;
		}

	private static void SaveMaintenanceLampType( BinaryWriter writer , MaintenanceLampType type )
		{
		switch( type )
			{
			case MaintenanceLampType.ManufacturerDefined:
				writer.Write( 0 );
				break;
			case MaintenanceLampType.Incandescent:
				writer.Write( 1 );
				break;
			case MaintenanceLampType.FluorescentTriPhosphorLowLossBallast:
				writer.Write( 2 );
				break;
			case MaintenanceLampType.FluorescentHaloPhosphate:
				writer.Write( 3 );
				break;
			case MaintenanceLampType.Mercury:
				writer.Write( 4 );
				break;
			case MaintenanceLampType.MetalHalide:
				writer.Write( 5 );
				break;
			case MaintenanceLampType.HighPressureSodium:
				writer.Write( 6 );
				break;
			default:
				// Undefined and any other unmapped value are written as -1, which reads back as
				// Undefined.
				writer.Write( -1 );
				break;
			}
		}
	/// <summary>
	/// Load the SpectrumData from the <see cref="BinaryReader"/>
	/// </summary>
	/// <param name="reader"></param>
	private void LoadSpectrumData( BinaryReader reader )
		{
		// Loads into the existing SpectrumData instance, wavelengths before intensities; if no
		// wavelengths are read, FinishLoad later fills in the black-body spectrum.
		SpectrumData.LoadWaveLengths(reader);
		SpectrumData.LoadIntensities(reader);
		}
	/// <summary>
	/// Save the SpectrumData to the <see cref="BinaryWriter"/>
	/// </summary>
	/// <param name="writer"></param>
	private void SaveSpectrumData( BinaryWriter writer )
		{
		SpectrumData.SaveWaveLengths(writer);
		SpectrumData.SaveIntensities(writer);
		}

	#region IUldLampData Members

	/// <inheritdoc />
	public double CorrectionFactor { get; set; } = 1;

	/// <inheritdoc />
	public bool Dimmable { get; set; }

	/// <inheritdoc />
	public int ColorIndex { get; set; }

	/// <inheritdoc />
	public double TotalLoad { get; set; }

	/// <inheritdoc />
	public double LampLoad { get; set; }

	/// <inheritdoc />
	public double TotalFlux { get; set; }

	/// <inheritdoc />
	public int NoLamps { get; set; }

	/// <inheritdoc />
	public double LifeTime { get; set; }

	/// <inheritdoc />
	public ILampMaintenanceFactors MaintenanceFactors { get; set; } = new LampMaintenanceFactors();

	/// <inheritdoc />
	public string Manufacturer { get; set; } = string.Empty;

	/// <inheritdoc />
	public string LampType { get; set; } = string.Empty;

	/// <inheritdoc />
	public LampDesignationType DesignationType { get; set; }
	
	/// <inheritdoc />
	public string Socket { get; set; } = string.Empty;
	
	/// <inheritdoc />
	public string ControlGear { get; set; } = string.Empty;

	/// <inheritdoc />
	public double Voltage { get; set; }

	/// <inheritdoc />
	public double EmergencyBallastLumenFactor { get; set; } = 1;

	/// <inheritdoc />
	public MaintenanceLampType MaintenanceType { get; set; }

	/// <inheritdoc />
	public double BeamAngle { get; set; }

	/// <inheritdoc />
	public IRgbColor Color { get; set; } = new RgbColor(0xffffff);

	/// <inheritdoc />
	public int ColorTemperature { get; set; }

	/// <inheritdoc />
	public double Diameter { get; set; }

	/// <inheritdoc />
	public double Length { get; set; }

	/// <inheritdoc />
	public double Width { get; set; }

	/// <inheritdoc />
	public double Height { get; set; }

	/// <inheritdoc />
	public string EuropeanArticleNo { get; set; } = string.Empty;

	/// <inheritdoc />
	public double GrossPrice { get; set; }

	/// <inheritdoc />
	public string Currency { get; set; } = string.Empty;

	/// <inheritdoc />
	public double LampAdaptionFactor { get; set; } = 1;

	/// <inheritdoc />
	public EvaluationPowerType EvaluationPower { get; set; }

	/// <inheritdoc />
	public DateTime TimeStamp { get; set; } = ConstantValues.DefaultLampTimestamp;

	/// <inheritdoc />
	public LampDataSource DataSource { get; set; }

	/// <inheritdoc />
	public int ArticleId { get; set; }

	/// <inheritdoc />
	public double BallastLumenFactor { get; set; } = 1;

	/// <inheritdoc />
	public ILampDataTexts Texts { get; } = new LampDataTexts();

	/// <inheritdoc />
	public IUldLightEmittingObject? LightEmittingObj { get; set; }

	/// <inheritdoc />
	public IUldPhotometricObject? PhotometricObject { get; set; }

	/// <inheritdoc />
	public List<IUldPicture> Pictures { get; } = [];

	/// <inheritdoc />
	public ISpectrumData SpectrumData { get; set; } = new SpectrumData();

	/// <inheritdoc />
	public string SpectrumName { get; set; } = string.Empty;
	#endregion
	}
