/*
 * Reads an IES photometric text file into the shared photometry model. ReadData drives the whole
 * parse through the shared DataReader and LineIterator: GetKeywords consumes the header keywords
 * and the TILT block, the 13 metadata tokens come next, and ReadValues then reads the vertical
 * angles, horizontal angles and intensity table in that order. The dimensions are converted to
 * millimetres and classified by DetermineGeometry and DetermineLuminousOpening. The intensities
 * are handed to a type-specific creator, and the resulting LightDistribution, flux and equipment
 * data are written back into Data.ChangeModel. Every step reads from the same stream, so the order
 * of calls cannot change.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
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
using Landeno.PhotometrySuite.Import.Exceptions;
using Landeno.PhotometrySuite.Import.Helper;
using ValueType = Landeno.PhotometrySuite.Core.Enums.ValueType;

namespace Landeno.PhotometrySuite.Import.Parser;

/// <summary>
/// Parses IES files into the model held by the Parser base class.
/// </summary>
internal class IesParser : Parser
{
    /// <summary>
    /// Each value is an index into the list of whitespace-separated tokens that follow the TILT
    /// block, in file order; the parser reads only these first 13 tokens.
    /// </summary>
    private enum Metadata
    {
        LampAmount = 0,
        FluxPerLamp = 1,
        Multiplier = 2,
        VerticalAngleAmount = 3,
        HorizontalAngleAmount = 4,
        TypeOfPhotometry = 5,
        TypeOfUnit = 6,
        Width = 7,
        Length = 8,
        Height = 9,
        BallastFactor = 10,
        UseInFuture = 11,
        InputPower = 12
    }

    /// <summary>
    /// Set from the first line of the file.
    /// </summary>
    private enum IesVersion
    {
        Format1986 = 0,
        Format1991 = 1,
        Format1995 = 2,
        Format2002 = 3
    }

    // Build split values once at class initialization time.
    private static readonly SearchValues<char> SplitSearchValues =
        SearchValues.Create(ImportConstants.SplitCharacter);

    /// <summary>
    /// All settings are passed straight to the base parser, which exposes them as
    /// UseFastInterpolation, LdcTypeThreshold and Validate.
    /// </summary>
    public IesParser(Encoding encoding, bool useFastInterpolation, double ldcTypeThreshold, Validate validate) :
        base(encoding, useFastInterpolation, ldcTypeThreshold, validate)
    {
    }

    /// <summary>
    /// Returns Data early, with an error message sent, when the metadata is incomplete or invalid;
    /// it throws IesParserException on an invalid absolute indicator or when creating the
    /// distribution fails.
    /// </summary>
    protected override IPhotometryData ReadData()
    {
        var version = IesVersion.Format2002;
        // Must run first, because it moves the reader past the keyword lines and any TILT data so
        // that the next line read is the first metadata line.
        GetKeywords(ref LineIterator, ref version, DataReader);
        var metadata = new List<string>();
        // The metadata can span several lines, so lines are read until at least 13 tokens have
        // been collected; tokens past the thirteenth are collected but never indexed.
        while (metadata.Count < 13)
        {
            var line = DataReader.ReadLine();
            if (line == null)
            {
                break;
            }

            if (TryParseText(ref LineIterator, line, out LineContent))
            {
                var input = LineContent.Trim(ImportConstants.TrimCharacter);
                var data = input.Split(ImportConstants.SplitCharacter);
                metadata.AddRange(data.Where(str => !string.IsNullOrEmpty(str)));
            }
        }

        // The loop also stops when the stream ends, so fewer than 13 tokens means the file ended
        // early.
        if (metadata.Count < 13)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, $"Row {LineIterator}: Missing tags!"));
            return Data;
        }

        TryParseInt(ref LineIterator, metadata[(int)Metadata.LampAmount], out var lampAmount, "<number of lamps>", false);
        TryParseDouble(ref LineIterator, metadata[(int)Metadata.FluxPerLamp], out var fluxPerLamp, "<lumens per lamp>",
            false);
        TryParseDouble(ref LineIterator, metadata[(int)Metadata.Multiplier], out var multiplier,
            "<candela multiplier>", false);
        TryParseInt(ref LineIterator, metadata[(int)Metadata.VerticalAngleAmount], out var verticalAngleAmount,
            "<number of vertical angles>", false);
        TryParseInt(ref LineIterator, metadata[(int)Metadata.HorizontalAngleAmount], out var horizontalAngleAmount,
            "<number of horizontal angles>", false);
        TryParseInt(ref LineIterator, metadata[(int)Metadata.TypeOfPhotometry], out var typeOfPhotometry,
            "<photometric type>", false);
        TryParseInt(ref LineIterator, metadata[(int)Metadata.TypeOfUnit], out var typeOfUnit, "<units type>", false);
        TryParseDouble(ref LineIterator, metadata[(int)Metadata.Width], out var width, "<width>", false);
        TryParseDouble(ref LineIterator, metadata[(int)Metadata.Length], out var length, "<length>", false);
        TryParseDouble(ref LineIterator, metadata[(int)Metadata.Height], out var height, "<height>", false);
        TryParseDouble(ref LineIterator, metadata[(int)Metadata.InputPower], out var inputPower, "<input watts>", false);

        // The product is computed in long so two large counts cannot overflow int before the
        // comparison; passing this check keeps the int multiplication on the intensity count later
        // in the method in range.
        if (verticalAngleAmount < 1 || horizontalAngleAmount < 1 ||
            (long)verticalAngleAmount * horizontalAngleAmount > Array.MaxLength)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error,
                $"Row {LineIterator}: Invalid number of vertical or horizontal angles!"));
            return Data;
        }

        var ballastFactor = 1d;

        //If the flux indicator at the Validation enum is set, Validation is required
        // -> doubles that have a '-' as value, are invalid absolutes
        if (fluxPerLamp < 0 && !fluxPerLamp.Equals(-1) && Validate.HasFlag(Validate.AbsoluteIndicator))
        {
            var ex = new AbsoluteIndicatorException(nameof(fluxPerLamp),
                ExceptionAndMessageStrings.AbsIndicatorIesString);
            throw new IesParserException(string.Empty, ExceptionAndMessageStrings.IesParserIssueString, ex);
        }

        var absoluteIndicator = fluxPerLamp.Equals(-1);
        double totalFlux;
        // For absolute photometry the flux is not known yet, so the reference flux serves as a
        // placeholder until the real value is integrated after the distribution is built.
        if (absoluteIndicator)
        {
            totalFlux = Std.ReferenceFlux;
        }
        else
        {
            // Example: 2 lamps at 1500 lm give totalFlux 3000, and ballastFactor becomes
            // ReferenceFlux / 3000, which rescales the intensities to the reference flux.
            totalFlux = lampAmount * Math.Abs(fluxPerLamp);
            ballastFactor = 1 / (totalFlux / Std.ReferenceFlux);
        }

        // A negative candela multiplier is replaced by 1 rather than flipping the sign of every
        // intensity.
        if (multiplier < 0)
        {
            multiplier = 1;
        }

        // Converts all three dimensions to millimetres; for example, 0.6 m becomes 600. Any unit
        // code other than 1 or 2 stops the import.
        switch (typeOfUnit) //1 feet 2 meters
        {
            case 1:
                width = MathToolBox.FeetToMillimeter(width);
                length = MathToolBox.FeetToMillimeter(length);
                height = MathToolBox.FeetToMillimeter(height);
                break;
            case 2:
                width *= 1000;
                length *= 1000;
                height *= 1000;
                break;
            default:
                Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, "<units type> existiert nicht!"));
                return Data;
        }

        // The signs of the dimensions are kept through the conversion because both classifiers
        // rely on them.
        Data.ChangeModel.Geometry = DetermineGeometry(width, length, height);
        Data.ChangeModel.Leos[0].LightEmittingObjectShape = DetermineLuminousOpening(width, length, height);

        var vAngles = ReadValues(verticalAngleAmount, "vAngles");
        var hAngles = ReadValues(horizontalAngleAmount, "hAngles");
        // Each array is padded with "0.0" if the file ends early, so the intensity array always
        // holds verticalAngleAmount * horizontalAngleAmount entries.
        var intensity = ReadValues(verticalAngleAmount * horizontalAngleAmount, "intensity");

        var ld = new LightDistribution(Data.MsgHandler, totalFlux, absoluteIndicator, LdcTypeThreshold);
        // These are different interface views of the same LightDistribution instance, so changes
        // made through one are visible through the others.
        var readable = ld as ILightDistributionCalculator;
        var changeable = ld as IChangeableLightDistribution;
        var importExport = ld as ILightDistributionImportExport;
        // Folds the flux scaling and the candela multiplier into one factor applied to the raw
        // intensities.
        var conversionFactor = ballastFactor * multiplier;
        try
        {
            // A photometric type that matches neither TypeC nor TypeB creates no intensities; the
            // empty distribution is still recalculated and stored.
            if (typeOfPhotometry == (int)ValueType.TypeC)
            {
                AngleValidation(vAngles, hAngles, true);

                var ldCreatorForC = new LdCreatorForC(ref LineIterator, (int)ValueType.TypeC, conversionFactor, vAngles, hAngles,
                    intensity, importExport);
                ldCreatorForC.Create();
            }

            if (typeOfPhotometry == (int)ValueType.TypeB)
            {
                AngleValidation(vAngles, hAngles, false);

                var ldCreatorForB = new LdCreatorForB(ref LineIterator, (int)ValueType.TypeC, conversionFactor, vAngles, hAngles,
                    intensity, importExport);
                ldCreatorForB.Create();
            }
        }
        catch (Exception e)
        {
            throw new IesParserException(string.Empty, ExceptionAndMessageStrings.IesParserIssueString, e);
        }

        // Must run before the absolute branch, because that branch needs the integrated fluxes
        // this step produces.
        changeable.RecalculateLightDistribution(UseFastInterpolation);

        if (absoluteIndicator)
        {
            // Replaces the placeholder flux with the integrated one, then scales the table by
            // ReferenceFlux / TotalFlux so its intensities match those of a relative file.
            changeable.SetNewTotalFlux(readable.IntegratedFluxes.Sum);
            changeable.MultiplyITableWithFactor(1 / (ld.TotalFlux / Std.ReferenceFlux));
            // A lamp count of -1 marks the equipment as absolute photometry.
            Data.ChangeModel.Equipments[0].Count = -1;
        }
        else
        {
            Data.ChangeModel.Equipments[0].Count = lampAmount;
        }

        Data.ChangeModel.Equipments[0].LuminousFlux = ld.TotalFlux;
        Data.ChangeModel.Equipments[0].ConnectedLoad = inputPower;

        // Runs after the dimensions were assigned through the geometry setters, so the shape is
        // derived from the final values.
        Data.ChangeModel.Leos[0].DetermineShape();

        Data.ChangeModel.Leos[0].Photometry.LightDistribution = ld;
        Data.ChangeModel.Leos[0].Photometry.ConversionFactor = multiplier;

        // Both ratios are read from the recalculated distribution, so they reflect any rescaling
        // done above.
        Data.ChangeModel.LightOutputRatio = readable.GetLightOutputRatio();
        Data.ChangeModel.DownwardFluxFraction = readable.IntegratedFluxes.GetDownwardPercentage();

        return Data;
    }

    /// <summary>
    /// Throws IesParserException when the first vertical angle is not allowed for the photometric
    /// type, or when the horizontal angles decrease.
    /// </summary>
    private static void AngleValidation(string[] vAngles, string[] hAngles, bool isTypeC)
    {
        // If the first vertical angle cannot be parsed, the check on it is skipped.
        if (TryParseDouble(vAngles[0], out var start, false))
        {
            // Type C allows a start of 0 or 90 degrees; the other type allows -90 or 0. The
            // tolerance is 0.001 degrees.
            if (!(isTypeC ? start == 0 || Math.Abs(start - 90) < 0.001 : Math.Abs(start + 90) < 0.001 || start == 0))
            {
                var ex = new CAnglesException("firstVerticalAngle",
                    "In case of IES type C the first vertical angle must be 0 or 90 degree");
                throw new IesParserException(string.Empty, ExceptionAndMessageStrings.IesParserIssueString, ex);
            }
        }

        // double.Parse throws on a malformed token, and ReadData wraps that exception. Equal
        // neighbouring angles pass, because only a strict decrease is rejected.
        var converted = hAngles.Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        for (var i = 0; i < hAngles.Length - 1; i++)
        {
            if (converted[i] > converted[i + 1])
            {
                var ex = new GAnglesException(string.Empty,
                    "In case of IES type C the horizontal angles must have an ascending order");
                throw new IesParserException(string.Empty, ExceptionAndMessageStrings.IesParserIssueString, ex);
            }
        }
    }

    /// <summary>
    /// Collects exactly count tokens across as many lines as needed, continuing from the reader
    /// position left by the previous call.
    /// </summary>
    private string[] ReadValues(int count, string description)
    {
        var values = new List<string>();

        var msgParam = $"Not enough {description} values here!";

        while (values.Count < count)
        {
            // When the stream ends, TryParseText fails, is passed msgParam for its message, and
            // the missing values are filled with "0.0". Example: count 37 with 30 tokens read adds
            // 7 zeros.
            if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent, ImportConstants.TrimCharacter, msgParam))
            {
                // If no more data is available, pad with "0.0" if still below 'count' and exit.
                var deficit = count - values.Count;
                if (deficit > 0)
                {
                    for (var j = 0; j < deficit; j++)
                    {
                        values.Add("0.0");
                    }
                }
                return values.ToArray();
            }

            // Split content via SearchValues<char> and Range
            var span = LineContent.AsSpan();
            // SplitAny splits on each separator character, so adjacent separators produce empty
            // ranges that are skipped below.
            foreach (var range in span.SplitAny(SplitSearchValues))
            {
                var slice = span[range];
                if (!slice.IsEmpty)
                {
                    // Materialize the string ONLY for non-empty tokens to keep semantics
                    // identical to Split(..., StringSplitOptions.RemoveEmptyEntries).
                    values.Add(slice.ToString());
                }
            }
        }

        // Trim excess values if we read too many
        var excess = values.Count - count;
        // One line can push the list past count; the surplus tokens are removed from the end and
        // are not carried over to the next call.
        if (excess > 0)
        {
            values.RemoveRange(values.Count - excess, excess);
        }

        return values.ToArray();
    }

    /// <summary>
    /// Maps the sign pattern of width, length and height to an emitting shape. The checks run in
    /// order, so the first match wins, and any pattern not listed falls back to Round.
    /// </summary>
    private LightEmittingObjectShape DetermineLuminousOpening(double width, double length, double height)
    {
        // 0, 0, 0
        if (width.IsZero() && length.IsZero() && height.IsZero())
        {
            return LightEmittingObjectShape.Point;
        }

        // +, +, 0
        if (width.IsPositive() && length.IsPositive() && height.IsZero())
        {
            return LightEmittingObjectShape.Rectangular;
        }

        // +, +, +
        if (width.IsPositive() && length.IsPositive() && height.IsPositive())
        {
            return LightEmittingObjectShape.Box;
        }

        // -, -, 0
        if (width.IsNegative() && length.IsNegative() && height.IsZero())
        {
            // Equal negative width and length describe a circle; unequal ones describe an ellipse.
            // The same equality test separates the paired shapes in the checks that follow.
            return width.IsEqual(length, double.Epsilon) ? LightEmittingObjectShape.Round : LightEmittingObjectShape.Elliptical;
        }

        // -, -, +
        if (width.IsNegative() && length.IsNegative() && height.IsPositive())
        {
            return width.IsEqual(length, double.Epsilon) ? LightEmittingObjectShape.Cylinder : LightEmittingObjectShape.Cigar;
        }

        // -, -, -
        if (width.IsNegative() && length.IsNegative() && height.IsNegative())
        {
            return width.IsEqual(length, double.Epsilon) && length.IsEqual(height, double.Epsilon)
                ? LightEmittingObjectShape.Sphere
                : LightEmittingObjectShape.Ellipsoid;
        }

        // -, +, -
        if (width.IsNegative() && length.IsPositive() && height.IsNegative())
        {
            return width.IsEqual(height, double.Epsilon) ? LightEmittingObjectShape.Cone : LightEmittingObjectShape.SegmentedCone;
        }

        // +, -, -
        if (width.IsPositive() && length.IsNegative() && height.IsNegative())
        {
            return length.IsEqual(height, double.Epsilon) ? LightEmittingObjectShape.Disk : LightEmittingObjectShape.SegmentedDisk;
        }

        // -, 0, -
        if (width.IsNegative() && length.IsZero() && height.IsNegative())
        {
            return width.IsEqual(height, double.Epsilon) ? LightEmittingObjectShape.ConeBottom : LightEmittingObjectShape.SegmentedConeBottom;
        }

        //default
        return LightEmittingObjectShape.Round;
    }

    /// <summary>
    /// Example: "[TESTLAB] Lab A" gives key "TESTLAB" and value "Lab A". The key is upper-cased, so
    /// lookups are case-insensitive with respect to the file.
    /// </summary>
    private bool SplitKeyword(string content, ref string key, ref string value)
    {
        var start = content.IndexOf("[", StringComparison.Ordinal);
        var end = content.IndexOf("]", StringComparison.Ordinal);
        // Fails when either bracket is missing or the first ']' comes before the first '['.
        if (start == -1 || end == -1 || end - start < 1)
        {
            return false;
        }

        key = content.Substring(start + 1, end - start - 1);
        key = key.ToUpper();
        value = content.Substring(end + 1).Trim(ImportConstants.TrimCharacter);
        return true;
    }

    /// <summary>
    /// Reads the first line to find the version, then reads keyword lines until a TILT= line
    /// appears, then consumes any inline TILT data. The reader is left positioned at the first
    /// metadata line.
    /// </summary>
    private void GetKeywords(
        ref int iterator,
        ref IesVersion version,
        TextReader reader)
    {
        // Any first line without one of the three recognised markers is treated as the 1986
        // format.
        if (TryParseText(ref iterator, reader.ReadLine(), out LineContent))
        {
            if (LineContent.Contains("IESNA91"))
            {
                version = IesVersion.Format1991;
                //determine IES version
            }
            else if (LineContent.Contains("IESNA:LM-63-1995"))
            {
                version = IesVersion.Format1995;
                //determine IES version
            }
            else if (LineContent.Contains("IESNA:LM-63-2002"))
            {
                version = IesVersion.Format2002;
                //determine IES version
            }
            else
            {
                version = IesVersion.Format1986;
            }
        }

        var tilt = false;
        var dict = new Dictionary<string, List<string>>();
        // The TILT line can be the very first line, which is the case for the 1986 format, since
        // that format has no version marker.
        if (LineContent.Contains("TILT="))
        {
            tilt = true;
            if (!dict.ContainsKey("TILT"))
            {
                dict["TILT"] = new List<string>();
            }

            // The first five characters, "TILT=", are dropped, so only the value after the equals
            // sign is stored.
            dict["TILT"].Add(LineContent.Substring(5));
        }

        var keyAccessor = string.Empty;
        while (!tilt)
        {
            if (!TryParseText(ref iterator, reader.ReadLine(), out LineContent))
            {
                break;
            }

            if (LineContent.Contains("TILT="))
            {
                tilt = true;
                if (!dict.ContainsKey("TILT"))
                {
                    dict["TILT"] = new List<string>();
                }

                dict["TILT"].Add(LineContent.Substring(5));
                continue;
            }

            var key = string.Empty;
            var value = string.Empty;
            if (!SplitKeyword(LineContent, ref key, ref value))
            {
                continue;
            }

            // A MORE line continues the most recent keyword and is appended to that keyword's list
            // instead of creating a new entry.
            if (key.Equals("MORE") && !string.IsNullOrEmpty(keyAccessor))
            {
                dict[keyAccessor].Add(value);
                continue;
            }

            if (!dict.ContainsKey(key))
            {
                dict[key] = new List<string>();
            }

            dict[key].Add(value);
            keyAccessor = key;
        }

        // Without a TILT line the keyword data is not applied and the reader has already reached
        // the end of the stream.
        if (!tilt)
        {
            Data.MsgHandler.SendMessage(this, new MessageEventArgs(MessageType.Error, "TILT Schlüsselwort wurde nicht gefunden!"));
            return;
        }

        AnalyzeKeyWordData(dict);

        // This is an exact list match, so only a TILT value of precisely "INCLUDE" leads to inline
        // tilt data being read.
        if (!dict["TILT"].Contains("INCLUDE"))
        {
            return;
        }

        var tiltValues = new List<string>();
        // The first two tokens of the tilt block are read before the pair count is known; the
        // second one is that count.
        var tiltValueCount = 2;
        while (tiltValues.Count < tiltValueCount)
        {
            if (!TryParseText(ref iterator, reader.ReadLine(), out LineContent))
            {
                break;
            }

            var tiltArray = LineContent.Trim(ImportConstants.TrimCharacter).Split(ImportConstants.SplitCharacter);
            tiltValues.AddRange(tiltArray.Where(str => !string.IsNullOrEmpty(str)));
            if (tiltValues.Count >= 2)
            {
                TryParseInt(tiltValues[1], out var tiltPairs);
                if (tiltPairs > 0)
                {
                    // Example: a pair count of 3 raises the target to 2 + 6 = 8 tokens, covering
                    // the angle list and the factor list. The tokens are only consumed, to move
                    // the reader past them, and are not stored.
                    tiltValueCount = 2 + 2 * tiltPairs;
                }
            }
        }
    }

    /// <summary>
    /// Copies recognised keywords into the model, always using the first value when a keyword
    /// appears several times.
    /// </summary>
    private void AnalyzeKeyWordData(IDictionary<string, List<string>> keywords)
    {
        // The full dictionary is stored as the raw information, MORE continuations included.
        if (keywords.Any())
        {
            Data.ChangeModel.Metadata.RawInformation = keywords;
        }

        if (keywords.ContainsKey("TEST"))
        {
            Data.ChangeModel.Metadata.ReportNumber = keywords["TEST"].First();
        }

        if (keywords.ContainsKey("TESTLAB"))
        {
            Data.ChangeModel.Metadata.Laboratory = keywords["TESTLAB"].First();
        }

        if (keywords.ContainsKey("TESTDATE"))
        {
            Data.ChangeModel.Metadata.MeasuringDate = keywords["TESTDATE"].First();
        }

        if (keywords.ContainsKey("NEARFIELD"))
        {
            var values = GetNearFieldDistances(keywords["NEARFIELD"].First());
            Data.ChangeModel.Metadata.NearfieldDistances = values;
        }

        if (keywords.ContainsKey("MANUFAC"))
        {
            Data.ChangeModel.Manufacturer = keywords["MANUFAC"].First();
        }

        if (keywords.ContainsKey("LUMCAT"))
        {
            Data.ChangeModel.ProductNumber = keywords["LUMCAT"].First();
        }

        if (keywords.ContainsKey("LUMINAIRE"))
        {
            Data.ChangeModel.ProductName = keywords["LUMINAIRE"].First();
        }

        if (keywords.ContainsKey("LAMPCAT"))
        {
            Data.ChangeModel.Equipments[0].LampName = keywords["LAMPCAT"].First();
        }

        // LAMP is applied after LAMPCAT, so when both are present the LAMP value wins.
        if (keywords.ContainsKey("LAMP"))
        {
            Data.ChangeModel.Equipments[0].LampName = keywords["LAMP"].First();
        }

        if (keywords.ContainsKey("BALLAST"))
        {
            Data.ChangeModel.Equipments[0].BallastDesignation = keywords["BALLAST"].First();
        }

        if (keywords.ContainsKey("BALLASTCAT"))
        {
            Data.ChangeModel.Equipments[0].BallastArticleNumber = keywords["BALLASTCAT"].First();
        }

        if (keywords.ContainsKey("MAINTCAT"))
        {
            TryParseInt(keywords["MAINTCAT"].First(), out var maintCat, false);
            Data.ChangeModel.IesMaintenanceCategory = maintCat;
        }

        if (keywords.ContainsKey("FLASHAREA"))
        {
            TryParseDouble(keywords["FLASHAREA"].First(), out var area, false);
            Data.ChangeModel.Leos.First().Area = area;
        }

        if (keywords.ContainsKey("LAMPPOSITION"))
        {
            var position = GetLampPosition(keywords["LAMPPOSITION"].First());
            if (position != null)
            {
                Data.ChangeModel.LampPosition = position;
            }
        }

        if (keywords.ContainsKey("COLORCONSTANT"))
        {
            TryParseDouble(keywords["COLORCONSTANT"].First(), out var constant, false);
            Data.ChangeModel.ColorConstant = constant;
        }

        if (keywords.ContainsKey("DATE"))
        {
            Data.ChangeModel.Metadata.DateAndOperator = keywords["DATE"].First();
        }

        // ISSUEDATE is applied after DATE and overwrites it when both are present.
        if (keywords.ContainsKey("ISSUEDATE"))
        {
            Data.ChangeModel.Metadata.DateAndOperator = keywords["ISSUEDATE"].First();
        }

        if (keywords.ContainsKey("OTHER"))
        {
            Data.ChangeModel.Metadata.FileInfos = keywords["OTHER"].First();
        }
    }

    /// <summary>
    /// Splits the NEARFIELD value into its tokens and parses each one; an empty value yields an
    /// empty array.
    /// </summary>
    private double[] GetNearFieldDistances(string values)
    {
        if (string.IsNullOrEmpty(values))
        {
            return Array.Empty<double>();
        }

        var distances = new List<string>();
        var input = values.Trim(ImportConstants.TrimCharacter);
        var data = input.Split(ImportConstants.SplitCharacter);
        distances.AddRange(data.Where(str => !string.IsNullOrEmpty(str)));

        var distance = new double[distances.Count];
        for (var i = 0; i < distance.Length; i++)
        {
            TryParseDouble(distances[i], out var dist, false);
            distance[i] = dist;
        }

        return distance;
    }

    /// <summary>
    /// Returns null unless the value holds exactly two tokens, and the caller then leaves the lamp
    /// position unchanged.
    /// </summary>
    private double[] GetLampPosition(string values)
    {
        var postion = new List<string>();
        var input = values.Trim(ImportConstants.TrimCharacter);
        var data = input.Split(ImportConstants.SplitCharacter);
        postion.AddRange(data.Where(str => !string.IsNullOrEmpty(str)));

        if (postion.Count != 2)
        {
            return null;
        }

        TryParseDouble(postion[0], out var x, false);
        TryParseDouble(postion[1], out var y, false);

        return new[] { x, y };
    }

    /// <summary>
    /// Chooses a rectangular or rotational geometry from the sign pattern and writes the absolute
    /// sizes into the model. Case order matters; for example, the general zero-height branch runs
    /// only after the two matching-sign zero-height cases.
    /// </summary>
    private LdtGeometry DetermineGeometry(double width, double length, double height)
    {
        // 0, 0, 0
        if (width.IsZero() && length.IsZero() && height.IsZero())
        {
            // A point source with no dimensions gets a default 100 mm cube.
            return SetGeometryRectangular(100, 100, 100);
        }

        // +, +, 0
        if (width.IsPositive() && length.IsPositive() && height.IsZero())
        {
            return SetGeometryRectangular(width, length, height);
        }

        // -, -, 0
        if (width.IsNegative() && length.IsNegative() && height.IsZero())
        {
            return SetGeometryRotationally(width, length, 0);
        }

        // +, -, 0 | -, +, 0 | 0 | 0
        if (height.IsZero())
        {
            // set width and length for rotational geometry
            var useLength = (length.IsPositive() ? length :
                width.IsPositive() ? width : 100);
            var useWidth = (width.IsPositive() ? width :
                length.IsPositive() ? length : 100);
            return SetGeometryRotationally(useWidth, useLength, 0);
        }

        // +, +, +
        if (width.IsPositive() && length.IsPositive() && height.IsPositive())
        {
            return SetGeometryRectangular(width, length, height);
        }

        // -, -, +
        if (width.IsNegative() && length.IsNegative() && height.IsPositive())
        {
            return SetGeometryRotationally(0, length, height);
        }

        // +, -, + | -, +, + | 0 | 0
        if (height.IsPositive())
        {
            // set width and length for rotational geometry
            var useLength = (length.IsPositive() ? length :
                width.IsPositive() ? width : 100);
            var useWidth = (width.IsPositive() ? width :
                length.IsPositive() ? length : 100);

            return SetGeometryRotationally(useWidth, useLength, height);
        }

        // -, -, -
        if (width.IsNegative() && length.IsNegative())
        {
            return SetGeometryRotationally(0, length, height);
        }

        // -, +, -
        if (width.IsNegative() && length.IsPositive())
        {
            return SetGeometryRotationally(width, length, height);
        }

        // +, -, -
        if (width.IsPositive() && length.IsNegative())
        {
            return SetGeometryRotationally(width, length, height);
        }

        // -, 0, -
        if (width.IsNegative() && length.IsZero())
        {
            // Here height is passed as the length and 0 as the height.
            return SetGeometryRotationally(width, height, 0);
        }

        // set width and length for rotational geometry
        var useL = (length.IsPositive() ? length :
            width.IsPositive() ? width : 100);
        var useW = (width.IsPositive() ? width :
            length.IsPositive() ? length : 100);

        return SetGeometryRotationally(useW, useL, Math.Abs(height));
    }

    /// <summary>
    /// Stores absolute values only. The model's Width receives the absolute length and its Length
    /// receives the absolute width; on the light emitting object the mapping is the reverse.
    /// </summary>
    private LdtGeometry SetGeometryRectangular(double width, double length, double height)
    {
        var w = Math.Abs(width);
        var l = Math.Abs(length);
        var h = Math.Abs(height);

        Data.ChangeModel.Width = l;
        Data.ChangeModel.Length = w;
        Data.ChangeModel.Height = h;

        var leo = Data.ChangeModel.Leos[0];
        leo.Length = w;
        leo.Width = l;
        leo.HeightC0 = h;
        leo.HeightC90 = h;
        leo.HeightC180 = h;
        leo.HeightC270 = h;

        // Equal sides give BWithSpecificDimensions; for example, 600 x 600 is specific, while 600
        // x 1200 is actual.
        return !(l - w).IsZero() ? LdtGeometry.BWithActualDimensions : LdtGeometry.BWithSpecificDimensions;
    }

    /// <summary>
    /// Width is always stored as 0, and only the absolute length and height are kept.
    /// </summary>
    private LdtGeometry SetGeometryRotationally(double width, double length, double height)
    {
        var w = Math.Abs(width);
        var l = Math.Abs(length);
        var h = Math.Abs(height);
        Data.ChangeModel.Width = 0;
        Data.ChangeModel.Length = l;
        Data.ChangeModel.Height = h;

        var leo = Data.ChangeModel.Leos[0];
        leo.Width = 0;
        leo.Length = l;
        leo.HeightC0 = h;
        leo.HeightC90 = h;
        leo.HeightC180 = h;
        leo.HeightC270 = h;

        // Only a positive width argument leads to a B geometry, so callers passing a negative or
        // zero width always get LdtGeometry.A. Example: (300, 300, 0) gives
        // BWithSpecificDimensions.
        if (width > 0)
        {
            return !(w - l).IsZero() ? LdtGeometry.BWithActualDimensions : LdtGeometry.BWithSpecificDimensions;
        }

        return LdtGeometry.A;
    }
}
