/*
 * Builds IES TM-33 documents from an article and writes each one as an XML file. CreateIESTM33s
 * walks every data item, each of its LEOs and each non-null lamp data, and yields one document per
 * emitter, so each document holds a single emitter beside a luminaire derived from the item's
 * geometry. An emitter comes either from a lamp/equipment pair or from each channel of a module.
 * Both paths take an intensity table from a photometry file, parsed and rotated by the surface's
 * LDC rotation, and can add a tab-separated spectrum. ExportIESTM33s serializes the documents in
 * order, trims their text nodes and names the files from a placeholder pattern, adding a numeric
 * suffix to every file after the first.
 */
namespace Landeno.IESTM33.Parsing;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Landeno.IESTM33.Model;
using Landeno.IESTM33.Model.Enums;
using Landeno.IESTM33.Model.IESTM;
using Landeno.IESTM33.Model.IESTM.EmitterNS;
using Landeno.IESTM33.Model.IESTM.EmitterNS.LuminousIntensityNS;
using Landeno.IESTM33.Model.IESTM.LuminaireNS;
using Landeno.IESTM33.Model.IESTM.Utility;
using Landeno.PhotometrySuite.Core.Public;
using Structure;
using StructureEnums;
using Dimensions = Landeno.IESTM33.Model.IESTM.LuminaireNS.Dimensions;
using File = System.IO.File;

public class IESTM33Exporter
{
    private readonly DBA _dba;
    private readonly StructureFunctions _structureFunctions;
    private readonly EmissionAreasFactory _emissionAreasFactory;
    /// <summary>
    /// Invariant culture keeps numbers in file names written with a point decimal separator,
    /// whatever the machine's locale.
    /// </summary>
    private readonly CultureInfo _culture;

