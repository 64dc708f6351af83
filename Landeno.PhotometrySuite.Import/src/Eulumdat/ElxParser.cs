/*
 * Decodes one row of semicolon-separated NAME=VALUE tags and writes the results into a mutable
 * luminaire model. Parse trims the row, splits it into tags and passes each to ParseTag. ParseTag
 * matches tag names by substring and sends each value to a decoder. Text tags load companion files
 * from a directory and group them by language. Coded tags become enum members or integers built by
 * ORing per-letter flags. The parser writes only to the model taken at construction, so a repeated
 * tag overwrites the value an earlier one set.
 */
using System.Globalization;
using System.Text;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Import.Base;

namespace Landeno.PhotometrySuite.Import.Eulumdat;

/// <summary>
/// Holds the trim characters, the target model and one directory, and fills the model from rows
/// passed to Parse in any order.
/// </summary>
internal class ElxParser(IPhotometryData data, char[] character, string filePath)
{
    /// <summary>
    /// Characters stripped from both ends of a row before it is split into tags.
    /// </summary>
    private readonly char[] _character = character;
    /// <summary>
    /// The model is read once here, and every tag writes to this same object.
    /// </summary>
    private readonly ILuminaireMutable _data = data.ChangeModel;
    /// <summary>
    /// All four directories hold the same path, so description texts, tender texts, drawings and
    /// images all resolve against one folder.
    /// </summary>
    private readonly string _descriptionTextDirectory = filePath;
    private readonly string _drawingDirectory = filePath;
    private readonly string _imageDirectory = filePath;
    private readonly string _tenderTextDirectory = filePath;

    /// <summary>
    /// A row such as "LMAN=Acme;LIPR=IP54;" gives two tags. Empty pieces from doubled or trailing
    /// ';' are dropped before ParseTag sees them.
    /// </summary>
    public void Parse(string rowContent)
    {
        var tags = rowContent.Trim(_character)
                             .Split(';')
                             .Where(tag => !string.IsNullOrEmpty(tag));
        foreach (var tag in tags) ParseTag(tag);
    }

