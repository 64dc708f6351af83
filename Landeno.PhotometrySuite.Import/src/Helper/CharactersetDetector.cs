/*
 * Guesses a stream's text encoding with the Ude detector and maps the reported charset name to a
 * .NET Encoding. It falls back to ASCII when nothing is detected, returns null for a null stream,
 * and rewinds the stream for later readers.
 */
using System.IO;
using System.Text;
using Ude;

namespace Landeno.PhotometrySuite.Import.Helper;

internal static class CharactersetDetector
{
    static CharactersetDetector()
    {
        // Lets Encoding.GetEncoding resolve legacy code-page names that the detector may report.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    public static Encoding GetEncoding(Stream fileContent)
    {
        if (fileContent == null)
        {
            return null;
        }

        var universalDetector = new CharsetDetector();
        universalDetector.Feed(fileContent);
        universalDetector.DataEnd();
        fileContent.Position = 0;
        return CheckCharsetString(universalDetector.Charset);
    }

    private static Encoding CheckCharsetString(string charSet)
    {
        if (charSet == null)
        {
            return Encoding.ASCII;
        }

        return Encoding.GetEncoding(charSet.Equals("Big-5") ? "Big5" : charSet);
    }
}
