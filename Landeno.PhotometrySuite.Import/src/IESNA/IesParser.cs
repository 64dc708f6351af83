/*
 * Reads an IESNA LM-63 photometry file into the shared photometry data set. ReadData first calls
 * GetKeywords, which takes the version marker, the bracketed keywords up to the TILT line and any
 * TILT value block, and leaves the reader at the numeric header. It then collects 13 header
 * tokens, works out the flux scaling, converts the units and sets the geometry. Next it reads the
 * vertical angles, horizontal angles and intensities through ReadValues and hands them to the C or
 * B creator. After recalculating, it stores the flux, the ratios and the distribution in Leos[0]
 * and Equipments[0]. Most problems send an error message and return the partly filled data, and a
 * few validation flags throw IesParserException.
 */
using Landeno.PhotometrySuite.Core.BaseFormat;
using static Landeno.PhotometrySuite.Core.Module;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Landeno.PhotometrySuite.Core.MathFunctions.DoubleExtension;
using static Landeno.PhotometrySuite.Core.MathFunctions.Std;
using static Landeno.PhotometrySuite.Core.Module.MathToolBox;
using ParserConstants = Landeno.PhotometrySuite.Import.Base.ImportConstants;

namespace Landeno.PhotometrySuite.Import.IESNA;

using Public;