    private void ParseTag(string tag)
    {
        // Only the text between the first and second '=' is used as the value; anything after a
        // second '=' is dropped.
        var tagContent = tag.Split('=');
        if (tagContent.Length < 2) return;
        var tagType = tagContent[0];
        var tagValue = tagContent[1];
        // The manufacturer is set for every value, including an empty value or "NONE", unlike the
        // configurable tags below.
        if (tagType.Contains("LMAN")) _data.Manufacturer = tagValue;

        // Empty values and "NONE" are treated as absent for the configurable tags that follow.
        var useConfiguration = !string.IsNullOrEmpty(tagValue) && !tagValue.Equals("NONE");
        if (tagType.Contains("LFAM"))
            if (useConfiguration)
                _data.ProductFamily = tagValue;
        // With an empty directory the tag is applied even for "NONE". GetTexts then finds no
        // folder and stores an empty dictionary.
        if (tagType.Contains("LDTX"))
            if (useConfiguration || string.IsNullOrEmpty(_descriptionTextDirectory))
                _data.DescriptionText = GetTexts(_descriptionTextDirectory, tagValue, "DTX");
        if (tagType.Contains("LTTX"))
            if (useConfiguration || string.IsNullOrEmpty(_tenderTextDirectory))
                _data.TenderText = GetTexts(_tenderTextDirectory, tagValue, "TTX");
        // Path.Combine with an empty directory returns the value unchanged, and with a rooted
        // value it returns that value alone.
        if (tagType.Contains("LDRW"))
            if (useConfiguration || string.IsNullOrEmpty(_drawingDirectory))
                _data.DrawingFilename = Path.Combine(_drawingDirectory, tagValue);
        if (tagType.Contains("LIMA"))
            if (useConfiguration || string.IsNullOrEmpty(_imageDirectory))
                _data.ImageFilename = Path.Combine(_imageDirectory, tagValue);
        // The coded tags below read their first character, so an empty value sets none of them.
        if (string.IsNullOrEmpty(tagValue)) return;
        // The first equipment must exist, or LINQ First throws. The same LTYP value also becomes
        // the ILCOS designation on the next line.
        if (tagType.Contains("LTYP")) _data.Equipments.First().ElxLampType = GetLampType(tagValue);
        if (tagType.Contains("LTYP")) _data.Equipments.First().IlcosDesignation = tagValue;
        if (tagType.Contains("LCGR")) _data.ElxControlGear = GetControlGear(tagValue);
        if (tagType.Contains("LMPS")) _data.ElxMountingPosition = GetMountingPosition(tagValue);
        if (tagType.Contains("LMMD")) _data.ElxMountingMode = GetMountingMode(tagValue);
        if (tagType.Contains("LRFL")) _data.ElxReflectorType = GetReflectorType(tagValue);
        if (tagType.Contains("LOUV")) _data.ElxLouvreType = GetLouvreType(tagValue);
        if (tagType.Contains("LDIF")) _data.ElxDiffuserType = GetDiffuserType(tagValue);
        if (tagType.Contains("LMFC")) _data.ElxMaintenanceFactorCategory = GetMaintenanceFactor(tagValue);
        // The field is written only when the value parses, so an unparsable value leaves the
        // earlier value in place.
        if (tagType.Contains("LESP") && Parser.TryParseInt(tagValue, out var schockProtection))
            _data.ElxSchockProtection = schockProtection;

        // Every "IP" is removed, so "IP54" is stored as "54".
        if (tagType.Contains("LIPR")) _data.ElxIngressProtection = tagValue.Replace("IP", string.Empty);
        if (tagType.Contains("LSTS"))
        {
            var shockProtectionMark = 0;
            var glowWireTemperature = 0;
            _data.ElxSafetyDefinitions = GetTechnicalSafetyDefinitions(tagValue, ref shockProtectionMark,
                ref glowWireTemperature);
        }

        // The parsed integer is cast straight to ElxSymmetry. The first Leos entry must exist, as
        // on the lines that follow.
        if (tagType.Contains("LSYM") && Parser.TryParseInt(tagValue, out var symmetry))
            _data.Leos.First().Photometry.ElxSymmetry = (ElxSymmetry)symmetry;
        if (tagType.Contains("LFLD")) _data.Leos.First().Photometry.ElxFluxDistribution = GetFluxDistribution(tagValue);
        if (tagType.Contains("LLUD"))
            _data.Leos.First().Photometry.ElxLuminanceDistribution = GetLuminanceDistribution(tagValue);
        if (tagType.Contains("LSHP")) _data.ElxShape = GetShape(tagValue);
        if (tagType.Contains("LSSY")) _data.ElxDimensionalSuitability = GetDimensionalSuitability(tagValue);
        if (tagType.Contains("LSSF")) _data.ElxSpecificSuitability = GetSpecificSuitability(tagValue);
    }

