using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Landeno.Infrastructure.Logging;
using PdfDocument.Model;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace PdfDocument
{
    /// <summary>
    /// Writes the one-page data sheet of an article: name and number as headline, the groups, the
    /// article picture beside the polar LDC, the article values, the description, the equipment
    /// lines and the manufacturer in the footer.
    /// </summary>
    public class PdfDocument
    {
        private const double Margin = 40;
        private readonly ILogger _logger;

        public PdfDocument(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The font is the family name of an installed font (Arial when none is given); langId is the
        /// document's language. A picture that can't be read is logged and left out.
        /// </summary>
        public void CreatePdfAndSaveToFile(PdfArticle pdfArticle, PdfManufacturerInfo pdfManufacturerInfo, string pdfFilePath, string font, int langId)
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemFontResolver();
            var family = string.IsNullOrEmpty(font) ? "Arial" : font;

            using (var document = new PdfSharp.Pdf.PdfDocument())
            {
                document.Info.Title = pdfArticle.Name ?? string.Empty;
                if (langId != 0)
                    document.Language = CultureInfo.GetCultureInfo(langId).Name;
                var page = document.AddPage();
                page.Size = PdfSharp.PageSize.A4;
                using (var graphics = XGraphics.FromPdfPage(page))
                {
                    var width = page.Width.Point - 2 * Margin;
                    var y = Margin;
                    y = Text(graphics, pdfArticle.Name, new XFont(family, 20, XFontStyleEx.Bold), y, width);
                    y = Text(graphics, pdfArticle.Number, new XFont(family, 12), y, width);
                    var small = new XFont(family, 9);
                    y = Text(graphics, string.Join(" | ", new[] { pdfArticle.Group1, pdfArticle.Group2 }.Where(g => !string.IsNullOrEmpty(g))), small, y, width) + 10;

                    var pictureSize = (width - 20) / 2;
                    var pictureDrawn = Picture(graphics, pdfArticle.ArticlePicture, Margin, y, pictureSize);
                    var ldcDrawn = Picture(graphics, pdfArticle.Ldc, Margin + pictureSize + 20, y, pictureSize);
                    if (pictureDrawn || ldcDrawn)
                        y += pictureSize + 10;

                    var normal = new XFont(family, 10);
                    foreach (var value in new[] { pdfArticle.MountigType, pdfArticle.IP, pdfArticle.IK, pdfArticle.Dimensions })
                        y = Text(graphics, value, normal, y, width);
                    y = Text(graphics, pdfArticle.Description, small, y + 10, width) + 10;

                    foreach (var equipment in pdfArticle.Equipment ?? Enumerable.Empty<PdfEquipment>())
                    {
                        // The entry without name marks further equipment on the article page.
                        y = Text(graphics, equipment.Name ?? "...", normal, y, width);
                        y = Text(graphics, equipment.TechnicalInfo, small, y, width);
                    }

                    if (pdfManufacturerInfo != null)
                    {
                        var footer = string.Join(" | ", new[] { pdfManufacturerInfo.Name, pdfManufacturerInfo.Adress, pdfManufacturerInfo.Mail, pdfManufacturerInfo.Url }.Where(t => !string.IsNullOrEmpty(t)));
                        var footerTop = page.Height.Point - Margin - 40;
                        Picture(graphics, pdfManufacturerInfo.Logo, Margin, footerTop, 40);
                        Text(graphics, footer, small, footerTop, width - 50, Margin + 50);
                    }
                }

                document.Save(pdfFilePath);
            }
        }

        /// <summary>
        /// Writes the text line by line from y on, breaking lines between words to the width, and
        /// gives the y below it; empty text takes no room.
        /// </summary>
        private static double Text(XGraphics graphics, string text, XFont font, double y, double width, double x = Margin)
        {
            if (string.IsNullOrWhiteSpace(text))
                return y;
            foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                var line = string.Empty;
                foreach (var word in paragraph.Split(' '))
                {
                    var longer = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && graphics.MeasureString(longer, font).Width > width)
                    {
                        y = Line(graphics, line, font, x, y);
                        line = word;
                    }
                    else
                    {
                        line = longer;
                    }
                }

                y = Line(graphics, line, font, x, y);
            }

            return y;
        }

        private static double Line(XGraphics graphics, string line, XFont font, double x, double y)
        {
            graphics.DrawString(line, font, XBrushes.Black, new XRect(x, y, 0, font.GetHeight()), XStringFormats.TopLeft);
            return y + font.GetHeight();
        }

        /// <summary>
        /// Draws a base64 picture into a square, keeping its aspect ratio.
        /// </summary>
        private bool Picture(XGraphics graphics, string base64, double x, double y, double size)
        {
            if (string.IsNullOrEmpty(base64))
                return false;
            try
            {
                using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
                using (var image = XImage.FromStream(stream))
                {
                    var scale = Math.Min(size / image.PointWidth, size / image.PointHeight);
                    graphics.DrawImage(image, x, y, image.PointWidth * scale, image.PointHeight * scale);
                    return true;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Picture can't be drawn into the data sheet.");
                return false;
            }
        }
    }
}
