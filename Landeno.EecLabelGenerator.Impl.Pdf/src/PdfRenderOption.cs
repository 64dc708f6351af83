/*
 * Turns an SVG label into PDF bytes: the SVG is resized, spliced into the embedded sheet-style XML
 * template at its placeholder comment, and rendered by the Ultrascale engine. The license key is
 * stored encrypted in the resources; before each render it is decrypted with AesCrypt's default
 * key and assigned to the engine's static settings.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Landeno.EecLabelGenerator.Contract;
using Landeno.EecLabelGenerator.Impl.Pdf.Properties;
using Ecrion.Ultrascale;
using Settings = Ecrion.Ultrascale.Settings;

namespace Landeno.EecLabelGenerator.Impl.Pdf
{
    public class PdfRenderOption : IRenderOption
    {
        public byte[] Render(string svgContent)
        {
            // The template is decoded with Encoding.Default but re-encoded as UTF-8 in
            // TextToStream. If the placeholder comment is absent, Replace leaves the template
            // unchanged and the label is not inserted.
            var strFileContent = Encoding.Default.GetString(Resources.LuminaireEecLabelSheetStyle).Replace("<!--BLOCK EecLabel -->", ChangePictureResolution(svgContent));

            using (var outputStream = new MemoryStream())
            using (var stream = TextToStream(strFileContent))
            {
                var dataSource = new XmlDataSource(stream, Engine.InputFormat.Xml);
                // This is assigned before the engine is created, and again on every call, because
                // Settings is static.
                Settings.LicenseKey = AesCrypt.Decrypt(Resources.LicenseKey); 
                var engine = new Engine();

                var parameters = new RenderingParameters
                {
                    OutputFormat = Engine.OutputFormat.Pdf
                };

                engine.Render(dataSource, outputStream, parameters);

                // ToArray returns only the written PDF, not the whole internal buffer, which
                // can be longer.
                return outputStream.ToArray();
            }
        }

        /// <summary>
        /// Only the first svg element is changed and returned, without the XML declaration; if
        /// there is none, the whole document is returned unchanged. Its width and height are
        /// overwritten with fixed values, ignoring the input: width becomes 133.229 × 3.78 =
        /// 503.60562 and height becomes 274.96 × 3.78 = 1039.3488.
        /// </summary>
        private string ChangePictureResolution(string svgContent)
        {
            double conseilResoWith = 3.78;
            var doc = new XmlDocument();
            doc.LoadXml(svgContent);
            foreach (XmlNode node in doc.GetElementsByTagName("svg"))
            {
                if (node.Attributes != null)
                    foreach (XmlAttribute xmlAttribute in node.Attributes)
                    {
                        if (xmlAttribute.Name == "width")
                        {
                            var valeur = 133.229 * conseilResoWith;
                            // LCID 2057 is en-GB, so the value uses a decimal point whatever the
                            // current culture.
                            xmlAttribute.Value = valeur.ToString(new CultureInfo(2057));
                        }
                        else if (xmlAttribute.Name == "height")
                        {
                            var valeur = 274.96 * conseilResoWith;
                            xmlAttribute.Value = valeur.ToString(new CultureInfo(2057));
                        }
                    }

                return node.OuterXml;
            }

            return doc.OuterXml;
        }

        private MemoryStream TextToStream(string text)
        {
            // The caller owns the returned stream and disposes it.
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }
    }
}