    /// <summary>
    /// The numbers are Windows LCIDs for German (Germany), English (United Kingdom), French
    /// (France) and Dutch (Netherlands). Any other code, including a file's own stem, yields the
    /// invariant culture.
    /// </summary>
    private CultureInfo GetCultureInfo(string cultureCode)
    {
        if (cultureCode.Equals("D")) return new CultureInfo(1031);
        if (cultureCode.Equals("GB")) return new CultureInfo(2057);
        if (cultureCode.Equals("F")) return new CultureInfo(1036);
        if (cultureCode.Equals("NL")) return new CultureInfo(1043);
        return CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Returns one text per culture for the stem named in the tag. A value such as "ABC.DTX/L12"
    /// filters on stem "ABC" and keeps only the lines that mention "L12". If the directory does not
    /// exist, the result is empty.
    /// </summary>
    private Dictionary<CultureInfo, string> GetTexts(string directory, string filename, string fileType)
    {
        // With no matching directory the array stays empty, so the loop below never runs.
        var filenames = new string[] { };
        if (Directory.Exists(directory))
            filenames = Directory.GetFiles(directory);


        var languages = new Dictionary<CultureInfo, string>();
        // The part before the first '/' names the file, and its extension is dropped.
        // "ABC.DTX/L12" gives "ABC".
        var filenameToFilter = Path.GetFileNameWithoutExtension(filename.Split('/')[0]);
        // The type marker is matched on the full path; the name must be the name stem, alone or
        // followed by '_' and a language code.
        foreach (var file in filenames.Where(file => file.Contains(fileType) && (Path.GetFileNameWithoutExtension(file).Equals(filenameToFilter) || Path.GetFileName(file).StartsWith(filenameToFilter + "_", StringComparison.Ordinal))))
        {
            var pureFilename = Path.GetFileName(file);
            // Both indexes are the first occurrence. For "ABC_GB.DTX" the dash is at 3 and the
            // point at 6, so the code is "GB". With no '_' the dash is -1, and the whole stem,
            // "ABC", is read as the code.
            var dashIndex = pureFilename.IndexOf('_');
            var pointIndex = pureFilename.IndexOf('.');
            // Text after the last '/' is the luminaire code used to select lines. Without a '/'
            // the whole file is read.
            var text = GetTextContent(file, filename.Contains('/') ? filename.Split('/').Last() : string.Empty);
            var language = GetCultureInfo(pureFilename.Substring(dashIndex + 1, pointIndex - dashIndex - 1));
            // Dictionary.Add throws when two files resolve to the same culture. Two files with
            // unknown codes both resolve to the invariant culture and so collide.
            languages.Add(language, text);
        }

        return languages;
    }

    /// <summary>
    /// Reads only the single character after the first separator: "G-850" yields 8. Without a
    /// separator the index is -1, so the first character is tried. An unparsable character yields
    /// 0.
    /// </summary>
    private int ExtractNumberFromText(string content, char seperator)
    {
        var startIndex = content.IndexOf(seperator);
        return Parser.TryParseInt(content.Substring(startIndex + 1, 1), out var number) ? number : 0;
    }

    /// <summary>
    /// Files are decoded as ISO-8859-1. With no code the whole file is returned as it stands.
    /// </summary>
    private string GetTextContent(string filename, string luminaireCode)
    {
        if (string.IsNullOrEmpty(luminaireCode))
        {
            using var reader = new StreamReader(filename, Encoding.GetEncoding("ISO-8859-1"));
            return reader.ReadToEnd();
        }


        var output = new StringBuilder();
        using var sr = new StreamReader(filename, Encoding.GetEncoding("ISO-8859-1"));
        // Lines without the code are skipped. Each kept line loses every occurrence of the code
        // and is trimmed: "L12 Opal cover" becomes "Opal cover". If no line matches, the result is
        // an empty string.
        while (sr.ReadLine() is { } line)
            if (line.Contains(luminaireCode))
                output.AppendLine(line.Replace(luminaireCode, string.Empty).Trim());

        return output.ToString();
    }

    /// <summary>
    /// Combines '-'-separated parts with OR. "SS-BM" gives 256 | 1 = 257. Each letter group uses
    /// its own bit field, so one part per group combines without overlap. Two parts from the same
    /// group OR into a different value: SS | SC = 768, the SE code.
    /// </summary>
    private int GetControlGear(string content)
    {
        var result = 0;
        var parts = content.Split('-');
        foreach (var part in parts)
        {
            result |= GetControlGearPart(part);
        }
        return result;
    }

    /// <summary>
    /// Maps a part to a number by its first two letters and sometimes a third, plus its length.
    /// Letters beyond those positions only count toward the length tests.
    /// </summary>
    private int GetControlGearPart(string content)
    {
        // The S, I, C, T and B branches read a second character, so a part of one letter gives 0.
        // An empty part, from "--", throws on the first character.
        if (content.Length == 1) return 0;
        switch (content[0])
        {
            case 'S':
                return content[1] switch
                {
                    'S' => 256,
                    'C' => 512,
                    'E' => 768,
                    'L' => 1024,
                    _ => 0
                };

            case 'I':
                return content[1] switch
                {
                    'G' => 4096,
                    'H' => 8192,
                    'C' => 12288,
                    _ => 0
                };

            case 'B':
                switch (content[1])
                {

                    // "BM" alone is 1. The third letter refines it: "BMR" is 3, and any longer
                    // "BMR…" is 4. An unknown third letter breaks out and gives 0.
                    case 'M':
                        if (content.Length == 2) return 1;

                        switch (content[2])
                        {
                            case 'T': return 2;
                            case 'R':
                                if (content.Length == 3) return 3;
                                return 4;
                            case 'S':
                                if (content.Length == 3) return 5;
                                return 6;
                        }

                        break;

                    // "BE" is 7 and "BED" is 8. "BEDT" is 10, and "BED" followed by any other
                    // letter is 12.
                    case 'E':
                        if (content.Length == 2) return 7;
                        switch (content[2])
                        {
                            case 'D':
                                if (content.Length == 3) return 8;
                                if (content[3].Equals('T')) return 10;
                                return 12;
                            case 'T': return 9;
                            case 'M': return 11;
                        }

                        break;

                    case 'A': return 13;
                    case 'R': return 14;
                    case 'T': return 15;
                    case 'H': return 16;
                    case 'X': return 17;
                }

                break;

            case 'C':
                return content[1] switch
                {
                    'P' => 131072,
                    'L' => 196608,
                    'S' => 65536,
                    _ => 0
                };

            // For both TE and TM, the two-letter form and any longer form map to different values.
            case 'T':
                switch (content[1])
                {
                    case 'E':
                        if (content.Length == 2) return 3145728;
                        return 4194304;
                    case 'M':
                        if (content.Length == 2) return 1048576;
                        return 2097152;
                }

                break;

            // A one-letter part already returned 0 above, so here at least one character follows
            // 'X'. An unknown second letter falls through to 0.
            case 'X':
                if (string.IsNullOrEmpty(content[1..])) return 0;
                switch (content[1])
                {
                    case 'R': return 16777216;
                    case 'P': return 33554432;
                    case 'V': return 50331648;
                    case 'F': return 67108864;
                }

                break;
        }

        return 0;
    }

    /// <summary>
    /// ORs one bit per '/'-separated code by its first letter. 'R' breaks out of the switch to add
    /// 64, while D, E, Q and unknown letters add nothing. "C/W/R" gives 1 | 2 | 64 = 67. An empty
    /// part, from "//" or a trailing '/', throws on part[0].
    /// </summary>
    private int GetMountingPosition(string content)
    {
        var result = 0;
        var parts = content.Split('/');
        foreach (var part in parts)
        {
            switch (part[0])
            {
                case 'D': continue;
                case 'E': continue;
                case 'Q': continue;
                case 'C':
                    result |= 0b0001;
                    continue;
                case 'W':
                    result |= 0b0010;
                    continue;
                case 'F':
                    result |= 0b0100;
                    continue;
                case 'O':
                    result |= 0b1000;
                    continue;
                case 'G':
                    result |= 0b0001_0000;
                    continue;
                case 'P':
                    result |= 0b0010_0000;
                    continue;
                case 'R':
                    break;
                default: continue;
            }

            result |= 0b0100_0000;
        }

        return result;
    }

    /// <summary>
    /// Uses the same pattern as GetMountingPosition: 'H' reaches the line after the switch and adds
    /// 128, and C, Q and unknown letters add nothing. "R/S" gives 3.
    /// </summary>
    private int GetMountingMode(string content)
    {
        var result = 0;
        var parts = content.Split('/');
        foreach (var part in parts)
        {
            switch (part[0])
            {
                case 'C': continue;
                case 'Q': continue;
                case 'R':
                    result |= 1;
                    continue;
                case 'S':
                    result |= 0b0010;
                    continue;
                case 'D':
                    result |= 0b0100;
                    continue;
                case 'T':
                    result |= 0b1000;
                    continue;
                case 'A':
                    result |= 0b0001_0000;
                    continue;
                case 'P':
                    result |= 0b0010_0000;
                    continue;
                case 'B':
                    result |= 0b0100_0000;
                    continue;
                case 'H':
                    break;
                default: continue;
            }

            result |= 0b1000_0000;
        }

        return result;
    }

    /// <summary>
    /// ORs flags per '/' part. S and G parts also pass their digit to the ref arguments: "F/S-2"
    /// gives 1 | 16 = 17 and sets the mark to 2. An unknown letter returns 64 at once and discards
    /// the flags gathered so far.
    /// </summary>
    private int GetTechnicalSafetyDefinitions(string content, ref int shockProtectionMark,
        ref int glowWireTemperature)
    {
        var result = 0;
        var parts = content.Split('/');
        foreach (var part in parts)
            switch (part[0])
            {
                case 'F':
                    result |= 0b0001;
                    break;
                case 'M':
                    result |= 0b0010;
                    break;
                case 'E':
                    result |= 0b0100;
                    break;
                case 'B':
                    result |= 0b1000;
                    break;
                case 'S':
                    result |= 0b0001_0000;
                    shockProtectionMark = ExtractNumberFromText(part, '-');
                    break;
                case 'G':
                    result |= 0b0010_0000;
                    glowWireTemperature = ExtractNumberFromText(part, '-');
                    break;
                default: return 0b0100_0000;
            }

        return result;
    }

    /// <summary>
    /// B, D and unknown letters add nothing. 'N' returns 16 at once and discards earlier flags.
    /// "E/C" gives 1 | 4 = 5.
    /// </summary>
    private int GetSpecificSuitability(string content)
    {
        var result = 0;
        var parts = content.Split('/');
        foreach (var part in parts)
            switch (part[0])
            {
                case 'B': break;
                case 'D': break;
                case 'E':
                    result |= 0b0001;
                    break;
                case 'A':
                    result |= 0b0010;
                    break;
                case 'C':
                    result |= 0b0100;
                    break;
                case 'L':
                    result |= 0b1000;
                    break;
                case 'N': return 0b0001_0000;
            }

        return result;
    }

    /// <summary>
    /// Only the first letter counts, and any unknown letter maps to Bended, the same as 'B'.
    /// </summary>
    private ElxShape GetShape(string content)
    {
        return content[0] switch
        {
            'S' => ElxShape.Straight,
            'C' => ElxShape.Curved,
            'B' => ElxShape.Bended,
            'T' => ElxShape.Trapezoidal,
            'Q' => ElxShape.Square,
            _ => ElxShape.Bended
        };
    }

    private ElxLampType GetLampType(string content)
    {
        // ParseTag passes no empty value here or to the other single-letter mappings. 'F'
        // needs a second character; "F" alone or an unknown second letter gives Unset.
        return content[0] switch
        {
            'I' => ElxLampType.Tungsten,
            'H' => ElxLampType.Halogen,
            'F' when content.Length >= 2 => content[1] switch
            {
                'B' or 'S' => ElxLampType.Type2LinearFluorescent,
                'C' or 'D' or 'U' => ElxLampType.Type5LinearFluorescent,
                _ => ElxLampType.Unset
            },
            'S' => ElxLampType.Sodium,
            'L' => ElxLampType.LeightEmittingDiode,
            'Q' => ElxLampType.MetalHalide,
            'M' => ElxLampType.Mercury,
            'X' => ElxLampType.DischargeLamp,
            _ => ElxLampType.Unset
        };
    }

    private ElxFluxDistribution GetFluxDistribution(string content)
    {
        // A one-letter 'D' or 'S' value is irregular. Unknown first letters map to DirectIrregular.
        return content[0] switch
        {
            'D' => content.Length > 1 && content[1] == 'R' ? ElxFluxDistribution.DirectRegullar : ElxFluxDistribution.DirectIrregular,
            'S' => content.Length > 1 && content[1] == 'D' ? ElxFluxDistribution.SemiDirectRegullar : ElxFluxDistribution.SemiDirectIrregular,
            'I' => ElxFluxDistribution.Indirect,
            _ => ElxFluxDistribution.DirectIrregular
        };
    }

    /// <summary>
    /// 'D' takes its percentage from the second character and 'C' from the third, so "Cx2" gives 20
    /// percent. A value too short for its guard falls to Unset.
    /// </summary>
    private ElxLuminanceDistribution GetLuminanceDistribution(string content)
    {
        return content[0] switch
        {
            'D' when content.Length >= 2 => content[1] switch
            {
                '5' => ElxLuminanceDistribution.DirectOnly50Percent,
                '6' => ElxLuminanceDistribution.DirectOnly60Percent,
                '7' => ElxLuminanceDistribution.DirectOnly70Percent,
                _ => ElxLuminanceDistribution.Unset
            },
            'C' when content.Length >= 3 => content[2] switch
            {
                '1' => ElxLuminanceDistribution.DirectIndirectHorizontal10Percent,
                '2' => ElxLuminanceDistribution.DirectIndirectHorizontal20Percent,
                '3' => ElxLuminanceDistribution.DirectIndirectHorizontal30Percent,
                _ => ElxLuminanceDistribution.Unset
            },
            'N' => ElxLuminanceDistribution.Unset,
            _ => ElxLuminanceDistribution.Unset
        };
    }

    /// <summary>
    /// 'P' and 'M' need a second letter. A lone "P" or "M" fails its guard and gives Unset.
    /// </summary>
    private ElxReflectorType GetReflectorType(string content)
    {
        return content[0] switch
        {
            'G' => ElxReflectorType.Specular,
            'P' when content.Length >= 2 => content[1] switch
            {
                'M' => ElxReflectorType.Prismatic,
                'S' => ElxReflectorType.HighlySpecular,
                'W' => ElxReflectorType.Polishet,
                _ => ElxReflectorType.Unset
            },
            'M' when content.Length >= 2 => content[1] switch
            {
                'M' => ElxReflectorType.MatHighlyReflective,
                'S' => ElxReflectorType.MatSpecular,
                'W' => ElxReflectorType.MatPolished,
                _ => ElxReflectorType.Unset
            },
            'N' => ElxReflectorType.Unset,
            _ => ElxReflectorType.Unset
        };
    }

    /// <summary>
    /// Only two-letter P and M codes produce a louvre type. Any other value, including one starting
    /// with 'G', gives Unset.
    /// </summary>
    private ElxLouvreType GetLouvreType(string content)
    {
        return content[0] switch
        {
            'P' when content.Length >= 2 => content[1] switch
            {
                'M' => ElxLouvreType.QuadraticPrismaticHighlyReflective,
                'S' => ElxLouvreType.QuadraticPrismaticSpecular,
                'W' => ElxLouvreType.QuadraticPrismaticPolished,
                _ => ElxLouvreType.Unset
            },
            'M' when content.Length >= 2 => content[1] switch
            {
                'M' => ElxLouvreType.QuadraticMatHighlyReflective,
                'S' => ElxLouvreType.QuadraticMatSpecular,
                'W' => ElxLouvreType.QuadraticMatPolished,
                _ => ElxLouvreType.Unset
            },
            'N' => ElxLouvreType.Unset,
            _ => ElxLouvreType.Unset
        };
    }

    /// <summary>
    /// Clear is the fallback for unknown letters, single-letter values and unknown second letters.
    /// "GO" gives Opal.
    /// </summary>
    private ElxDiffuserType GetDiffuserType(string content)
    {
        return content[0] switch
        {
            'G' when content.Length >= 2 => content[1] switch
            {
                'C' => ElxDiffuserType.Ground,
                'O' => ElxDiffuserType.Opal,
                _ => ElxDiffuserType.Clear
            },
            'P' when content.Length >= 2 => content[1] switch
            {
                'C' => ElxDiffuserType.Prismatic,
                'P' => ElxDiffuserType.MatPrismatic,
                'O' => ElxDiffuserType.OpalPrismatic,
                _ => ElxDiffuserType.Clear
            },
            'N' => ElxDiffuserType.Clear,
            _ => ElxDiffuserType.Clear
        };
    }

    /// <summary>
    /// The first letter picks the group, and the rest must parse as a listed size. "G625" gives
    /// LuminaireGroup_625x312_5. A single letter or a non-numeric rest gives Unset.
    /// </summary>
    private ElxDimensionalSuitability GetDimensionalSuitability(string content)
    {
        if (content[0] == 'N') return ElxDimensionalSuitability.Unset;
        var value = content[1..];
        if (string.IsNullOrEmpty(value)) return ElxDimensionalSuitability.Unset;
        if (!Parser.TryParseInt(value, out var result)) return ElxDimensionalSuitability.Unset;
        return content[0] switch
        {
            'G' => result switch
            {
                300 => ElxDimensionalSuitability.LuminaireGroup_300x300,
                600 => ElxDimensionalSuitability.LuminaireGroup_600x300,
                625 => ElxDimensionalSuitability.LuminaireGroup_625x312_5,
                675 => ElxDimensionalSuitability.LuminaireGroup_675x337_5,
                _ => ElxDimensionalSuitability.Unset
            },
            'M' => result switch
            {
                100 => ElxDimensionalSuitability.FilteredLightAndFlowRateTv100,
                150 => ElxDimensionalSuitability.FilteredLightAndFlowRateTv150,
                200 => ElxDimensionalSuitability.FilteredLightAndFlowRateTv200,
                _ => ElxDimensionalSuitability.Unset
            },
            _ => ElxDimensionalSuitability.Unset
        };
    }

    /// <summary>
    /// Letters A to F map to the six categories in order. 'N' and any other letter give Unset.
    /// </summary>
    private ElxMaintenanceFactorCategory GetMaintenanceFactor(string content)
    {
        return content[0] switch
        {
            'A' => ElxMaintenanceFactorCategory.Clean,
            'B' => ElxMaintenanceFactorCategory.Spotless,
            'C' => ElxMaintenanceFactorCategory.Normal,
            'D' => ElxMaintenanceFactorCategory.Dirty,
            'E' => ElxMaintenanceFactorCategory.VeryDirty,
            'F' => ElxMaintenanceFactorCategory.ExtraordinaryDirty,
            'N' => ElxMaintenanceFactorCategory.Unset,
            _ => ElxMaintenanceFactorCategory.Unset
        };
    }
}
