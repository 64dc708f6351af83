// Part of the Ecrion.Ultrascale stand-in: gives PDFsharp the machine's DejaVu Sans (fonts-dejavu-core),
// since PDFsharp finds no fonts by itself outside Windows.
using System.IO;
using PdfSharp.Fonts;

namespace Ecrion.Ultrascale
{
    internal class SystemFontResolver : IFontResolver
    {
        public const string Family = "DejaVu Sans";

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
