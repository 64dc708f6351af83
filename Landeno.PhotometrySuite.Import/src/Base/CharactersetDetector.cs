/*
 * Detects the text encoding of a stream with the Ude detector, rewinds the stream and maps the
 * reported charset name to an Encoding, using ASCII when nothing is detected.
 */
namespace Landeno.PhotometrySuite.Import.Base;

internal static class CharactersetDetector 
{
    static CharactersetDetector() {
        // Registering the code-pages provider lets Encoding.GetEncoding resolve legacy code-page
        // names.
        Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
    }
    
    public static Encoding? GetEncoding(Stream fileContent) 
    {
        if (fileContent == null) {
            return null;
        }

        var detector = new Ude.CharsetDetector();
        detector.Feed(fileContent);
        detector.DataEnd();
        // Rewinds so that the caller's parser reads from the start.
        fileContent.Position = 0;
        
        return CheckCharsetString(detector.Charset);
    }

    private static Encoding CheckCharsetString(string charSet) 
    {
        return charSet == null
            ? Encoding.ASCII
            : Encoding.GetEncoding(charSet.Equals("Big-5") ? "Big5" : charSet);
    }
}
