using System.IO;
using PdfSharp.Fonts;

namespace PdfDocument
{
    /// <summary>
    /// Gives PDFsharp the machine's DejaVu Sans (fonts-dejavu-core) for every family, since PDFsharp
    /// finds no fonts by itself outside Windows.
    /// </summary>
    internal class SystemFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine("/usr/share/fonts/truetype/dejavu", faceName + ".ttf"));
        }
    }
}
