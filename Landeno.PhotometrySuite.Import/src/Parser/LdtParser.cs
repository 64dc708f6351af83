/*
 * Reads a line-oriented luminaire photometry text file into the shared `Data` model, one header
 * field per line in a fixed order. After the header come the equipment blocks and ten direct
 * ratios. Then the C-plane angles are read and reduced according to the declared symmetry,
 * followed by the gamma angles and the intensity table. `LdCreatorForC` turns these string arrays
 * into a `LightDistribution`, which is recalculated, checked against the header spacings and
 * attached to the first LEO. `LineIterator`, `LineContent` and the scratch fields are shared by
 * every helper, so the helpers must run in the order `ReadData` calls them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Import.Enums;
using Landeno.PhotometrySuite.Import.Helper;

namespace Landeno.PhotometrySuite.Import.Parser
{
    internal class LdtParser : Parser
    {
        #region private fields

        /// <summary>
        /// Never null: the constructor stores a null filename as empty, which makes the ELX base
        /// path empty as well.
        /// </summary>
        private readonly string _filename;
        /// <summary>
        /// Scratch `out` targets reused by every parse call; they only hold meaning right after a
        /// successful parse.
        /// </summary>
        private double _doubleValue;
        /// <summary>
        /// Created only when the first line carries the EULUMDAT/2 marker, and used again for the
        /// report-number line under the same flag.
        /// </summary>
        private ElxParser _elxParser;
        private int _intValue;
        /// <summary>
        /// Set while the equipment blocks are read and passed to the `LightDistribution`
        /// constructor, so equipment parsing must finish before `ld` is built.
        /// </summary>
        private bool _setAbsoluteFlag;

        #endregion

        #region constructor

        public LdtParser(Encoding encoding, string filename, bool useFastInterpolation, double ldcTypeThreshold, Validate validate)
            : base(encoding, useFastInterpolation, ldcTypeThreshold, validate)
        {
            _filename = string.IsNullOrEmpty(filename) ? string.Empty : filename;
        }

        #endregion

        #region override methods

        protected override IPhotometryData ReadData()
        {
            var noOfEquipments = 1;
            var nCPlanes = 0;
            var nLambdaValues = 0;
            var euLuMDat = false;
            var conversionFactor = 1.0;

            var c0 = 0.0;
            var c90 = 0.0;

            // `ReadLine()` is evaluated as an argument, so each header step consumes exactly one
            // line even when parsing fails, which keeps later fields aligned.
            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
            {
                euLuMDat = LineContent.Contains("EULUMDAT/2");
                if (euLuMDat)
                {
                    var path = string.IsNullOrWhiteSpace(_filename) ? string.Empty : Path.GetDirectoryName(_filename) ?? string.Empty;
                    _elxParser = new ElxParser(Data, ImportConstants.TrimCharacter, path);
                    // `Substring(10)` drops the first ten characters of the trimmed line, the
                    // length of the marker, and hands the remainder to the ELX parser.
                    _elxParser.Parse(LineContent.Trim(ImportConstants.TrimCharacter).Substring(10));
                }
                else
                {
                    // The manufacturer is the text before the first slash, but only when that
                    // slash is past index 0; otherwise the whole trimmed line is used.
                    var name = LineContent.IndexOf("/", StringComparison.Ordinal);
                    if (name > 0)
                        Data.ChangeModel.Manufacturer = LineContent.Substring(0, name).Trim(ImportConstants.TrimCharacter);
                    else
                        Data.ChangeModel.Manufacturer = LineContent.Trim(ImportConstants.TrimCharacter);
                }
            }

            if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out _intValue))
            {
                // Values above 3 are clamped to 3 before the enum parse, so e.g. 5 becomes
                // geometry 3.
                if (_intValue > 3)
                    _intValue = 3;
                Data.ChangeModel.Geometry = (LdtGeometry)Enum.Parse(typeof(LdtGeometry), _intValue.ToString());
            }
            var symmetry = LdtSymmetry.Symmetry0;

            if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out _intValue))
                symmetry = (LdtSymmetry)Enum.Parse(typeof(LdtSymmetry), _intValue.ToString());

            if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out _intValue))
                nCPlanes = _intValue;

            // `c0` and `c90` become the expected C-angle and gamma-angle spacings in
            // `CheckITableForConsistency`; a value of 0 disables that check.
            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                c0 = _doubleValue;

            if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out _intValue))
                nLambdaValues = _intValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                c90 = _doubleValue;

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
            {
                if (euLuMDat)
                    _elxParser.Parse(LineContent.Trim(ImportConstants.TrimCharacter));
                else
                    Data.ChangeModel.Metadata.ReportNumber = LineContent.Trim(ImportConstants.TrimCharacter);
            }

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
                Data.ChangeModel.ProductName = LineContent.Trim(ImportConstants.TrimCharacter);

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
                Data.ChangeModel.ProductNumber = LineContent.Trim(ImportConstants.TrimCharacter);

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
                Data.ChangeModel.Metadata.Filename = LineContent;

            if (TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent))
                Data.ChangeModel.Metadata.DateAndOperator = LineContent.Trim(ImportConstants.TrimCharacter);

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Length = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Width = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Height = _doubleValue;

            // `Leos.First()` requires the model to already contain at least one LEO.
            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Leos.First().Length = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Leos.First().Width = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Leos.First().HeightC0 = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Leos.First().HeightC90 = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Leos.First().HeightC180 = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Leos.First().HeightC270 = _doubleValue;

            // Both of these read values are overwritten with computed values at the end of
            // `ReadData`.
            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.DownwardFluxFraction = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.LightOutputRatio = _doubleValue;

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
            {
                // A zero conversion factor is replaced with 1.0, so intensities are never scaled
                // to zero.
                if (_doubleValue.IsZero())
                    _doubleValue = 1.0;
                Data.ChangeModel.Leos.First().Photometry.ConversionFactor = _doubleValue;
                conversionFactor = _doubleValue;
            }

            if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                Data.ChangeModel.Metadata.Tilt = _doubleValue;

            if (TryParseInt(ref LineIterator, DataReader.ReadLine(), out _intValue))
                noOfEquipments = _intValue;

            // This consumes six lines per equipment, or none when the count is below 1.
            var lampsFlux = GetAllEquipmentDataAndFluxOfFirstOne(noOfEquipments, ref LineIterator, DataReader);

            // Exactly ten direct-ratio lines follow; negative values are clamped to 0.
            Data.ChangeModel.DirectRatios = new double[10];
            for (var i = 0; i < Data.ReadModel.DirectRatios.Length; i++)
            {
                if (TryParseDouble(ref LineIterator, DataReader.ReadLine(), out _doubleValue))
                {
                    Data.ChangeModel.DirectRatios[i] = _doubleValue < 0.0 ? 0.0 : _doubleValue;
                }
            }

            string[] cPlanes;

            switch (symmetry)
            {
                case LdtSymmetry.Symmetry1:
                    // With this symmetry one plane is kept and the rest are skipped; `c0` is
                    // forced to 15 so the spacing check compares against 15.
                    cPlanes = GetRequiredCPlanes(1, 1, nCPlanes);
                    c0 = 15d;
                    break;
                case LdtSymmetry.Symmetry4:
                    // Keeps the first `nCPlanes / 4 + 1` angles and skips the rest; with 24 planes
                    // that is 7 kept and 17 skipped.
                    cPlanes = GetRequiredCPlanes(1, nCPlanes / 4 + 1, nCPlanes);
                    break;
                case LdtSymmetry.Symmetry2:
                    // Keeps `nCPlanes / 2 + 1` angles; with 24 planes that is 13 kept and 11
                    // skipped.
                    cPlanes = GetRequiredCPlanes(1, nCPlanes / 2 + 1, nCPlanes);
                    break;
                case LdtSymmetry.Symmetry3:
                    cPlanes = GetRequiredCPlanesForC90C270(nCPlanes);
                    break;
                default:
                    cPlanes = ReadValues(nCPlanes);
                    break;
            }
            // Forced reads keep the array lengths exact, so `iValues` always has `cPlanes.Length *
            // nLambdaValues` entries, e.g. 7 * 37 = 259.
            var gamma = ReadValues(nLambdaValues, forceLineContent: true);
            var iValues = ReadValues(cPlanes.Length * nLambdaValues, forceLineContent: true);

            var ld = new LightDistribution(Data.MsgHandler, lampsFlux, _setAbsoluteFlag, LdcTypeThreshold);

            ILightDistributionCalculator ldcInterface = ld;
            var interfaceChangeableLd = (IChangeableLightDistribution)ld;
            ILightDistributionImportExport ldieInterface = ld;

            var newLdcCreator = new LdCreatorForC(ref LineIterator, 1, conversionFactor,
                                                       gamma, cPlanes, iValues, ldieInterface);
            newLdcCreator.Create();

            // The distribution is recalculated before the consistency check and before the shape
            // and ratios are derived from it.
            interfaceChangeableLd.RecalculateLightDistribution(UseFastInterpolation);
            CheckITableForConsistency(ld, c0, c90, Validate);
            Data.ChangeModel.Leos.First().DetermineShape();
            Data.ChangeModel.Leos.First().Photometry.LightDistribution = ld;

            // The light output ratio and downward fraction from the file are replaced with values
            // computed from the built distribution.
            Data.ChangeModel.LightOutputRatio = ldcInterface.GetLightOutputRatio();
            Data.ChangeModel.DownwardFluxFraction = ldcInterface.IntegratedFluxes.GetDownwardPercentage();

            return Data;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads one trimmed value per line until `count` is reached. Without `forceLineContent`,
        /// the first failed read ends the loop and returns a shorter array. With it, reading
        /// continues and empty content is stored as "0", so the result always has exactly `count`
        /// entries.
        /// </summary>
        private string[] ReadValues(int count, bool forceLineContent = false)
        {
            var values = new List<string>();
            while (values.Count < count)
            {
                if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent, ImportConstants.TrimCharacter, "Not enough values!"))
                {
                    if (!forceLineContent)
                        return values.ToArray();
                }

                if (string.IsNullOrEmpty(LineContent) && forceLineContent)
                    values.Add("0");
                else
                    values.Add(LineContent);
            }
            return values.ToArray();
        }

        /// <summary>
        /// Returns `Std.ReferenceFlux` when there is no equipment; otherwise it returns the flux of
        /// the first equipment, or 0.0 if that line fails to parse. Missing equipment entries are
        /// appended first, so indexes up to `equipmentCount - 1` exist. Each block is count, lamp
        /// name, flux, CCT, CRI and connected load, one line each; a negative count sets the
        /// absolute flag.
        /// </summary>
        private double GetAllEquipmentDataAndFluxOfFirstOne(int equipmentCount, ref int iterator, TextReader reader)
        {
            if (IsNoEquipmentAvailable(equipmentCount))
                return Std.ReferenceFlux;

            for (var i = Data.ReadModel.Equipments.Count; i < equipmentCount; i++)
                Data.ChangeModel.AddEquipment();

            var flux = 0.0;
            for (var i = 0; i < equipmentCount; i++)
            {
                if (TryParseInt(ref iterator, reader.ReadLine(), out _intValue))
                {
                    Data.ChangeModel.Equipments[i].Count = _intValue;
                    if (_intValue < 0)
                        _setAbsoluteFlag = true;
                }

                if (TryParseText(ref iterator, reader.ReadLine(), out LineContent))
                    Data.ChangeModel.Equipments[i].LampName = LineContent.Trim(ImportConstants.TrimCharacter);

                if (TryParseDouble(ref iterator, reader.ReadLine(), out _doubleValue))
                {
                    Data.ChangeModel.Equipments[i].LuminousFlux = _doubleValue;
                    if (i == 0)
                        flux = _doubleValue;
                }

                if (TryParseText(ref iterator, reader.ReadLine(), out LineContent))
                    Data.ChangeModel.Equipments[i].CCT = LineContent.Trim(ImportConstants.TrimCharacter);

                if (TryParseInt(ref iterator, reader.ReadLine(), out _intValue))
                    Data.ChangeModel.Equipments[i].CRI = _intValue;

                if (TryParseDouble(ref iterator, reader.ReadLine(), out _doubleValue))
                    Data.ChangeModel.Equipments[i].ConnectedLoad = _doubleValue;
            }

            return flux;
        }

        /// <summary>
        /// A count of 0 or less marks the first existing equipment with count -1 and the reference
        /// flux, and sets the absolute flag; no lines are consumed.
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

        /// <summary>
        /// Keeps `mc2 - mc1 + 1` forced values and then reads and discards the remaining
        /// `planecount - cplanescount` lines, so the reader ends after the full angle list.
        /// </summary>
        private string[] GetRequiredCPlanes(int mc1, int mc2, int planecount)
        {
            var cplanescount = mc2 - mc1 + 1;
            var cLoad = ReadValues(cplanescount, forceLineContent: true);
            ReadValues(planecount - cplanescount);
            return cLoad.ToArray();
        }

        private string[] GetRequiredCPlanesForC90C270(int planeCount)
        {
            // The `c90` terms cancel, so `c270` is `planeCount / 2 + 1` in integer arithmetic; for
            // 24 planes it is 13.
            var c90 = 3 * planeCount / 4 + 1;
            var c270 = c90 + planeCount / 2 - c90 + 1;

            var csrc = ReadValues(planeCount);
            var start = 0;

            // This finds the first angle of at least 270; if none exists, `start` stays 0 and the
            // list is copied unchanged.
            for (var i = 0; i < csrc.Length; i++)
            {
                TryParseDouble(csrc[i], out var f, logIssues: false);
                if (f >= 270d)
                {
                    start = i;
                    break;
                }
            }

            var dest = new List<string>();

            // This rotates the list to start at 270 and then appends angles from the beginning up
            // to `c270` entries. For 24 planes at 15-degree steps, `start` is 18, which gives 270
            // to 345 (6 values) followed by 0 to 90 (7 values).
            for (var i = 0; i < csrc.Length - start; i++)
                dest.Add(csrc[start + i]);

            var restCount = c270 - dest.Count;
            for (var i = 0; i < restCount; i++)
                dest.Add(csrc[i]);

            return dest.ToArray();
        }

        /// <summary>
        /// Each check runs only when its `Validate` flag is set; the spacing checks also require a
        /// non-zero expected value. Spacings are compared with exact equality. Any mismatch throws
        /// an `LdtParserException` wrapping the specific angle or intensity exception.
        /// </summary>
        private static void CheckITableForConsistency(ILightDistribution ld, double cEquidistance, double gEquidistance, Validate validation)
        {
            if (!cEquidistance.Equals(0.0) && validation.HasFlag(Validate.CAngles))
            {
                var equi = MathToolBox.GetEquidistance(ld.CAngles);
                if (!equi.Equals(cEquidistance))
                {
                    var cae = new CAnglesException("cEquidistance", ExceptionAndMessageStrings.CAnglesIssueString);
                    throw new LdtParserException(string.Empty, ExceptionAndMessageStrings.LdtParserIssueString, cae);
                }
            }

            if (!gEquidistance.Equals(0.0) && validation.HasFlag(Validate.GAngles))
            {
                var equi = MathToolBox.GetEquidistance(ld.GAngles);
                if (!equi.Equals(gEquidistance))
                {
                    var gae = new GAnglesException("gEquidistance", ExceptionAndMessageStrings.GAnglesIssueString);
                    throw new LdtParserException(string.Empty, ExceptionAndMessageStrings.LdtParserIssueString, gae);
                }
            }

            // The intensity table must hold one value per C-angle and gamma-angle pair.
            if (validation.HasFlag(Validate.Intensities) && ld.IValues.Length != ld.CAngles.Length * ld.GAngles.Length)
            {
                var ie = new IntensitiesException("gEquidistance", ExceptionAndMessageStrings.IntensitiesIssueString);
                throw new LdtParserException(string.Empty, ExceptionAndMessageStrings.LdtParserIssueString, ie);
            }
        }

        #endregion
    }
}