    public IESTM33Exporter(DBA dba)
    {
        _dba = dba;
        _structureFunctions = new StructureFunctions();
        _emissionAreasFactory = new EmissionAreasFactory();
        _culture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// Creates the IESTM33 samples.
    /// </summary>
    /// <param name="article">The article.</param>
    /// <param name="pattern">The file name pattern.</param>
    /// <returns></returns>
    public IEnumerable<IESTM33> CreateIESTM33s(Article article, string pattern)
    {
        // Creation refuses to run without a DBA instance, so both public entry points fail before
        // producing any document.
        if (_dba == null)
        {
            throw new InvalidOperationException("DBA is null");
        }

        List<IESTM33> iestm33S = new List<IESTM33>();
        // Result order follows data items, then LEOs, then lamp data, then emitters, and export
        // numbering relies on that order.
        foreach (DataItem dataItem in _structureFunctions.GetDataItems(article))
        {
            iestm33S.AddRange(ProcessDataItem(dataItem, article, pattern));
        }

        return iestm33S;
    }

    /// <summary>
    /// Returns the number of files written, which equals the number of documents created; the
    /// running count also drives the name suffix.
    /// </summary>
    public int ExportIESTM33s(Article article, string outputDirectory, string pattern)
    {
        List<IESTM33> iestmList = CreateIESTM33s(article, pattern).ToList();
        int count = 0;
        foreach (IESTM33 iestm33 in iestmList)
        {
            // The first document keeps its plain name and later ones get "_1", "_2" and so on,
            // even when their names already differ, e.g. "A" then "B" become "A.Xml" and
            // "B_1.Xml".
            ExportFile(article, iestm33, outputDirectory, count);
            count++;
        }

        return count;
    }

    private IEnumerable<IESTM33> ProcessDataItem(DataItem dataItem, Article article, string pattern)
    {
        List<IESTM33> iestm33S = new List<IESTM33>();
        foreach (var leo in dataItem.LEOList)
        {
            // The collection initializer appends the main lamp data after the copied optionals,
            // and nulls are removed next, so a LEO without main lamp data still yields its
            // optionals.
            var lampDatas = new List<LampData>(leo.LampDataOptionals) { leo.LampData };
            lampDatas.RemoveAll(lampData => lampData == null);

            iestm33S.AddRange(ProcessLampData(dataItem, article, lampDatas, leo, pattern));
        }

        return iestm33S;
    }

    /// <summary>
    /// Iterator that yields one document per emitter; every document for a lamp data shares the
    /// same header and luminaire values.
    /// </summary>
    private IEnumerable<IESTM33> ProcessLampData(DataItem dataItem, Article article, List<LampData> lampDatas, LEO leo, string pattern)
    {
        foreach (LampData lampData in lampDatas)
        {
            foreach (Emitter emitter in GetIESTM33Emitters(leo, lampData))
            {
                // The file name always uses the module's first channel, so documents from other
                // channels of the same module get the same base name and are told apart only by
                // the export suffix.
                var iestm33 = new IESTM33
                {
                    Header =
                    {
                        Manufacturer = article.Manufacturer,
                        CatalogNumber = article.GetNumber(0),
                        GTIN = article.Ean,
                        Description = article.GetName(0),
                        Laboratory = "LANDENO GmbH",
                        ReportNumber = "-",
                        ReportDate = DateTime.UtcNow,
                        DocumentCreator = "LANDENO GmbH",
                        DocumentCreationDate = DateTime.UtcNow,
                        UniqueIdentifier = article.InternalIdentifier
                    },
                    Luminaire = GetLuminaire(dataItem),
                    Emitter = new List<Emitter> { emitter },
                    FileName = CreateFileNameFromPattern(article, lampData, pattern, lampData.Module?.Channels?.FirstOrDefault())
                };
                yield return iestm33;
            }
        }
    }

    private Luminaire GetLuminaire(DataItem dataItem)
    {
        Luminaire luminaire = new Luminaire();
        Dimensions dimension;
        // Shape3D selects how SizeX/SizeY/SizeZ map to height, length and width; only the three
        // listed codes set a Shape, and the default leaves it unset while using Z, Y and X
        // directly.
        switch (dataItem.Geo.Shape3D)
        {
            case 4: //Rectangle
                dimension = new Dimensions
                {
                    Height = (decimal)dataItem.Geo.SizeX,
                    Length = (decimal)dataItem.Geo.SizeY,
                    Width = (decimal)dataItem.Geo.SizeX,
                    Shape = Shape.Rectangular
                };
                break;
            case 2: // Senkrechte Platte (XY)
                dimension = new Dimensions
                {
                    Height = (decimal)dataItem.Geo.SizeY,
                    Length = (decimal)dataItem.Geo.SizeZ,
                    Width = (decimal)dataItem.Geo.SizeY,
                    Shape = Shape.DishTallUppRear
                };
                break;
            case 32: // Kugelförmige Flächelichtquelle - KF100
                dimension = new Dimensions
                {
                    Height = (decimal)dataItem.Geo.SizeY,
                    Length = (decimal)dataItem.Geo.SizeX,
                    Width = (decimal)dataItem.Geo.SizeY,
                    Shape = Shape.Round
                };
                break;
            default:
                dimension = new Dimensions
                {
                    Height = (decimal)dataItem.Geo.SizeZ,
                    Length = (decimal)dataItem.Geo.SizeY,
                    Width = (decimal)dataItem.Geo.SizeX
                };
                break;
        }

        // Round the dimensions to 9 decimal places
        dimension.Width = Math.Round(dimension.Width, 9, MidpointRounding.AwayFromZero);
        // Example: a width of 1.0000000005 after the double-to-decimal cast is stored as
        // 1.000000001.
        dimension.Height = Math.Round(dimension.Height, 9, MidpointRounding.AwayFromZero);
        dimension.Length = Math.Round(dimension.Length, 9, MidpointRounding.AwayFromZero);

        luminaire.Dimensions = dimension;

        // Fixed at 1 because ProcessLampData puts exactly one emitter into each document.
        luminaire.NumEmitter = 1;
        return luminaire;
    }

    private void ExportFile(Article article, IESTM33 iestm33, string outputDirectory, int count)
    {
        // Shorten the file name if insanely long
        string fileName = new string(iestm33.FileName.Take(256 - outputDirectory.Length).ToArray()) + ".Xml";
        // The name is cut to 256 minus the directory length before ".Xml" is appended, e.g. a
        // 40-character directory leaves room for 216 name characters.
        string path = Path.Combine(outputDirectory, fileName);
        if (count != 0)
        {
            path = GetUniqueFileName(path, count);
        }

        // Serializing into memory first lets the text nodes be rewritten through XDocument before
        // anything reaches the file.
        XmlSerializer serializer = new XmlSerializer(typeof(IESTM33));

        // As the xml file content is getting serialized, \r\n is placed in case of new line, so every \r\n in the text content is replaced by a space and the text is limited to 259 characters
        using var xmlStream = new MemoryStream();
        // File.Create replaces any existing file at that path; both streams are disposed when the
        // method returns.
        using var fileStream = File.Create(path);
        serializer.Serialize(xmlStream, iestm33);
        // The stream must be rewound, since serialization leaves its position at the end and
        // loading would otherwise read nothing.
        xmlStream.Seek(0, SeekOrigin.Begin);
        var xmlDocument = XDocument.Load(xmlStream);
        foreach (var item in xmlDocument.DescendantNodes().OfType<XText>())
        {
            item.Value = new string(item.Value.Replace("\r\n", " ").Take(259).ToArray());
        }

        xmlDocument.Save(fileStream);
    }

    /// <summary>
    /// One lamp data can yield a lamp emitter (only when both Lamp and Equip are set) followed by
    /// one emitter per module channel, in channel order.
    /// </summary>
    private List<Emitter> GetIESTM33Emitters(LEO leo, LampData lampData)
    {
        List<Emitter> emitters = new List<Emitter>();
        if (lampData.Lamp != null && lampData.Equip != null)
        {
            ProcessLamp(lampData, leo, emitters);
        }

        if (lampData.Module != null)
        {
            foreach (var channel in lampData.Module.Channels)
            {
                ProcessChannel(channel, leo, emitters);
            }
        }

        return emitters;
    }

    private void ProcessChannel(Channel channel, LEO leo, List<Emitter> emitters)
    {
        // A failed parse leaves 0, so a value such as "3000K" or an empty string is written as a
        // CCT of 0.
        int.TryParse(channel.Lamp.LampData.ColorTemperature, out int colorTemperature);
        // RatedLumens is the flux of a single lamp, while LuminousFlux multiplies it by the lamp
        // count, e.g. 2 lamps of 1500 lm give 3000.
        var emitter = new Emitter
        {
            Quantity = channel.Equipment.NoLamps,
            Description = _structureFunctions.GetLanguageDependentInfo(channel, LanguageDependentInfoTypes.Description),
            CatalogNumber = _structureFunctions.GetLanguageDependentInfo(channel, LanguageDependentInfoTypes.CatalogNumber),
            RatedLumens = Convert.ToDecimal(channel.Lamp.LampData.Flux),
            InputWattage = Convert.ToDecimal(channel.Lamp.LampData.Power),
            ColorRendering = new ColorRendering { CIE_CRI = { Ra = channel.Lamp.LampData.ColorIndex } },
            ColorTemperature = new ColorTemperature { FixedCCT = colorTemperature },
            LuminousData = new LuminousData
            {
                LuminousFlux = Convert.ToDecimal(channel.Equipment.NoLamps * channel.Lamp.LampData.Flux),
                MeasuredCCT = colorTemperature
            },
            EmissionAreas = _emissionAreasFactory.GetEmissionAreas(leo)
        };

        double ldcRotation = leo.LightEmittingSurface.LDCRotation;
        var luminousIntensity = new LuminousIntensity();
        // Precedence is the equipment's photometry file, then the lamp's, then the LEO's LDC; the
        // property pattern matches only a non-null byte array.
        if ((channel.Equipment.PhotometryFile?.BinaryContent ?? channel.Lamp.PhotometryFile?.BinaryContent) is { } ldcFile1)
        {
            luminousIntensity = GetLuminousDataLuminousIntensityValues(ldcFile1, ldcRotation);
        }
        else
        {
            luminousIntensity = GetLuminousDataLuminousIntensityValues(leo.LightEmittingSurface.LDC.BinaryContent, ldcRotation);
        }

        emitter.LuminousData.LuminousIntensity = luminousIntensity;

        if (channel.Lamp.SpectrumRef != null)
        {
            // Any line-ending style is accepted and blank lines and lines without a tab are dropped,
            // so NumberWavelength counts only lines holding both fields.
            string[] parts = channel.Lamp.SpectrumRef.Content.Split(["\r\n", "\n", "\r"], StringSplitOptions.RemoveEmptyEntries).Where(l => l.Contains('\t')).ToArray();
            emitter.SpectralData.AngularSpectral.NumberWavelength = parts.Length;

            foreach (string line in parts)
            {
                // Each line is "wavelength<TAB>value". Commas become points so decimal-comma data
                // parses under the invariant culture. The number styles allow no sign but accept
                // surrounding whitespace.
                var spektralData = line.Replace(',', '.').Split('\t');
                // Spectral points carry -1 for both angles, unlike intensity entries, which hold
                // real angles. A value that fails to parse, such as a negative number, throws and
                // stops the whole export, and fields after the second tab are ignored.
                emitter.SpectralData.AngularSpectral.IntData.Add(new IntData
                {
                    h = -1,
                    v = -1,
                    w = decimal.Parse(spektralData[0], NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture),
                    Value = decimal.Parse(spektralData[1], NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture)
                });
            }
        }

        emitters.Add(emitter);
    }

    /// <summary>
    /// Unlike the channel path, the input wattage comes from the equipment's total load, and the
    /// flux depends on whether the lamp's photometry is absolute.
    /// </summary>
    private void ProcessLamp(LampData lampData, LEO leo, List<Emitter> emitters)
    {
        var emitter = new Emitter
        {
            Quantity = lampData.Equip.NoLamps,
            Description = _structureFunctions.GetLanguageDependentInfo(lampData, LanguageDependentInfoTypes.Description),
            CatalogNumber = _structureFunctions.GetLanguageDependentInfo(lampData, LanguageDependentInfoTypes.CatalogNumber),
            RatedLumens = Convert.ToDecimal(lampData.Lamp.LampData.Flux),
            InputWattage = Convert.ToDecimal(lampData.Equip.TotalLoad),
            ColorRendering = new ColorRendering
            {
                CIE_CRI = { Ra = lampData.Lamp.LampData.ColorIndex }
            },
            LuminousData = new LuminousData()
        };
        // Example: 2 lamps of 1000 lm give 1000 with absolute photometry and 2000 otherwise.
        if (lampData.Lamp.LampData.IsAbsolutePhotometry)
        {
            emitter.LuminousData.LuminousFlux = Convert.ToDecimal(lampData.Lamp.LampData.Flux);
        }
        else
        {
            emitter.LuminousData.LuminousFlux = Convert.ToDecimal(lampData.Equip.NoLamps * lampData.Lamp.LampData.Flux);
        }

        int.TryParse(lampData.Lamp.LampData.ColorTemperature, out int colorTemperature);
        emitter.ColorTemperature = new ColorTemperature { FixedCCT = colorTemperature };
        emitter.LuminousData.MeasuredCCT = colorTemperature;

        double ldcRotation = leo.LightEmittingSurface.LDCRotation;

        var luminousIntensity = new LuminousIntensity();
        // When the equipment does not allow lamp override, the LEO's LDC is used even if equipment
        // or lamp carry their own file; otherwise the same precedence as for channels applies.
        if (!lampData.Equip.LampCanOverridePhotometry)
        {
            luminousIntensity = GetLuminousDataLuminousIntensityValues(leo.LightEmittingSurface.LDC.BinaryContent, ldcRotation);
        }
        else
        {
            if ((lampData.Equip.PhotometryFile?.BinaryContent ?? lampData.Lamp.PhotometryFile?.BinaryContent) is { } ldcFile1)
            {
                luminousIntensity = GetLuminousDataLuminousIntensityValues(ldcFile1, ldcRotation);
            }
            else
            {
                luminousIntensity = GetLuminousDataLuminousIntensityValues(leo.LightEmittingSurface.LDC.BinaryContent, ldcRotation);
            }
        }
        emitter.LuminousData.LuminousIntensity = luminousIntensity;

        emitter.EmissionAreas = _emissionAreasFactory.GetEmissionAreas(leo);

        // Spectrum lines are split and parsed exactly as in ProcessChannel.
        if (lampData.Lamp.SpectrumRef != null)
        {
            string[] parts = lampData.Lamp.SpectrumRef.Content.Split(["\r\n", "\n", "\r"], StringSplitOptions.RemoveEmptyEntries).Where(l => l.Contains('\t')).ToArray();
            emitter.SpectralData.AngularSpectral.NumberWavelength = parts.Length;

            foreach (string line in parts)
            {
                var spektralData = line.Replace(',', '.').Split('\t');
                emitter.SpectralData.AngularSpectral.IntData.Add(new IntData
                {
                    h = -1,
                    v = -1,
                    w = decimal.Parse(spektralData[0], NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture),
                    Value = decimal.Parse(spektralData[1], NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture)
                });
            }
        }

        emitters.Add(emitter);
    }

    /// <summary>
    /// Parses the photometry bytes, rotates the distribution and flattens it into one IntData per
    /// C/gamma pair. Each C angle is written as h and each gamma angle as v, with C as the outer
    /// loop.
    /// </summary>
    private LuminousIntensity GetLuminousDataLuminousIntensityValues(byte[] ldcFile, double rotation)
    {
        LuminousIntensity result = new LuminousIntensity();
        List<IntData> intDatas = new List<IntData>();
        using (MemoryStream msPhotometryData = new MemoryStream(ldcFile))
        {
            var data = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Normalize)
                .Parse(msPhotometryData);

            // The rotation is applied before any angles or intensities are read, so the exported
            // table already reflects it.
            data.ChangeLightDistribution.RotateZAxisBy(rotation);

            result = new LuminousIntensity
            {
                NumberHorz = data.CAngles.Length,
                NumberVert = data.GAngles.Length,
                NumberMeasured = data.Intensities.Length,
                AbsolutePhotometry = data.IsAbsolutePhotometry
            };
            int count = 0;
            foreach (double g in data.CAngles)
            {
                foreach (double h in data.GAngles)
                {
                    // The intensity index advances in C-major order: with 3 gamma angles, the
                    // second C angle and third gamma angle read Intensities[1*3+2] =
                    // Intensities[5].
                    IntData intData = new IntData { v = Convert.ToDecimal(h), h = Convert.ToDecimal(g), Value = Convert.ToDecimal(data.Intensities[count]) };
                    intDatas.Add(intData);
                    count++;
                }
            }
        }

        result.IntData = intDatas;
        return result;
    }