/// <summary>
/// The constructor parameters are passed straight on to Base.Parser.
/// </summary>
internal class IesParser(
    System.Text.Encoding encoding,
    bool useFastInterpolation,
    double ldcTypeThreshold,
    Validate validate) : Base.Parser(encoding,
    useFastInterpolation, ldcTypeThreshold, validate)
{
    /// <summary>
    /// Built once from the split characters and used by SplitAny in ReadValues.
    /// </summary>
    private static readonly SearchValues<char> _splitSearchValues = SearchValues.Create(ParserConstants.SplitCharacter);

    /// <summary>
    /// These names are chosen from the first line by GetKeywords, with Format1986 when no known
    /// marker is found.
    /// </summary>
    private enum IesVersion
    {
        Format1986 = 0,
        Format1991 = 1,
        Format1995 = 2,
        Format2002 = 3
    }

    /// <summary>
    /// Positions of the header tokens after the TILT line, used as list indices. InputPower at 12
    /// is why at least 13 tokens are needed.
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

    protected override IPhotometryData ReadData()
    {
        // Get the version and keywords
        var version = IesVersion.Format2002;
        // Must run first: it moves the reader past the keywords and the TILT block so the next
        // line read is the numeric header.
        GetKeywords(ref LineIterator, ref version, DataReader);

        var list = new List<string>();
        // Parse minimum necessary IESNA data
        while (list.Count < 13)
        {
            var line = DataReader.ReadLine();
            if (line is null)
            {
                break;
            }

            if (!TryParseText(ref LineIterator, line, out LineContent))
            {
                continue;
            }

            var stringArray = LineContent.Trim(ParserConstants.TrimCharacter).Split(ParserConstants.SplitCharacter);
            list.AddRange(stringArray.Where(str => !string.IsNullOrEmpty(str)));
        }

        // Check the if minimum necessary IESNA data has been read
        if (list.Count < 13)
        {
            // Too few tokens end the read early, and only the keyword metadata stays filled.
            Data.MsgHandler.SendMessage(this,
                new(MessageType.Error, $"Row {LineIterator}: Missing tags!"));
            return Data;
        }

        // Parsed IESNA data
        TryParseInt(ref LineIterator, list[(int)Metadata.LampAmount], out var lampAmount, "<number of lamps>");
        TryParseDouble(ref LineIterator, list[(int)Metadata.FluxPerLamp], out var fluxPerLamp,
            "<lumens per lamp>");
        TryParseDouble(ref LineIterator, list[(int)Metadata.Multiplier], out var multiplier, "<candela multiplier>");
        TryParseInt(ref LineIterator, list[(int)Metadata.VerticalAngleAmount], out var vAnglesAmount,
            "<number of vertical angles>");
        TryParseInt(ref LineIterator, list[(int)Metadata.HorizontalAngleAmount], out var hAnglesAmount,
            "<number of horizontal angles>");
        TryParseInt(ref LineIterator, list[(int)Metadata.TypeOfPhotometry], out var typeOfPhotometry,
            "<photometric type>");
        TryParseInt(ref LineIterator, list[(int)Metadata.TypeOfUnit], out var typeOfUnit, "<units type>");
        TryParseDouble(ref LineIterator, list[(int)Metadata.Width], out var width, "<width>");
        TryParseDouble(ref LineIterator, list[(int)Metadata.Length], out var length, "<length>");
        TryParseDouble(ref LineIterator, list[(int)Metadata.Height], out var height, "<height>");
        TryParseDouble(ref LineIterator, list[(int)Metadata.InputPower], out var connectedLoad, "<input watts>");

        var factorToFirstFlux = 1.0d;
        // A negative flux per lamp other than -1 throws only when Validate.AbsoluteIndicator is
        // set. Otherwise its absolute value is used below.
        if (fluxPerLamp < 0F && !fluxPerLamp.Equals(-1) && Validate.HasFlag(Validate.AbsoluteIndicator))
        {
            var ex = new AbsoluteIndicatorException("fluxPerLamp", ExceptionAndMessageStrings.AbsIndicatorIesString);
            throw new IesParserException(string.Empty, ExceptionAndMessageStrings.IesParserIssueString, ex);
        }

        // A flux per lamp of exactly -1 marks absolute photometry, which starts from ReferenceFlux
        // and is rescaled after integration.
        var fluxIsAbsolute = fluxPerLamp.Equals(-1);
        double flux;
        if (fluxIsAbsolute)
        {
            flux = ReferenceFlux;
        }
        else
        {
            // Example: 2 lamps at 1500 lm give 3000 lm, so the intensities are scaled by
            // ReferenceFlux / 3000.
            flux = lampAmount * Math.Abs(fluxPerLamp);
            factorToFirstFlux = 1.0d / (flux / ReferenceFlux);
        }

        // A negative multiplier is replaced by 1.
        if (multiplier < 0)
        {
            multiplier = 1.0;
        }

        // Dimensions end up in millimetres. Any unit code other than 1 or 2 stops the read before
        // the geometry and intensities are set.
        switch (typeOfUnit)
        {
            case 1: // Feet
                width = FeetToMillimeter(width);
                length = FeetToMillimeter(length);
                height = FeetToMillimeter(height);
                break;
            case 2: // Meters
                width *= 1000;
                length *= 1000;
                height *= 1000;
                break;
            default:
                Data.MsgHandler.SendMessage(this,
                    new(MessageType.Error, "<units type> existiert nicht!"));
                return Data;
        }

        // The product is taken as a long so it can be checked against int.MaxValue. For example,
        // 50000 × 50000 = 2.5e9 is rejected instead of wrapping to a negative count.
        var valueCount = (long)vAnglesAmount * hAnglesAmount;
        if (vAnglesAmount < 0 || hAnglesAmount < 0 || valueCount > int.MaxValue)
        {
            Data.MsgHandler.SendMessage(this,
                new(MessageType.Error, $"Row {LineIterator}: Invalid number of angles!"));
            return Data;
        }

        //Geometry?
        Data.ChangeModel.Geometry = DetermineGeometry(width, length, height);
        // This shape is later replaced by DetermineShape, which works from the Leo dimensions that
        // DetermineGeometry wrote.
        Data.ChangeModel.Leos[0].LightEmittingObjectShape = DetermineLuminousOpening(width, length, height);
        // Intensity values
        var vAngles = ReadValues(vAnglesAmount, "vAngles");
        var hAngles = ReadValues(hAnglesAmount, "hAngles");
        var values = ReadValues((int)valueCount, "intensity");
        var data = CreateLightDistribution(Data.MsgHandler, flux, fluxIsAbsolute, LdcTypeThreshold);
        // One distribution object is used through three interfaces: read access, changing and bulk
        // creation.
        var dataAccess = (ILightDistributionCalculator)data;
        var dataSet = (IChangeableLightDistribution)data;
        var dataCreator = (ILightDistributionImportExport)data;

        // This factor normalises to ReferenceFlux and applies the candela multiplier in one step.
        var conversionFactor = factorToFirstFlux * multiplier;

        // Type 1 is read as C planes. Its first horizontal angle must be 0 when Validate.GAngles
        // is set, or the read throws.
        if (typeOfPhotometry == 1)
        {
            if (TryParseDouble(hAngles[0], out var firstHorizontalAngle) && !firstHorizontalAngle.Equals(0) &&
                Validate.HasFlag(Validate.GAngles))
            {
                var ex = new CAnglesException("firstHorizontalAngle", ExceptionAndMessageStrings.HStartValueString);
                throw new IesParserException(string.Empty, ExceptionAndMessageStrings.IesParserIssueString, ex);
            }

            var creatorForC = new LdCreatorForC(ref LineIterator,
                1, conversionFactor, vAngles, hAngles, values, dataCreator);
            creatorForC.Create();
        }

        // Type 2 goes to the B creator. Any other type creates no values before the recalculation
        // below.
        if (typeOfPhotometry == 2)
        {
            var creatorForB = new LdCreatorForB(ref LineIterator,
                1, conversionFactor, vAngles, hAngles, values, dataCreator);
            creatorForB.Create();
        }

        dataSet.RecalculateLightDistribution(UseFastInterpolation);

        // Flux
        if (fluxIsAbsolute)
        {
            dataSet.SetNewTotalFlux(dataAccess.IntegratedFluxes.Sum);
            dataSet.MultiplyITableWithFactor(1.0 / (data.TotalFlux / ReferenceFlux));
            Data.ChangeModel.Equipments[0].Count = -1;
        }
        else
        {
            Data.ChangeModel.Equipments[0].Count = lampAmount;
        }

        // This takes the flux after any rescaling, so relative files store lamps × lumens per lamp
        // here.
        Data.ChangeModel.Equipments[0].LuminousFlux = data.TotalFlux;
        Data.ChangeModel.Equipments[0].ConnectedLoad = connectedLoad;

        // Works from the Leo dimensions written by SetGeometryRectangular or
        // SetGeometryRotationally, so it must run after DetermineGeometry.
        Data.ChangeModel.Leos[0].DetermineShape();
        Data.ChangeModel.Leos[0].Photometry.LightDistribution = data;
        // Only the file's multiplier is stored. The ReferenceFlux scaling is already inside the
        // intensities.
        Data.ChangeModel.Leos[0].Photometry.ConversionFactor = multiplier;
        Data.ChangeModel.LightOutputRatio = dataAccess.GetLightOutputRatio();
        Data.ChangeModel.DownwardFluxFraction = dataAccess.IntegratedFluxes.GetDownwardPercentage();
        return Data;
    }

    /// <summary>
    /// Collects exactly count tokens across as many lines as needed. When a line cannot be read,
    /// for example at the end of the file, the missing places are filled with "0.0". Tokens beyond
    /// count on the last line are dropped. Example: count 5 with lines of 3 and 4 tokens gives 7,
    /// and the last 2 are removed.
    /// </summary>
    private string[] ReadValues(int count, string description)
    {
        var result = new List<string>();
        var errorMessage = "Not enough " + description + " values here!";

        while (result.Count < count)
        {
            if (!TryParseText(ref LineIterator, DataReader.ReadLine(), out LineContent,
                    ParserConstants.TrimCharacter,
                    errorMessage))
            {
                var missing = count - result.Count;
                if (missing <= 0)
                {
                    break;
                }

                for (var i = 0; i < missing; i++)
                {
                    result.Add("0.0");
                }

                break;
            }

            // SplitAny yields ranges into the line. Strings are only made for non-empty segments,
            // so repeated separators add no empty tokens.
            foreach (var range in LineContent.AsSpan().SplitAny(_splitSearchValues))
            {
                var segment = LineContent.AsSpan(range);
                if (!segment.IsEmpty)
                {
                    result.Add(segment.ToString());
                }
            }
        }

        var excess = result.Count - count;
        if (excess > 0)
        {
            result.RemoveRange(result.Count - excess, excess);
        }

        return result.ToArray();
    }

    /// <summary>
    /// A negative dimension marks a round extent, so equal negative values give the circular form
    /// of each shape. Examples in millimetres: -500, -500, 0 gives Circle; 500, 300, 0 gives
    /// Rectangle; -500, -300, 200 gives EllipseCylinder. All zero gives None, and any mix not
    /// listed ends at Circle.
    /// </summary>
    private static LightEmittingObjectShape DetermineLuminousOpening(double width, double length, double height) =>
        IsZero(width) && IsZero(length) && IsZero(height)
            ? LightEmittingObjectShape.None
            : IsPositive(width) && IsPositive(length) && IsZero(height)
                ? LightEmittingObjectShape.Rectangle
                : IsPositive(width) && IsPositive(length) && IsPositive(height)
                    ? LightEmittingObjectShape.Cuboid
                    : IsNegative(width) && IsNegative(length) && IsZero(height)
                        ? IsEqual(width, length) ? LightEmittingObjectShape.Circle : LightEmittingObjectShape.Ellipse
                        : IsNegative(width) && IsNegative(length) && IsPositive(height)
                            ? IsEqual(width, length) ? LightEmittingObjectShape.Cylinder : LightEmittingObjectShape.EllipseCylinder
                            : IsNegative(width) && IsNegative(length) && IsNegative(height)
                                ? IsEqual(width, length) && IsEqual(length, height)
                                    ? LightEmittingObjectShape.Sphere
                                    : LightEmittingObjectShape.Ellipsoid
                                : IsNegative(width) && IsPositive(length) && IsNegative(height)
                                    ? IsEqual(width, height)
                                        ? LightEmittingObjectShape.HalfSphere
                                        : LightEmittingObjectShape.HalfEllipsoidLD
                                    : IsPositive(width) && IsNegative(length) && IsNegative(height)
                                        ? IsEqual(length, height)
                                            ? LightEmittingObjectShape.QuarterSphere
                                            : LightEmittingObjectShape.QuarterEllipsoidLD
                                        : IsNegative(width) && IsZero(length) && IsNegative(height)
                                            ? IsEqual(width, height) ? LightEmittingObjectShape.VerticalCircle : LightEmittingObjectShape.VerticalEllipse
                                            : LightEmittingObjectShape.Circle;

    /// <summary>
    /// Splits a line like "[TEST] 123" into the key "TEST" and the value "123". The key is
    /// upper-cased and the value trimmed. A line with no bracket pair, or with "]" before "[",
    /// returns false and leaves both refs unchanged. "[]" gives an empty key.
    /// </summary>
    private bool SplitKeyword(string content, ref string key, ref string value)
    {
        var start = content.IndexOf("[", StringComparison.Ordinal);
        var end = content.IndexOf("]", StringComparison.Ordinal);

        if (start == -1 || end == -1 || end - start < 1)
        {
            return false;
        }

        key = content.Substring(start + 1, end - start - 1);
        key = key.ToUpper();
        value = content.Substring(end + 1).Trim(ParserConstants.TrimCharacter);

        return true;
    }

    /// <summary>
    /// Reads lines up to and including the TILT line, collecting each bracketed keyword into a list
    /// under its key. A [MORE] line adds to the list of the key before it. When TILT is missing, an
    /// error is sent, nothing is analysed and the reader is left at the end of the file.
    /// </summary>
    private void GetKeywords(ref int iterator, ref IesVersion version, TextReader reader)
    {
        //Initialize Keywords
        if (TryParseText(ref iterator, reader.ReadLine(), out LineContent))
        {
            if (LineContent.Contains("IESNA91"))
            {
                version = IesVersion.Format1991;
            }
            else if (LineContent.Contains("IESNA:LM-63-1995"))
            {
                version = IesVersion.Format1995;
            }
            else
            {
                version = LineContent.Contains("IESNA:LM-63-2002") ? IesVersion.Format2002 : IesVersion.Format1986;
            }
        }

        //Check for TILT
        var tiltFound = false;
        var keywordDict = new Dictionary<string, List<string>>();

        if (LineContent.Contains("TILT="))
        {
            tiltFound = true;
            if (!keywordDict.ContainsKey("TILT"))
            {
                keywordDict["TILT"] = [];
            }

            // Keeps the text after the first five characters, which are the "TILT=" prefix when
            // the line starts with it.
            keywordDict["TILT"].Add(LineContent[5..]);
        }

        var lastKey = string.Empty;

        while (!tiltFound)
        {
            if (!TryParseText(ref iterator, reader.ReadLine(), out LineContent))
            {
                break;
            }

            if (LineContent.Contains("TILT="))
            {
                tiltFound = true;
                if (!keywordDict.ContainsKey("TILT"))
                {
                    keywordDict["TILT"] = [];
                }

                keywordDict["TILT"].Add(LineContent[5..]);
            }
            else
            {
                var key = string.Empty;
                var value = string.Empty;
                if (!SplitKeyword(LineContent, ref key, ref value))
                {
                    continue;
                }

                // A [MORE] line before any other key has no key to extend, so it is stored under
                // MORE itself.
                if (key.Equals("MORE") && !string.IsNullOrEmpty(lastKey))
                {
                    keywordDict[lastKey].Add(value);
                    continue;
                }

                if (!keywordDict.ContainsKey(key))
                {
                    keywordDict[key] = [];
                }

                // Repeated keys add to their list. The analysis below reads only the first entry.
                keywordDict[key].Add(value);
                lastKey = key;
            }
        }

        if (!tiltFound)
        {
            Data.MsgHandler.SendMessage(this,
                new(MessageType.Error, "TILT Schlüsselwort wurde nicht gefunden!"));
            return;
        }

        AnalyzeKeyWordData(keywordDict);

        // List.Contains compares whole entries, so the block is only read when the TILT value is
        // exactly "INCLUDE".
        if (!keywordDict["TILT"].Contains("INCLUDE"))
        {
            return;
        }

        // The tilt values are only consumed so that the reader ends at the numeric header. The
        // second token gives the pair count, so 3 pairs mean 2 + 6 = 8 tokens.
        var tiltValues = new List<string>();
        var tiltValueCount = 2;
        while (tiltValues.Count < tiltValueCount)
        {
            if (!TryParseText(ref iterator, reader.ReadLine(), out LineContent))
            {
                break;
            }

            var tiltArray = LineContent.Trim(ParserConstants.TrimCharacter).Split(ParserConstants.SplitCharacter);
            tiltValues.AddRange(tiltArray.Where(str => !string.IsNullOrEmpty(str)));
            if (tiltValues.Count >= 2)
            {
                TryParseInt(tiltValues[1], out var tiltPairs);
                if (tiltPairs > 0)
                {
                    tiltValueCount = 2 + 2 * tiltPairs;
                }
            }
        }
    }

    private void AnalyzeKeyWordData(IDictionary<string, List<string>> keywords)
    {
        // An empty dictionary leaves RawInformation as it was.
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
            var nearFieldDistances = GetNearFieldDistances(keywords["NEARFIELD"].First());
            Data.ChangeModel.Metadata.NearfieldDistances = nearFieldDistances;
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

        // Read after LAMPCAT, so LAMP wins when both are present. In the same way ISSUEDATE
        // overrides DATE below.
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
            // The out value from TryParseInt is stored whether or not parsing succeeded.
            TryParseInt(keywords["MAINTCAT"].First(), out var result);
            Data.ChangeModel.IesMaintenanceCategory = result;
        }

        if (keywords.ContainsKey("FLASHAREA"))
        {
            TryParseDouble(keywords["FLASHAREA"].First(), out var result);
            Data.ChangeModel.Leos.First().Area = result;
        }

        if (keywords.ContainsKey("LAMPPOSITION"))
        {
            var positions = GetLampPosition(keywords["LAMPPOSITION"].First());
            if (positions is not null)
            {
                Data.ChangeModel.LampPosition = positions;
            }
        }

        if (keywords.ContainsKey("COLORCONSTANT"))
        {
            TryParseDouble(keywords["COLORCONSTANT"].First(), out var result);
            Data.ChangeModel.ColorConstant = result;
        }

        if (keywords.ContainsKey("DATE"))
        {
            Data.ChangeModel.Metadata.DateAndOperator = keywords["DATE"].First();
        }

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
    /// An empty or null string gives an empty array. Each token's TryParseDouble out value is kept
    /// as it comes.
    /// </summary>
    private double[] GetNearFieldDistances(string values)
    {
        if (string.IsNullOrEmpty(values))
        {
            return [];
        }

        var list = new List<string>();
        var stringArray = values.Trim(ParserConstants.TrimCharacter).Split(ParserConstants.SplitCharacter);
        list.AddRange(stringArray.Where(str => !string.IsNullOrEmpty(str)));

        var result = new double[list.Count];
        for (var i = 0; i < result.Length; i++)
        {
            TryParseDouble(list[i], out var distance);
            result[i] = distance;
        }

        return result;
    }

    /// <summary>
    /// Exactly two tokens are needed, read as Z then Y. Any other count returns null, and the
    /// caller then keeps the earlier value.
    /// </summary>
    private double[]? GetLampPosition(string values)
    {
        var list = new List<string>();
        var stringArray = values.Trim(ParserConstants.TrimCharacter).Split(ParserConstants.SplitCharacter);
        list.AddRange(stringArray.Where(str => !string.IsNullOrEmpty(str)));

        if (list.Count != 2)
        {
            return null;
        }

        TryParseDouble(list[0], out var posZ);
        TryParseDouble(list[1], out var posY);

        return [posZ, posY];
    }

    /// <summary>
    /// Chooses a rectangular or rotational geometry from the signs of the three dimensions and
    /// writes the dimensions into the model on the way. Missing positive extents fall back to the
    /// other positive extent or to 100. Example: 200, -100, 0 takes the zero-height branch and
    /// calls SetGeometryRotationally(200, 200, 0), which returns CuboidC90. All zero gives a 100 ×
    /// 100 × 100 cube.
    /// </summary>
    private LdtGeometry DetermineGeometry(double width, double length, double height) =>
        IsZero(width) && IsZero(length) && IsZero(height)
            ? SetGeometryRectangular(100d, 100d, 100d)
            : IsPositive(width) && IsPositive(length) && IsZero(height)
                ? SetGeometryRectangular(width, length, height)
                : IsNegative(width) && IsNegative(length) && IsZero(height)
                    ? SetGeometryRotationally(width, length, 0)
                    : IsZero(height)
                        ? SetGeometryRotationally(IsPositive(width) ? width : IsPositive(length) ? length : 100d,
                            IsPositive(length) ? length : IsPositive(width) ? width : 100d,
                            0)
                        : IsPositive(width) && IsPositive(length) && IsPositive(height)
                            ? SetGeometryRectangular(width, length, height)
                            : IsNegative(width) && IsNegative(length) && IsPositive(height)
                                ? SetGeometryRotationally(0, length, height)
                                : IsPositive(height)
                                    ? SetGeometryRotationally(IsPositive(width) ? width : IsPositive(length) ? length : 100d,
                                        IsPositive(length) ? length : IsPositive(width) ? width : 100d, height)
                                    : IsNegative(width) && IsNegative(length)
                                        ? SetGeometryRotationally(0, length, height)
                                        : IsNegative(width) && IsPositive(length)
                                            ? SetGeometryRotationally(width, length, height)
                                            : IsPositive(width) && IsNegative(length)
                                                ? SetGeometryRotationally(width, length, height)
                                                : IsNegative(width) && IsZero(length)
                                                    ? SetGeometryRotationally(width, height, 0)
                                                    : SetGeometryRotationally(
                                                        IsPositive(width)
                                                            ? width
                                                            : IsPositive(length)
                                                                ? length
                                                                : 100d,
                                                        IsPositive(length)
                                                            ? length
                                                            : IsPositive(width)
                                                                ? width
                                                                : 100d,
                                                        Math.Abs(height));

    /// <summary>
    /// The IES width becomes Length and the IES length becomes Width, both as absolute values, in
    /// the model and in Leos[0]. One height is used for all four sides. Unequal extents give
    /// CuboidC0C90 and equal ones give CuboidC90.
    /// </summary>
    private LdtGeometry SetGeometryRectangular(double width, double length, double height)
    {
        var p1 = Math.Abs(width);
        var p2 = Math.Abs(length);
        var p3 = Math.Abs(height);
        Data.ChangeModel.Width = p2;
        Data.ChangeModel.Length = p1;
        Data.ChangeModel.Height = p3;
        var currentLeo = Data.ChangeModel.Leos[0];
        currentLeo.Length = p1;
        currentLeo.Width = p2;
        currentLeo.HeightC0 = p3;
        currentLeo.HeightC90 = p3;
        currentLeo.HeightC180 = p3;
        currentLeo.HeightC270 = p3;
        return !IsZero(p2 - p1) ? LdtGeometry.CuboidC0C90 : LdtGeometry.CuboidC90;
    }

    /// <summary>
    /// Width is set to zero and the second argument becomes Length. A positive first argument still
    /// returns a cuboid geometry, chosen by comparing the two extents, while zero or negative
    /// returns CylinderOrSpheroid. Example: -300, -300, 0 gives Length 300 and CylinderOrSpheroid.
    /// </summary>
    private LdtGeometry SetGeometryRotationally(double width, double length, double height)
    {
        var length1 = Math.Abs(width);
        var length2 = Math.Abs(length);
        var length3 = Math.Abs(height);
        Data.ChangeModel.Width = 0;
        Data.ChangeModel.Length = length2;
        Data.ChangeModel.Height = length3;
        var currentLeo = Data.ChangeModel.Leos[0];
        currentLeo.Length = length2;
        currentLeo.Width = 0;
        currentLeo.HeightC0 = length3;
        currentLeo.HeightC90 = length3;
        currentLeo.HeightC180 = length3;
        currentLeo.HeightC270 = length3;
        return width > 0.0 ? !IsZero(length1 - length2) ? LdtGeometry.CuboidC0C90 : LdtGeometry.CuboidC90 : LdtGeometry.CylinderOrSpheroid;
    }
}
