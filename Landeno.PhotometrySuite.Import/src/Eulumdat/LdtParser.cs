/*
 * Parses EULUMDAT text into Data.ChangeModel by reading lines in a fixed order: header fields,
 * equipment blocks, ten direct ratios, then C angles, gamma angles and intensities. A light
 * distribution is built from those, recalculated and checked. ReadLine runs as the argument of
 * each TryParse call, so every field consumes one line whether or not it parses; a bad value keeps
 * its default but later fields stay aligned. When the first line holds the
 * EulumdatSupport.Eulumdat2 marker, that line and the report-number line go to an ElxParser
 * instead. _setAbsoluteFlag is set while equipment is read, so equipment must be read before the
 * distribution is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Core.MathFunctions;
using static Landeno.PhotometrySuite.Core.Module;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Import.Base;
using Landeno.PhotometrySuite.Import.IESNA;
using Landeno.PhotometrySuite.Import.Public;

namespace Landeno.PhotometrySuite.Import.Eulumdat
{
	internal class LdtParser : Parser
	{
		// Upper bounds for the number of C-planes and gamma angles defined by the EULUMDAT format
		private const int MaxCPlaneCount = 721;
		private const int MaxGammaCount = 361;

		/// <summary>
		/// Null becomes empty; the name is only used to find the directory the ElxParser works in.
		/// </summary>
		private readonly string _filename;

		/// <summary>
		/// Scratch targets for the out parameters while equipment blocks are read; each read
		/// overwrites them.
		/// </summary>
		private double _doubleValue;
		private ElxParser _elxParser;
		private int _intValue;
		/// <summary>
		/// Starts false and is only ever set to true, by a negative equipment count or by having no
		/// equipment; it is passed to CreateLightDistribution.
		/// </summary>
		private bool _setAbsoluteFlag;

		// Parses the luminous intensity data from the Eulumdat file format
		public LdtParser(Encoding encoding, string filename, bool useFastInterpolation, double ldcTypeThreshold, Validate validate) : base(encoding, useFastInterpolation, ldcTypeThreshold, validate) =>
			_filename = String.IsNullOrEmpty(filename) ? string.Empty : filename;

		protected override IPhotometryData ReadData()
		{
			// Stays 1 if the count line does not parse, so one equipment block is then expected.
			var meridianCount = 1;
			var planeCount = 0;
			var gCount = 0;
			var doc = false;
			var conversionFactor = 1.0;
			var cSymmetryAlign = 0.0;
			var gEquidistance = 0.0;

			if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
			{
				// doc switches the first and report-number lines to the ElxParser path.
				doc = LineContent.Contains(EulumdatSupport.Eulumdat2);

				if (doc)
				{
					string directory;

					// If we cannot create the directory name (e.g. _filename is empty), build ELX parser in current directory
					if (string.IsNullOrWhiteSpace(_filename))
						directory = string.Empty;
					else
						directory = Path.GetDirectoryName(_filename) ?? string.Empty;

					_elxParser = new ElxParser(Data, ImportConstants.TrimCharacter, directory);
					// The first Eulumdat2.Length characters of the trimmed line are dropped, so
					// the marker is expected at its start.
					_elxParser.Parse(LineContent.Trim(ImportConstants.TrimCharacter).Substring(EulumdatSupport.Eulumdat2.Length));
				}
				else
				{
					// The manufacturer is the text before the first "/", e.g. "ABC/1.0" gives
					// "ABC". n > 0 means a line starting with "/" keeps the whole line.
					var n = LineContent.IndexOf("/", StringComparison.Ordinal);

					// EULUMDAT
					if (n > 0)
						Data.ChangeModel.Manufacturer = LineContent.Substring(0, n).Trim(ImportConstants.TrimCharacter);
					else
						Data.ChangeModel.Manufacturer = LineContent.Trim(ImportConstants.TrimCharacter);
				}
			}


			if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out var number))
			{
				// Values above 3 are clamped, e.g. 5 becomes geometry 3.
				if (number > 3)
					number = 3;

				Data.ChangeModel.Geometry = (LdtGeometry)Enum.Parse(typeof(LdtGeometry), number.ToString());
			}

			var symmetryType = LdtSymmetry.NoSymmetry;
			if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out number))
				symmetryType = (LdtSymmetry)Enum.Parse(typeof(LdtSymmetry), number.ToString());

			if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out number))
			{
				if (number > MaxCPlaneCount)
					number = MaxCPlaneCount;

				// Clamped to MaxCPlaneCount, so 800 becomes 721.
				planeCount = number;
			}

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out var numD))
				cSymmetryAlign = numD;

			if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out number))
			{
				if (number > MaxGammaCount)
					number = MaxGammaCount;

				// Clamped to MaxGammaCount, so 400 becomes 361.
				gCount = number;
			}

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				gEquidistance = numD;


			if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
			{
				if (doc)
				{
					// Parse DOC content
					_elxParser.Parse(LineContent.Trim(ImportConstants.TrimCharacter));
				}
				else
				{
					// EULUMDAT - Number
					Data.ChangeModel.Metadata.ReportNumber = LineContent.Trim(ImportConstants.TrimCharacter);
				}
			}

			if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
			{
				// Luminaire name
				Data.ChangeModel.ProductName = LineContent.Trim(ImportConstants.TrimCharacter);
			}

			if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
			{
				// Luminaire number
				Data.ChangeModel.ProductNumber = LineContent.Trim(ImportConstants.TrimCharacter);
			}

			if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
			{
				// File name
				Data.ChangeModel.Metadata.Filename = LineContent;
			}

			if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
			{
				// Date/user
				Data.ChangeModel.Metadata.DateAndOperator = LineContent.Trim(ImportConstants.TrimCharacter);
			}

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Length = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Width = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Height = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Leos[0].Length = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Leos[0].Width = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Leos[0].HeightC0 = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Leos[0].HeightC90 = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Leos[0].HeightC180 = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Leos[0].HeightC270 = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.DownwardFluxFraction = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.LightOutputRatio = numD;

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
			{
				// A zero factor is replaced by 1 before it is stored and passed to LdCreatorForC.
				if (numD.IsZero())
					numD = 1;

				Data.ChangeModel.Leos[0].Photometry.ConversionFactor = numD;
				conversionFactor = numD;
			}

			if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
				Data.ChangeModel.Metadata.Tilt = numD;

			if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out number))
				meridianCount = number;

			// Returns the flux of the first equipment block, or Std.ReferenceFlux when the count
			// is below 1.
			var fluxScaleReference = GetAllEquipmentDataAndFluxOfFirstOne(meridianCount, ref LineIterator, DataReader); // = usually luminous flux of first lamp

			Data.ChangeModel.DirectRatios = new double[10];

			for (var i = 0; i < Data.ReadModel.DirectRatios.Length; i++)
			{
				// Negative ratios are clamped to 0; an unparsable line leaves 0.
				if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out numD))
					Data.ChangeModel.DirectRatios[i] = numD < 0 ? 0 : numD;
			}

			string[] cPlanes;
			// Chooses how many C-angle lines are kept. With planeCount 24: symmetrical keeps 1,
			// quadrant keeps 24/4+1 = 7, and bilateral keeps 13. The rest of the 24 lines are read
			// and discarded.
			switch (symmetryType)
			{
				case LdtSymmetry.Symmetrical_CPlanes:
					cPlanes = GetRequiredCPlanes(1, 1, planeCount);
					// The expected C spacing used by the consistency check is forced to 15 here,
					// whatever the file gave.
					cSymmetryAlign = 15;
					break;
				case LdtSymmetry.Quadrant_Symmetry:
					cPlanes = GetRequiredCPlanes(1, (planeCount / 4) + 1, planeCount);
					break;
				case LdtSymmetry.Bilateral_Symmetry:
					cPlanes = GetRequiredCPlanes(1, (planeCount / 2) + 1, planeCount);
					break;
				case LdtSymmetry.C90_C270:
					cPlanes = GetRequiredCPlanesForC90C270(planeCount);
					break;
				default:
					cPlanes = ReadValues(planeCount);
					break;
			}

			// GAMMA degree
			var gDegree = ReadValues(gCount, true);

			// I_Values
			var lInts = ReadValues(cPlanes.Length * gCount, true);

			var ld = Landeno.PhotometrySuite.Core.Module.CreateLightDistribution(Data.MsgHandler, fluxScaleReference, _setAbsoluteFlag, LdcTypeThreshold);
			var ldCalc = (ILightDistributionCalculator)ld;
			var ldChangeable = (IChangeableLightDistribution)ld;
			var ldIO = (ILightDistributionImportExport)ld;

			var ldCreator = new LdCreatorForC(ref LineIterator, 1, conversionFactor, gDegree, cPlanes, lInts, ldIO);
			ldCreator.Create();
			// Must run before CheckITableForConsistency, which reads CAngles, GAngles and IValues
			// from ld.
			ldChangeable.RecalculateLightDistribution(UseFastInterpolation);

			CheckITableForConsistency(ld, cSymmetryAlign, gEquidistance, Validate);

			Data.ChangeModel.Leos[0].DetermineShape();

			Data.ChangeModel.Leos[0].Photometry.LightDistribution = ld;

			// Both values read from the header are overwritten by values computed from the
			// distribution.
			Data.ChangeModel.LightOutputRatio = ldCalc.GetLightOutputRatio();
			Data.ChangeModel.DownwardFluxFraction = ldCalc.IntegratedFluxes.GetDownwardPercentage();

			return Data;
		}

		/// <summary>
		/// Reads up to count lines. Without forceLineContent it stops at the first failed read and
		/// returns what it has. With it, reading continues until count entries exist, and an empty
		/// or null LineContent is stored as "0". A count of 0 or less returns an empty array.
		/// </summary>
		private string[] ReadValues(int count, bool forceLineContent = false)
		{
			var lst = new List<string>();

			while (lst.Count < count)
			{
				if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent, ImportConstants.TrimCharacter, "Not enough values!"))
				{
				}
				else
				{
					if (forceLineContent == false)
						return lst.ToArray();
				}

				if (String.IsNullOrEmpty(LineContent) && forceLineContent)
				{
					lst.Add("0");
					continue;
				}

				lst.Add(LineContent);
			}

			return lst.ToArray();
		}

		/// <summary>
		/// Each block is six lines: count, lamp name, flux, CCT, CRI and connected load. Equipment
		/// entries are added only until the list reaches equipmentCount; existing entries are never
		/// removed. An unparsable first flux returns 0.
		/// </summary>
		private double GetAllEquipmentDataAndFluxOfFirstOne(int equipmentCount, ref int iterator, TextReader reader)
		{
			if (IsNoEquipmentAvailable(equipmentCount))
				return Std.ReferenceFlux;

			for (var i = Data.ReadModel.Equipments.Count; i < equipmentCount; i++)
				Data.ChangeModel.AddEquipment();

			var firstEquipmentFlux = 0.0;

			for (var i = 0; i < equipmentCount; i++)
			{
				if (TryParseInt(ref iterator, reader.ReadLine(), out _intValue))
				{
					Data.ChangeModel.Equipments[i].Count = _intValue;

					// A negative count sets the absolute flag used when the distribution is
					// created.
					if (_intValue < 0)
						_setAbsoluteFlag = true;
				}

				if (TryParseText(ref iterator, reader.ReadLine(), out LineContent))
					Data.ChangeModel.Equipments[i].LampName = LineContent.Trim(ImportConstants.TrimCharacter);

				if (TryParseDouble(ref iterator, reader.ReadLine(), out _doubleValue))
				{
					Data.ChangeModel.Equipments[i].LuminousFlux = _doubleValue;
					if (i == 0)
						firstEquipmentFlux = _doubleValue;
				}

				if (TryParseText(ref iterator, reader.ReadLine(), out LineContent))
					Data.ChangeModel.Equipments[i].CCT = LineContent.Trim(ImportConstants.TrimCharacter);

				if (TryParseInt(ref iterator, reader.ReadLine(), out _intValue))
					Data.ChangeModel.Equipments[i].CRI = _intValue;

				if (TryParseDouble(ref iterator, reader.ReadLine(), out _doubleValue))
					Data.ChangeModel.Equipments[i].ConnectedLoad = _doubleValue;
			}

			return firstEquipmentFlux;
		}

		/// <summary>
		/// For a count below 1 no equipment lines are consumed. The first equipment gets count -1
		/// and the reference flux, and the absolute flag is set. This writes to Equipments[0], so
		/// at least one entry must already exist.
		/// </summary>
		private bool IsNoEquipmentAvailable(int equipmentCount)
		{
			if (equipmentCount >= 1)
				return false;

			Data.ChangeModel.Equipments[0].Count = -1;
			Data.ChangeModel.Equipments[0].LuminousFlux = Std.ReferenceFlux;
			_setAbsoluteFlag = true;

			return true;
		}

		private string[] GetRequiredCPlanes(int mc1, int mc2, int planecount)
		{
			// Number of angles kept, e.g. mc1 1 and mc2 7 give 7; the remaining planecount - 7
			// lines are read and dropped.
			var mid = mc2 - mc1 + 1;

			var cPlanes = ReadValues(mid, true);
			ReadValues(planecount - mid);

			return cPlanes.ToArray();
		}

		// special case which is required by LDT data using C90-C270 planes
		private string[] GetRequiredCPlanesForC90C270(int planeCount)
		{
			// end reduces to planeCount/2 + 1, e.g. 24 planes give start 19 and end 13.
			var start = 3 * planeCount / 4 + 1;

			var end = start + (planeCount / 2) - start + 1;

			var cPlanesTmp = ReadValues(planeCount);
			var constant = 0;

			// Finds the first angle at or above 270. With 0, 15 … 345 that is index 18.
			for (var i = 0; i < cPlanesTmp.Length; i++)
			{
				TryParseDouble(cPlanesTmp[i], out var t2, false);

				if (t2 < 270.0)
					continue;

				constant = i;
				break;
			}

			var cPlanesList = new List<string>();

			// The tail from that index comes first, e.g. 270 … 345 gives 6 entries.
			for (var i = 0; i < cPlanesTmp.Length - constant; i++)
			{
				cPlanesList.Add(cPlanesTmp[constant + i]);
			}

			var j = cPlanesList.Count;

			// Angles from the start fill up to end entries, e.g. 7 more (0 … 90) for 13 in total.
			// If no angle is at or above 270, all angles are already in the list and nothing is
			// appended.
			for (var i = 0; i < end - j; i++)
			{
				cPlanesList.Add(cPlanesTmp[i]);
			}

			return cPlanesList.ToArray();
		}

		/// <summary>
		/// Each check runs only when its Validate flag is set. The angle checks are also skipped
		/// when the expected spacing is 0. A failed check throws an LdtParserException wrapping the
		/// specific angle or intensity exception.
		/// </summary>
		private static void CheckITableForConsistency(ILightDistribution ld, double cEquidistance, double gEquidistance, Validate validation)
		{
			// validation, that C values are equidistant
			if (!cEquidistance.Equals(0) && validation.HasFlag(Validate.CAngles))
			{
				var c = MathToolBox.GetEquidistance(ld.CAngles);
				// The spacings are compared with exact double equality.
				if (!c.Equals(cEquidistance))
				{
					var cEx = new CAnglesException(nameof(cEquidistance), ExceptionAndMessageStrings.CAnglesIssueString);

					var innerException = new LdtParserException(string.Empty, ExceptionAndMessageStrings.LdtParserIssueString, cEx);

					throw innerException;
				}
			}

			// validation, that G values are equidistant
			if (!gEquidistance.Equals(0) && validation.HasFlag(Validate.GAngles))
			{
				if (!gEquidistance.Equals(MathToolBox.GetEquidistance(ld.GAngles)))
				{
					var gEx = new GAnglesException(nameof(gEquidistance), ExceptionAndMessageStrings.GAnglesIssueString);

					var innerException = new LdtParserException(string.Empty, ExceptionAndMessageStrings.LdtParserIssueString, gEx);

					throw innerException;
				}
			}

			if (validation.HasFlag(Validate.Intensities))
			{
				// The table must hold exactly one intensity per C and gamma angle pair.
				if (ld.IValues.Length != ld.CAngles.Length * ld.GAngles.Length)
				{
					var iEx = new IntensitiesException(nameof(gEquidistance), ExceptionAndMessageStrings.IntensitiesIssueString);

					var innerException = new LdtParserException(string.Empty, ExceptionAndMessageStrings.LdtParserIssueString, iEx);

					throw innerException;
				}
			}
		}
	}
}
