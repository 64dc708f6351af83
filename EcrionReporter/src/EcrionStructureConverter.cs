/*
 * Builds one data sheet in memory as a Datasheet XML element and then turns it into a PDF. The
 * Assign and HideGroup calls add to _data in the order they are called. Pictures and polar charts
 * are written to temporary files, and only their paths go into the XML, so the stylesheet and
 * Engine read them from disk. Render runs the settings' stylesheet over _data and hands the result
 * to Engine. DeleteTempFiles therefore has to come after Render, because the XML keeps pointing at
 * the files it removes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using Ecrion.Ultrascale;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Gfx.Factory;
using Structure;
using ChartsModule = Landeno.PhotometrySuite.Charts.Module;
using CatalogueFile = Structure.File;
using IO = System.IO;

namespace EcrionReporter
{
    /// <summary>
    /// Collects the data of a data sheet as XML (texts and pictures by name, the article or lamp
    /// list), transforms it with the settings' stylesheet into the formatting document and renders
    /// that with the Ecrion engine into the output file. Pictures are handed to the stylesheet as
    /// temporary files, which DeleteTempFiles removes.
    /// </summary>
    public class EcrionStructureConverter : IEcrionStructure
    {
        private readonly EcrionSettings _settings;
        private readonly DBA _dba;
        /// <summary>
        /// Root of everything handed to the stylesheet. Text and Picture elements stay unique by
        /// their Name attribute, but each list call appends a new ArticleList element, even under a
        /// name already used.
        /// </summary>
        private readonly XElement _data = new XElement("Datasheet");
        /// <summary>
        /// Holds the path of every file SaveTempFile wrote, including pictures later replaced
        /// through Assign, so DeleteTempFiles removes those as well.
        /// </summary>
        private readonly List<string> _tempFiles = new List<string>();
        /// <summary>
        /// Item reads this set while a list is built, so HideGroup only affects lists assigned
        /// after it; only the two group sub types that Item writes are ever looked up.
        /// </summary>
        private readonly HashSet<int> _hiddenGroups = new HashSet<int>();

        public EcrionStructureConverter(EcrionSettings settings, DBA dba)
        {
            _settings = settings;
            _dba = dba;
        }

        /// <summary>A name assigned again takes the new text.</summary>
        public void AssignText(string name, string text)
        {
            Assign("Text", name, text ?? string.Empty);
        }

        /// <summary>A picture without bytes leaves the name unassigned.</summary>
        public void AssignPicture(string name, byte[] picture)
        {
            if (picture != null && picture.Length > 0)
            {
                // Assigning the same name again writes a new temp file and points the element at
                // it; the earlier file stays registered until DeleteTempFiles.
                Assign("Picture", name, SaveTempFile(picture));
            }
        }

        public void HideGroup(int nodeSubType)
        {
            _hiddenGroups.Add(nodeSubType);
        }

        public void AssignArticleList(string name, List<Article> articles, int lcid)
        {
            var list = new XElement("ArticleList", new XAttribute("Name", name));
            foreach (var article in articles)
            {
                var element = Item("Article", article, lcid, article.Picture);
                // Only the first geometry gives Dimensions, and an article without one gets no
                // Dimensions element. Millimetres scales each size by 1000 and rounds, so 0.4567,
                // 0.25 and 0.1 become "457x250x100".
                var geometry = article.Geometries.FirstOrDefault();
                if (geometry != null)
                {
                    element.Add(new XElement("Dimensions", Millimetres(geometry.SizeX, geometry.SizeY, geometry.SizeZ)));
                }

                // The chart is drawn anew for every article and stored as its own temp file; a
                // null result (no distribution, or one that can't be read) just leaves out
                // PolarLdc.
                var ldc = GetPolarLdc(article);
                if (ldc != null)
                {
                    element.Add(new XElement("PolarLdc", SaveTempFile(ldc)));
                }

                // Lamp data without a lamp is skipped. Count falls back to 1 when there is no
                // equipment entry, and the name falls back to the base-language name, as in Item.
                foreach (var lampData in article.GetLampData().Where(lampData => lampData.Lamp != null))
                {
                    var lamp = lampData.Lamp;
                    element.Add(new XElement("Lamp",
                        new XElement("Count", lampData.Equip?.NoLamps ?? 1),
                        new XElement("Name", Text(lamp.GetName(lcid), lamp.GetName(0))),
                        new XElement("Flux", Number(lamp.LampData.Flux)),
                        new XElement("Power", Number(lamp.LampData.Power)),
                        new XElement("ColorTemperature", lamp.LampData.ColorTemperature ?? string.Empty)));
                }

                list.Add(element);
            }

            _data.Add(list);
        }

        /// <summary>The lamps' dimensions are written as they are (the caller gives them in mm).</summary>
        public void AssignLampList(string name, List<LampGeometry> lamps, int lcid)
        {
            // Lamps use the same ArticleList element name as articles, so the stylesheet can tell
            // the two apart only by their Lamp item elements.
            var list = new XElement("ArticleList", new XAttribute("Name", name));
            foreach (var lamp in lamps)
            {
                var values = lamp.LampData;
                var element = Item("Lamp", lamp, lcid, lamp.Picture);
                // Shape 2 gives two dimensions (width x height) and any other shape gives three
                // (length x width x height). Numbers use the invariant culture, so 12.5 stays
                // "12.5" in every UI language.
                element.Add(
                    new XElement("Dimensions", values.Shape == 2 ? Number(values.Width) + "x" + Number(values.Height) : Number(values.Length) + "x" + Number(values.Width) + "x" + Number(values.Height)),
                    new XElement("Flux", Number(values.Flux)),
                    new XElement("Power", Number(values.Power)),
                    new XElement("Efficacy", Number(values.Efficacy)),
                    new XElement("ColorTemperature", values.ColorTemperature ?? string.Empty),
                    new XElement("ColorRenderingIndex", values.ColorIndex),
                    new XElement("LampColor", lamp.GetLampColor(lcid)),
                    new XElement("LampType", values.ILCOS ?? string.Empty),
                    new XElement("Socket", values.SocketType ?? string.Empty),
                    new XElement("Voltage", Number(values.Voltage)),
                    new XElement("IntegratedBallast", values.IntegratedBallast),
                    new XElement("RequiredBallast", values.RequiredBallast ?? string.Empty),
                    new XElement("HalfSpreadDivergence", Number(values.BeamAngle)));
                list.Add(element);
            }

            _data.Add(list);
        }

        /// <summary>
        /// Transforms the data with the stylesheet and renders the result into the output file;
        /// an output file that can't be written (e.g. open in a viewer) throws.
        /// </summary>
        public void Render()
        {
            var transform = new XslCompiledTransform();
            transform.Load(_settings.StyleSheet);
            using (var document = new IO.MemoryStream())
            {
                // The writer takes the stylesheet's own output settings and is disposed before the
                // stream is rewound, which flushes the whole result into memory first.
                using (var writer = XmlWriter.Create(document, transform.OutputSettings))
                {
                    transform.Transform(new XDocument(_data).CreateReader(), writer);
                }

                // Rewound so that Engine reads the transformed document from its start rather than
                // from the end where the writer left it.
                document.Position = 0;
                // File.Create replaces an existing output file, and the format is always PDF
                // whatever the file's extension.
                using (var output = IO.File.Create(_settings.OutputFile))
                {
                    new Engine().Render(new XmlDataSource(document, Engine.InputFormat.Xml), output, new RenderingParameters { OutputFormat = Engine.OutputFormat.Pdf });
                }
            }
        }

        public void DeleteTempFiles()
        {
            // Files already gone are skipped, so a second call doesn't throw. The list is then
            // emptied, but the paths stay in _data.
            foreach (var file in _tempFiles.Where(IO.File.Exists))
            {
                IO.File.Delete(file);
            }

            _tempFiles.Clear();
        }

        private void Assign(string kind, string name, string value)
        {
            // Looks only at direct children of the root of this kind; a match by Name has its
            // value replaced in place and keeps its position in the document.
            var element = _data.Elements(kind).FirstOrDefault(e => (string)e.Attribute("Name") == name);
            if (element == null)
            {
                _data.Add(new XElement(kind, new XAttribute("Name", name), value));
            }
            else
            {
                element.Value = value;
            }
        }

        /// <summary>
        /// Name, number and description (the base text where the language has none), the texts the
        /// caller added by type name, the shown groups and the picture.
        /// </summary>
        private XElement Item(string kind, BasicFilesObject item, int lcid, CatalogueFile picture)
        {
            // Text falls back to the base language 0 when the requested text is null, empty or
            // whitespace.
            var element = new XElement(kind,
                new XElement("Name", Text(item.GetName(lcid), item.GetName(0))),
                new XElement("Number", Text(item.GetNumber(lcid), item.GetNumber(0))),
                new XElement("Description", Text(item.GetDescription(lcid), item.GetDescription(0))));
            // Infos without a TypeName are left out; the others use the requested language only,
            // with no base-language fallback.
            foreach (var info in item.LangDepInfos.Where(info => !string.IsNullOrEmpty(info.TypeName)))
            {
                element.Add(new XElement("Text", new XAttribute("Name", info.TypeName), info.GetContent(lcid)));
            }

            // Only groups of the two sub types are written, as Group1 or Group2 by sub type; a
            // hidden sub type drops every group of that type from this item.
            foreach (var group in item.Groups.Where(group => group.NodeSubType == GroupRule.GroupRuleProcessor.Group1SubType || group.NodeSubType == GroupRule.GroupRuleProcessor.Group2SubType))
            {
                if (!_hiddenGroups.Contains(group.NodeSubType))
                {
                    element.Add(new XElement(group.NodeSubType == GroupRule.GroupRuleProcessor.Group1SubType ? "Group1" : "Group2", Text(group.GetName(lcid), group.GetName(0))));
                }
            }

            // A picture whose content is null or empty adds no Picture element.
            if (picture?.BinaryContent != null && picture.BinaryContent.Length > 0)
            {
                element.Add(new XElement("Picture", SaveTempFile(picture.BinaryContent)));
            }

            return element;
        }

        /// <summary>
        /// The polar LDC of the article's first light emitting surface with a distribution, drawn
        /// with the settings' chart settings as PNG; null when it has none or it can't be read.
        /// </summary>
        private byte[] GetPolarLdc(Article article)
        {
            // Searches the LEO lists of all data items in order and takes the first surface that
            // has an LDC file.
            var ldc = ULDEngine.GetDataItems(article).SelectMany(dataItem => dataItem.LEOList)
                .Select(leo => leo.LightEmittingSurface?.LDC).FirstOrDefault(file => file != null);
            if (ldc == null)
            {
                return null;
            }

            try
            {
                // Uses the file's content when it is already loaded, and otherwise fetches the
                // file through the DBA by its ID.
                var content = ldc.BinaryContent ?? _dba.GetFile(ldc.ID, true, false).BinaryContent;
                using (var stream = new IO.MemoryStream(content))
                {
                    var data = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Keep).Parse(stream);
                    // When the settings hold no chart settings, the default polar LDC chart
                    // settings are used.
                    var settings = _settings.PolarLdcSettings ?? ChartsModule.ChartSettings.CreateForPolarLdc();
                    var bitmap = ChartsModule.Charts.CreatePolarLdcChart(data, settings).Create(GfxFormat.Png);
                    return new GfxFactory(GfxFormat.Png).SaveToByteArray(bitmap);
                }
            }
            catch (Exception)
            {
                // A photometry file that can't be read gives a sheet without chart.
                return null;
            }
        }

        private string SaveTempFile(byte[] content)
        {
            // Random names in the system temp folder keep the paths of different pictures and runs
            // apart; each path is registered before it is returned.
            var path = IO.Path.Combine(IO.Path.GetTempPath(), IO.Path.GetRandomFileName());
            IO.File.WriteAllBytes(path, content);
            _tempFiles.Add(path);
            return path;
        }

        private static string Text(string value, string fallback)
        {
            return string.IsNullOrWhiteSpace(value) ? fallback : value;
        }

        private static string Number(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static string Millimetres(double x, double y, double z)
        {
            return Number(Math.Round(x * 1000)) + "x" + Number(Math.Round(y * 1000)) + "x" + Number(Math.Round(z * 1000));
        }
    }
}
