// Stands in for Ecrion.Ultrascale.Engine (commercial renderer, not served): Render writes a PDF page
// with the text of the XML input, one line per text node, through PDFsharp 6.2.4.
using System.IO;
using System.Xml;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace Ecrion.Ultrascale
{
    public class Engine
    {
        public enum InputFormat { Xml }

        public enum OutputFormat { Pdf }

        public void Render(XmlDataSource dataSource, Stream output, RenderingParameters parameters)
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemFontResolver();
            var xml = new XmlDocument();
            xml.Load(dataSource.Stream);
            using (var document = new PdfDocument())
            {
                var page = document.AddPage();
                var font = new XFont(SystemFontResolver.Family, 10);
                using (var graphics = XGraphics.FromPdfPage(page))
                {
                    var y = 40.0;
                    foreach (XmlNode text in xml.SelectNodes("//text()"))
                    {
                        if (string.IsNullOrWhiteSpace(text.Value)) continue;
                        graphics.DrawString(text.Value.Trim(), font, XBrushes.Black, 40, y);
                        y += 14;
                    }
                }
                document.Save(output, false);
            }
        }
    }
}