    /// <summary>
    /// Inserts the count before the extension, e.g. "out/Lamp.Xml" with count 2 becomes
    /// "out/Lamp_2.Xml"; whether that file already exists is not checked.
    /// </summary>
    private string GetUniqueFileName(string path, int count)
    {
        var directory = Path.GetDirectoryName(path);
        var fileName = Path.GetFileNameWithoutExtension(path);
        var extension = Path.GetExtension(path);

        return Path.Combine(directory, $"{fileName}_{count}{extension}");
    }

    /// <summary>
    /// Placeholders are replaced literally and case-sensitively. An empty or whitespace pattern
    /// gives "name_number", which holds no lamp placeholders, so the replacements below leave it
    /// unchanged.
    /// </summary>
    public string CreateFileNameFromPattern(Article article, LampData lampData, string pattern, Channel channel = null)
    {
        string fileName;
        if (string.IsNullOrWhiteSpace(pattern))
        {
            fileName = $"{article.GetName(0).ToString(_culture)}_{article.GetNumber(0).ToString(_culture)}";
        }
        else
        {
            fileName = pattern.Replace("<Manufacturer_Name>", article.Manufacturer);
            fileName = fileName.Replace("<Article_ID>", article.ID.ToString(_culture));
            fileName = fileName.Replace("<Article_Name>", article.GetName(0));
            fileName = fileName.Replace("<Article_Number>", article.GetNumber(0));
            fileName = fileName.Replace("<Article_Identifier>", article.InternalIdentifier);
            fileName = fileName.Replace("<Article_EAN>", article.Ean);
        }

        if (lampData.Module != null)
        {
            Module module = lampData.Module;
            // The channel is only used for its InternalName; an empty Channel stands in when the
            // module has none.
            channel ??= module.Channels.FirstOrDefault() ?? new Channel();
            string lampNumber = $"{module.GetName(0).ToString(_culture)} {channel.InternalName}";

            // Fallback in case Total Load is 0 or null
            double totalLoad = module?.TotalLoad ?? 0;
            if (totalLoad == 0)
            {
                // Example: channels of 10 W × 2 lamps and 5 W × 1 lamp give a total load of 25.
                totalLoad = module.Channels.Sum(ch => ch.Lamp.LampData.Power * ch.Equipment.NoLamps);
            }

            // Total Flux is the sum of the channel fluxes
            double totalFlux = module.Channels.Sum(ch => ch.Lamp.LampData.Flux * ch.Equipment.NoLamps);

            fileName = fileName.Replace("<Equipment_Power>", totalLoad.ToString(_culture));
            fileName = fileName.Replace("<Lamp_Name>", lampNumber);
            // For modules the lamp number, colour temperature and lamp power placeholders are
            // removed, and the lamp name joins the module name with the channel's internal name.
            fileName = fileName.Replace("<Lamp_Number>", string.Empty);
            fileName = fileName.Replace("<Lamp_Flux>", totalFlux.ToString(_culture));
            fileName = fileName.Replace("<Lamp_ColorTemperature>", string.Empty);
            fileName = fileName.Replace("<Lamp_Power>", string.Empty);
        }
        else
        {
            Equipment equipment = lampData.Equip;
            LampGeometry lampGeometry = lampData.Lamp;
            // When equipment or lamp data is missing, the null-conditional yields null and
            // String.Replace removes the placeholder instead of failing.
            fileName = fileName.Replace("<Equipment_Power>", equipment?.TotalLoad.ToString(_culture));
            fileName = fileName.Replace("<Lamp_Name>", lampGeometry?.GetName(0).ToString(_culture));
            fileName = fileName.Replace("<Lamp_Number>", lampGeometry?.GetNumber(0).ToString(_culture));
            fileName = fileName.Replace("<Lamp_Flux>", lampGeometry?.LampData?.Flux.ToString(_culture));
            fileName = fileName.Replace("<Lamp_ColorTemperature>", lampGeometry?.LampData?.ColorTemperature?.ToString(_culture));
            fileName = fileName.Replace("<Lamp_Power>", lampGeometry?.LampData?.Power.ToString(_culture));
        }

        return Helper.CreateProperFileName(fileName);
    }
}
