/*
 * Reads one row of semicolon-separated KEY=VALUE tags and writes the decoded luminaire properties
 * onto the mutable model taken from the photometry data given to the constructor. Parse trims the
 * row, splits it into tags and hands each one to ParseTag. ParseTag matches the key by substring
 * and routes the value to a decoder: most decoders map leading letters to enum members or OR
 * together integer codes, and the text tags read files from the directory given at construction.
 * The instance holds no state besides its constructor arguments, so rows can be parsed in any
 * order, but a later tag overwrites what an earlier one set for the same property.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Import.Parser
{

    /// <summary>
    /// Only ParseTag writes to the model; every Get method builds its result from its arguments
    /// alone.
    /// </summary>
    internal class ElxParser
    {
        /// <summary>
        /// Characters stripped from both ends of a row before it is split, so a row wrapped in
        /// delimiter characters still splits cleanly into tags.
        /// </summary>
        private readonly char[] _character;
        /// <summary>
        /// Target of every assignment in ParseTag.
        /// </summary>
        private readonly ILuminaireMutable _data;
        /// <summary>
        /// Text, drawing and image tags each resolve through their own field, though the
        /// constructor gives all four the same path.
        /// </summary>
        private readonly string _descriptionTextDirectory;
        private readonly string _drawingDirectory;
        private readonly string _imageDirectory;
        private readonly string _tenderTextDirectory;

        /// <summary>
        /// All writes go to the object returned by data.ChangeModel, captured once here, so every
        /// tag from every Parse call updates that same object.
        /// </summary>
        public ElxParser(IPhotometryData data, char[] character, string filePath)
        {
            _character = character;
            _imageDirectory = filePath;
            _drawingDirectory = filePath;
            _tenderTextDirectory = filePath;
            _descriptionTextDirectory = filePath;
            _data = data.ChangeModel;
        }

        public void Parse(string rowContent)
        {
            // Empty entries come from a trailing ';' or from ";;" and are dropped, so ParseTag
            // never sees an empty tag. Example with _character = {'#'}: "#LMAN=X;LFAM=Y;#" trims
            // to "LMAN=X;LFAM=Y;" and yields the tags "LMAN=X" and "LFAM=Y".
            foreach (var tag in rowContent.Trim(_character).Split(';').Where(tag => !string.IsNullOrEmpty(tag)))
            {
                ParseTag(tag);
            }
        }

        private void ParseTag(string tag)
        {
            // Only the first two pieces are used, so a value that itself contains '=' is cut
            // there: "LMAN=A=B" sets the manufacturer to "A". A tag with no '=' is skipped.
            var parts = tag.Split('=');

            if (parts.Length < 2)
            {
                return;
            }

            var code = parts[0];
            var value = parts[1];

            // Keys are matched with Contains, not equality, and the checks below are separate ifs
            // rather than an else-chain, so a key such as "XLMAN" still matches and a key holding
            // two names runs both branches. The manufacturer is stored as given, even when it is
            // empty or "NONE".
            if (code.Contains("LMAN"))
            {
                _data.Manufacturer = value;
            }

            // Only "NONE" in upper case counts as the placeholder, since this Equals overload
            // compares ordinally and case-sensitively.
            var validValue = !string.IsNullOrEmpty(value) && !value.Equals("NONE");

            if (code.Contains("LFAM"))
            {
                // An empty or "NONE" family leaves whatever an earlier tag stored.
                if (validValue)
                {
                    _data.ProductFamily = value;
                }
            }

            if (code.Contains("LDTX"))
            {
                // The text is read when the value is usable or when no directory is configured;
                // with an empty directory GetTexts finds no folder and yields an empty dictionary.
                if (validValue || string.IsNullOrEmpty(_descriptionTextDirectory))
                {
                    _data.DescriptionText = GetTexts(_descriptionTextDirectory, value, "DTX");
                }
            }

            if (code.Contains("LTTX"))
            {
                if (validValue || string.IsNullOrEmpty(_tenderTextDirectory))
                {
                    _data.TenderText = GetTexts(_tenderTextDirectory, value, "TTX");
                }
            }

            if (code.Contains("LDRW"))
            {
                if (validValue || string.IsNullOrEmpty(_drawingDirectory))
                {
                    // Path.Combine joins directory and value; with an empty directory the result
                    // is the value alone, so "" and "d1.dxf" give "d1.dxf".
                    _data.DrawingFilename = Path.Combine(_drawingDirectory, value);
                }
            }

            if (code.Contains("LIMA"))
            {
                if (validValue || string.IsNullOrEmpty(_imageDirectory))
                {
                    _data.ImageFilename = Path.Combine(_imageDirectory, value);
                }
            }

            if (code.Contains("LTYP"))
            {
                // First() throws on an empty sequence, so this tag needs at least one equipment,
                // and the LSYM, LFLD and LLUD tags below need at least one Leos entry. Only the
                // first equipment is updated, and the raw value is also kept as the designation.
                _data.Equipments.First().ElxLampType = GetLampType(value);
                _data.Equipments.First().IlcosDesignation = value;
            }

            if (code.Contains("LCGR"))
            {
                _data.ElxControlGear = GetControlGear(value);
            }

            if (code.Contains("LMPS"))
            {
                _data.ElxMountingPosition = GetMountingPosition(value);
            }

            if (code.Contains("LMMD"))
            {
                _data.ElxMountingMode = GetMountingMode(value);
            }

            if (code.Contains("LRFL"))
            {
                _data.ElxReflectorType = GetReflectorType(value);
            }

            if (code.Contains("LOUV"))
            {
                _data.ElxLouvreType = GetLouvreType(value);
            }

            if (code.Contains("LDIF"))
            {
                _data.ElxDiffuserType = GetDiffuserType(value);
            }

            if (code.Contains("LMFC"))
            {
                _data.ElxMaintenanceFactorCategory = GetMaintenanceFactor(value);
            }

            // The number is assigned only when Import.Parser.TryParseInt returns true; otherwise
            // the tag leaves the property untouched.
            if (code.Contains("LESP") && Import.Parser.TryParseInt(value, out var number, false))
            {
                _data.ElxSchockProtection = number;
            }

            if (code.Contains("LIPR"))
            {
                // Every "IP" occurrence is removed, so "IP54" is stored as "54" and a value
                // without the prefix is stored unchanged.
                _data.ElxIngressProtection = value.Replace("IP", string.Empty);
            }

            if (code.Contains("LSTS"))
            {
                var eqotID = 0;
                var gwt = 0;
                // The two locals start at zero and receive the numbers that
                // GetTechnicalSafetyDefinitions reads from S- and G- parts; the method's return
                // value carries the flags.
                _data.ElxSafetyDefinitions = GetTechnicalSafetyDefinitions(value, ref eqotID, ref gwt);
            }

            if (code.Contains("LSYM") && Import.Parser.TryParseInt(value, out var symmetry, false))
            {
                // The parsed integer is cast straight to ElxSymmetry with no range check here, so
                // any number the parser accepts is stored.
                _data.Leos.First().Photometry.ElxSymmetry = (ElxSymmetry)symmetry;
            }

            if (code.Contains("LFLD"))
            {
                _data.Leos.First().Photometry.ElxFluxDistribution = GetFluxDistribution(value);
            }

            if (code.Contains("LLUD"))
            {
                _data.Leos.First().Photometry.ElxLuminanceDistribution = GetLuminanceDistribution(value);
            }

            if (code.Contains("LSHP"))
            {
                _data.ElxShape = GetShape(value);
            }

            if (code.Contains("LSSY"))
            {
                _data.ElxDimensionalSuitability = GetDimensionalSuitability(value);
            }

            if (code.Contains("LSSF"))
            {
                _data.ElxSpecificSuitability = GetSpecificSuitability(value);
            }
        }

        /// <summary>
        /// Maps four country letters to cultures built from fixed numeric identifiers; any other
        /// string gives the invariant culture. Comparison is ordinal and case-sensitive, so "gb" is
        /// not matched.
        /// </summary>
        private CultureInfo GetCultureInfo(string cultureCode)
        {
            if (cultureCode.Equals("D"))
                return new CultureInfo(0x00000407);
            if (cultureCode.Equals("GB"))
                return new CultureInfo(0x00000809);
            if (cultureCode.Equals("F"))
                return new CultureInfo(0x0000040C);
            if (cultureCode.Equals("NL"))
                return new CultureInfo(0x00000413);

            return CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Builds one text per language. Each matching file is read by GetTextContent and keyed by
        /// the culture decoded from the part of its name between the first '_' and the first '.'.
        /// Dictionary.Add throws when two files resolve to the same culture, for example when two
        /// unknown suffixes both fall back to the invariant culture.
        /// </summary>
        private Dictionary<CultureInfo, string> GetTexts(string directory, string filename, string fileType)
        {
            // When the directory does not exist the loop runs over nothing and the method returns
            // an empty dictionary.
            var files = Array.Empty<string>();

            if (Directory.Exists(directory))
            {
                files = Directory.GetFiles(directory);
            }
            
            var texts = new Dictionary<CultureInfo, string>();
            // The part before a '/' names the file; the part after it is the luminaire code.
            var filenameToFilter = Path.GetFileNameWithoutExtension(filename.Split('/')[0]);

            // The type test runs on the full path that GetFiles returns, so text in the directory
            // part also counts as a match. The name must be the tag's file name, alone or followed by '_'
            // and a language code.
            foreach (var file in files.Where(x => x.Contains(fileType) && (Path.GetFileNameWithoutExtension(x).Equals(filenameToFilter) || Path.GetFileName(x).StartsWith(filenameToFilter + "_", StringComparison.Ordinal))))
            {
                // Example: for "ab_GB.DTX", indexOfStart is 2 and indexOfEnd is 5, so Substring(3,
                // 2) gives "GB". For "ab.DTX" with no '_', indexOfStart is -1 and the substring is
                // "ab", which GetCultureInfo maps to the invariant culture.
                var filenameShort = Path.GetFileName(file);
                var indexOfStart = filenameShort.IndexOf('_');
                var indexOfEnd = filenameShort.IndexOf('.');

                // The code is taken after the last '/', so "ab.dtx/L7" passes "L7"; with no '/'
                // the empty code makes GetTextContent return the whole file.
                var text = GetTextContent(
                    file,
                    filename.Contains("/")
                        ? filename.Split('/').Last()
                        : string.Empty
                );

                var culture = GetCultureInfo(
                    filenameShort.Substring(
                        indexOfStart + 1,
                        indexOfEnd - indexOfStart - 1
                    )
                );

                texts.Add(culture, text);
            }

            return texts;
        }

        /// <summary>
        /// Parses only the single character after the first separator, so for "G-650" the text
        /// handed to TryParseInt is "6", and a failed parse gives 0. With no separator IndexOf
        /// returns -1 and the first character is tested instead; a separator at the very end leaves
        /// nothing to take and Substring throws.
        /// </summary>
        private int ExtractNumberFromText(string content, char seperator)
        {
            var index = content.IndexOf(seperator);

            return !Import.Parser.TryParseInt(content.Substring(index + 1, 1), out var value, false) 
                ? 0 
                : value;
        }

        /// <summary>
        /// Decodes as ISO-8859-1. With a code, only lines containing it are kept; every occurrence
        /// of the code is removed, the line is trimmed and the lines are joined with line breaks,
        /// so code "L7" and line "L7 Ceiling lamp" give "Ceiling lamp". A file with no matching
        /// line yields an empty string.
        /// </summary>
        private string GetTextContent(string filename, string luminaireCode)
        {
            if (string.IsNullOrEmpty(luminaireCode))
            {
                using var stream = new StreamReader(filename, Encoding.GetEncoding("ISO-8859-1"));
                return stream.ReadToEnd();
            }
            else
            {
                var text = new StringBuilder();

                using (var file = new StreamReader(filename, Encoding.GetEncoding("ISO-8859-1")))
                {
                    string? line;
                    while ((line = file.ReadLine()) != null)
                    {
                        if (line.Contains(luminaireCode))
                        {
                            text.AppendLine(line.Replace(luminaireCode, string.Empty).Trim());
                        }
                    }
                } 

                return text.ToString();
            }
        }

        private int GetControlGear(string content)
        {
            int code = 0;

            foreach (var part in content.Split('-'))
            {
                code = code | GetControlGearPart(part);
            }

            return code;
        }

        /// <summary>
        /// Decides by the first two characters and, for some B codes, by the third and fourth or by
        /// the total length. Every part except a bare "X" needs at least two characters, because
        /// content[1] is read without a length check. An empty part, as from "A--B", throws on
        /// content[0].
        /// </summary>
        private int GetControlGearPart(string content)
        {
            switch (content[0])
            {
                case 'S':
                    switch (content[1])
                    {
                        case 'S': return 0x00000100;
                        case 'C': return 0x00000200;
                        case 'E': return 0x00000300;
                        case 'L': return 0x00000400;
                    }
                    break;
                case 'I':
                    switch (content[1])
                    {
                        case 'G': return 0x00001000;
                        case 'H': return 0x00002000;
                        case 'C': return 0x00003000;
                    }
                    break;
                case 'B':
                    switch (content[1])
                    {
                        case 'M':
                            // "BM" alone gives 1 and "BMT..." gives 2; "BMR" and "BMS" give 3 and
                            // 5, while any longer code starting with them gives 4 and 6.
                            if (content.Length == 2)
                                return 0x00000001;

                            switch (content[2])
                            {
                                case 'T': return 0x00000002;
                                case 'R': return content.Length == 3 ? 0x00000003 : 0x00000004;
                                case 'S': return content.Length == 3 ? 0x00000005 : 0x00000006;
                            }
                        // An unmatched third character ends the case here, and the method returns
                        // 0.
                        break;

                        case 'E':
                            if (content.Length == 2)
                                return 0x00000007;

                            switch (content[2])
                            {
                                // "BED" gives 8, "BEDT..." gives 0xA, and "BED" followed by any
                                // other character gives 0xC.
                                case 'D': return content.Length == 3 ? 0x00000008 : (content[3].Equals('T') ? 0x0000000A : 0x0000000C);
                                case 'T': return 0x00000009;
                                case 'M': return 0x0000000B;
                            }
                        break;

                        case 'A': return 0x0000000D;
                        case 'R': return 0x0000000E;
                        case 'T': return 0x0000000F;
                        case 'H': return 0x00000010;
                        case 'X': return 0x00000011;
                    }
                break;
                case 'C':
                    switch (content[1])
                    {
                        case 'S': return 0x00010000;
                        case 'P': return 0x00020000;
                        case 'L': return 0x00030000;
                    }
                break;
                case 'T':
                    switch (content[1])
                    {
                        case 'M':
                            // Only the length decides: "TM" gives 0x100000 and any longer TM code
                            // 0x200000; TE codes likewise give 0x300000 or 0x400000.
                            return content.Length == 2 ? 0x00100000 : 0x00200000;
                        case 'E':
                            return content.Length == 2 ? 0x00300000 : 0x00400000;
                    }
                break;
                case 'X':
                    // A bare "X" is the one single-character part that is accepted, and it maps to
                    // 0, the same as an unknown code.
                    if (string.IsNullOrEmpty(content.Substring(1)))
                        return 0x00000000;

                    switch (content[1])
                    {
                        case 'R': return 0x01000000;
                        case 'P': return 0x02000000;
                        case 'V': return 0x03000000;
                        case 'F': return 0x04000000;
                    }
                break;
            }

            return 0x00000000;
        }
        
        /// <summary>
        /// Splits on '/' and ORs one bit per first letter, so "C/W" gives 0x3 and "C/C" still gives
        /// 0x1. D, E and Q parts and any unlisted letter add nothing; an empty part, as from
        /// "C//W", throws on part[0].
        /// </summary>
        private int GetMountingPosition(string content)
        {
            var code = 0;

            foreach (var part in content.Split('/'))
            {
                switch (part[0])
                {
                    case 'D':
                    case 'E':
                    case 'Q':
                        break;
                    case 'C':
                        code |= 0x00000001;
                    break;
                    case 'W':
                        code |= 0x00000002;
                    break;
                    case 'F':
                        code |= 0x00000004;
                    break;
                    case 'O':
                        code |= 0x00000008;
                    break;
                    case 'G':
                        code |= 0x00000010;
                    break;
                    case 'P':
                        code |= 0x00000020;
                    break;
                    case 'R':
                        code |= 0x00000040;
                    break;
                }
            }

            return code;
        }

        /// <summary>
        /// Same scheme with its own letters: "R/D" gives 0x1 | 0x4 = 0x5, and C, Q and unlisted
        /// letters add nothing.
        /// </summary>
        private int GetMountingMode(string content)
        {
            var code = 0;

            foreach (var part in content.Split('/'))
            {
                switch (part[0])
                {
                    case 'C':
                    case 'Q':
                    break;
                    case 'R':
                        code |= 0x00000001;
                    break;
                    case 'S':
                        code |= 0x00000002;
                    break;
                    case 'D':
                        code |= 0x00000004;
                    break;
                    case 'T':
                        code |= 0x00000008;
                    break;
                    case 'A':
                        code |= 0x00000010;
                    break;
                    case 'P':
                        code |= 0x00000020;
                    break;
                    case 'B':
                        code |= 0x00000040;
                    break;
                    case 'H':
                        code |= 0x00000080;
                    break;
                }
            }

            return code;
        }

        /// <summary>
        /// ORs one bit per part letter, and S and G parts also pass their digit after '-' out
        /// through the ref parameters. An unknown letter returns 0x40 at once and drops the bits
        /// already gathered: "F/S-2" gives 0x11 with shockProtectionMark 2, while "F/Z" gives just
        /// 0x40. A later S or G part overwrites the earlier number.
        /// </summary>
        private int GetTechnicalSafetyDefinitions(string content, ref int shockProtectionMark, ref int glowWireTemperature)
        {
            int code = 0;

            foreach (var part in content.Split('/'))
            {
                switch (part[0])
                {
                    case 'F':
                        code |= 0x00000001;
                        break;
                    case 'M':
                        code |= 0x00000002;
                        break;
                    case 'E':
                        code |= 0x00000004;
                        break;
                    case 'B':
                        code |= 0x00000008;
                        break;
                    case 'S':
                        code |= 0x00000010;
                        shockProtectionMark = ExtractNumberFromText(part, '-');
                        break;
                    case 'G':
                        code |= 0x00000020;
                        glowWireTemperature = ExtractNumberFromText(part, '-');
                        break;
                    default:
                        return 0x00000040;
                }
            }

            return code;
        }

        /// <summary>
        /// B and D add nothing, and unlisted letters are ignored. An N part returns 0x10 at once,
        /// which drops earlier bits and skips later parts: "E/C" gives 0x5 and "E/N/C" gives 0x10.
        /// </summary>
        private int GetSpecificSuitability(string content)
        {
            int code = 0;

            foreach (var part in content.Split('/'))
            {
                switch (part[0])
                {
                    case 'B':
                    case 'D':
                        break;
                    case 'E':
                        code |= 0x00000001;
                        break;
                    case 'A':
                        code |= 0x00000002;
                        break;
                    case 'C':
                        code |= 0x00000004;
                        break;
                    case 'L':
                        code |= 0x00000008;
                        break;
                    case 'N':
                        return 0x00000010;
                }
            }

            return code;
        }

        /// <summary>
        /// Only the first character counts; B and every unlisted letter both give ElxShape.R, and
        /// an empty value throws on content[0].
        /// </summary>
        private ElxShape GetShape(string content)
        {
            switch (content[0])
            {
                case 'S': return ElxShape.C;
                case 'C': return ElxShape.Cr;
                case 'B': return ElxShape.R;
                case 'T': return ElxShape.T;
                case 'Q': return ElxShape.S;
                default: return ElxShape.R;
            }
        }

        /// <summary>
        /// An F code needs a recognised second letter; "F" alone or with another letter falls
        /// through to Unknown, as do unlisted first letters.
        /// </summary>
        private ElxLampType GetLampType(string content)
        {
            switch (content[0])
            {
                case 'I': return ElxLampType.Incandescent;
                case 'H': return ElxLampType.HalogenTungsten;
                case 'F':
                    if (content.Length >= 2)
                    {
                        switch (content[1])
                        {
                           case 'B':
                           case 'S':
                              return ElxLampType.DischargeFluorescent;
                           case 'C':
                           case 'D':
                           case 'U':
                              return ElxLampType.Fluorescent;
                        }
                    }
                    break;
                case 'S': return ElxLampType.HighPresureDischarge;
                case 'L': return ElxLampType.Ledmodules;
                case 'Q': return ElxLampType.Led;
                case 'M': return ElxLampType.LowPressureDischarge;
                case 'X': return ElxLampType.Various;
            }

            return ElxLampType.Unknown;
        }

        /// <summary>
        /// D and S codes read the second character without a length check, so a one-character "D"
        /// or "S" throws. "DR" gives D and any other D code DI, "SD" gives S and any other S code
        /// SI, and unlisted letters also give DI.
        /// </summary>
        private ElxFluxDistribution GetFluxDistribution(string content)
        {
            switch (content[0])
            {
                case 'D': return content[1] == 'R' ? ElxFluxDistribution.D : ElxFluxDistribution.DI;
                case 'S': return content[1] == 'D' ? ElxFluxDistribution.S : ElxFluxDistribution.SI;
                case 'I': return ElxFluxDistribution.I;
                default: return ElxFluxDistribution.DI;
            }
        }

        /// <summary>
        /// D codes are decided by the second character and C codes by the third; a code too short
        /// for its check, an unlisted digit, N or any other letter all give U7. Example: a
        /// three-character C code ending in '2' gives C2.
        /// </summary>
        private ElxLuminanceDistribution GetLuminanceDistribution(string content)
        {
            switch (content[0])
            {
                case 'D':
                    if (content.Length >= 2)
                    {
                        switch (content[1])
                        {
                            case '5' : return ElxLuminanceDistribution.D5;
                            case '6' : return ElxLuminanceDistribution.D6;
                            case '7' : return ElxLuminanceDistribution.D7;
                            default: return ElxLuminanceDistribution.U7;
                        }
                    }
                    break;
                case 'C': 
                    if (content.Length >= 3)
                    {
                        switch (content[2])
                        {
                            case '1' : return ElxLuminanceDistribution.C1;
                            case '2' : return ElxLuminanceDistribution.C2;
                            case '3' : return ElxLuminanceDistribution.C3;
                            default: return ElxLuminanceDistribution.U7;
                        }
                    }
                    break;
                case 'N': return ElxLuminanceDistribution.U7;
            }

            return ElxLuminanceDistribution.U7;
        }

        /// <summary>
        /// P and M codes read a second letter, W, M or S, to pick the variant within that family; G
        /// needs no second letter. Everything else, including a one-letter P or M, gives Unknown.
        /// </summary>
        private ElxReflectorType GetReflectorType(string content)
        {
            switch (content[0])
            {
                case 'G': return ElxReflectorType.G;
                case 'P':
                    return content.Length >= 2 
                        ? content[1] switch
                        {
                            'W' => ElxReflectorType.P,
                            'M' => ElxReflectorType.PM,
                            'S' => ElxReflectorType.PS,
                            _ => ElxReflectorType.Unknown
                        }
                        : ElxReflectorType.Unknown;
                case 'M':
                    return content.Length >= 2
                        ? content[1] switch
                        {
                            'W' => ElxReflectorType.M,
                            'M' => ElxReflectorType.MM,
                            'S' => ElxReflectorType.MS,
                            _ => ElxReflectorType.Unknown
                        }
                        : ElxReflectorType.Unknown;
                case 'N': return ElxReflectorType.Unknown;
            }

            return ElxReflectorType.Unknown;
        }

        /// <summary>
        /// Same two-letter scheme as GetReflectorType but with no G entry, so G gives Unknown here.
        /// </summary>
        private ElxLouvreType GetLouvreType(string content)
        {
            switch (content[0])
            {
                case 'P':
                    if (content.Length >= 2)
                    {
                        switch (content[1])
                        {
                            case 'W': return ElxLouvreType.P;
                            case 'M': return ElxLouvreType.PM;
                            case 'S': return ElxLouvreType.PS;
                            default: return ElxLouvreType.Unknown;
                        }
                    }
                    break;
                case 'M': 
                    if (content.Length >= 2)
                    {
                        switch (content[1])
                        {
                            case 'W': return ElxLouvreType.M;
                            case 'M': return ElxLouvreType.MM;
                            case 'S': return ElxLouvreType.MS;
                            default: return ElxLouvreType.Unknown;
                        }
                    }
                    break;
                case 'N': return ElxLouvreType.Unknown;
            }

            return ElxLouvreType.Unknown;
        }

        /// <summary>
        /// G codes accept C or O as the second letter and P codes accept C, P or O; other letters,
        /// one-letter codes and N give Unknown.
        /// </summary>
        private ElxDiffuserType GetDiffuserType(string content)
        {
            switch (content[0])
            {
                case 'G':
                    if (content.Length >= 2)
                    {
                        switch (content[1])
                        {
                            case 'C': return ElxDiffuserType.GC;
                            case 'O': return ElxDiffuserType.GO;
                            default: return ElxDiffuserType.Unknown;
                        }
                    }
                    break;
                case 'P':
                    if (content.Length >= 2)
                    {
                        switch (content[1])
                        {
                            case 'C': return ElxDiffuserType.PC;
                            case 'P': return ElxDiffuserType.PP;
                            case 'O': return ElxDiffuserType.PO;
                            default: return ElxDiffuserType.Unknown;
                        }
                    }
                    break;
                case 'N': return ElxDiffuserType.Unknown;
            }

            return ElxDiffuserType.Unknown;
        }

        /// <summary>
        /// The first letter picks the family and the rest must parse as one of its listed sizes:
        /// "G600" gives G600, and "G601" and "M" give None. "X600" parses but matches no family, so
        /// it also gives None. N is checked first, so a value starting with N never reaches the
        /// parser.
        /// </summary>
        private ElxDimensionalSuitability GetDimensionalSuitability(string content)
        {
            if (content[0] == 'N')
                return ElxDimensionalSuitability.None;

            var numberString = content.Substring(1);

            if (string.IsNullOrEmpty(numberString))
                return ElxDimensionalSuitability.None;
            
            if (!Import.Parser.TryParseInt(numberString, out var number, false))
                return ElxDimensionalSuitability.None;

            switch (content[0])
            {
                case 'G':
                    switch (number)
                    {
                        case 300: return ElxDimensionalSuitability.G300;
                        case 600: return ElxDimensionalSuitability.G600;
                        case 625: return ElxDimensionalSuitability.G625;
                        case 675: return ElxDimensionalSuitability.G675;
                        default: return ElxDimensionalSuitability.None;
                    }
                case 'M': 
                    switch (number)
                    {
                        case 100 : return ElxDimensionalSuitability.M100;
                        case 150: return ElxDimensionalSuitability.M150;
                        case 200: return ElxDimensionalSuitability.M200;
                        default: return ElxDimensionalSuitability.None;
                    }    

            }

            return ElxDimensionalSuitability.None;
        }

        /// <summary>
        /// Only the first letter counts, so "B2" is category B. Letters past F and lower-case
        /// letters give None, and an empty value throws on content[0].
        /// </summary>
        private ElxMaintenanceFactorCategory GetMaintenanceFactor(string content)
        {
            return content[0] switch
            {
                'A' => ElxMaintenanceFactorCategory.A,
                'B' => ElxMaintenanceFactorCategory.B,
                'C' => ElxMaintenanceFactorCategory.C,
                'D' => ElxMaintenanceFactorCategory.D,
                'E' => ElxMaintenanceFactorCategory.E,
                'F' => ElxMaintenanceFactorCategory.F,
                _ => ElxMaintenanceFactorCategory.None
            };
        }
    }
}
