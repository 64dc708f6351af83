/*
 * Recognizes EULUMDAT/2 text by a marker string appearing anywhere in it; the reader overload
 * reads the rest of the stream and applies the same string check.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Enums;

namespace Landeno.PhotometrySuite.Import.Detector;

internal class Eulumdat2Detector : IPhotometryDetector
{
    public PhotometryFileType GetFileType()
    {
        return PhotometryFileType.Eulumdat2;
    }

    public bool IsFileType(StreamReader reader)
    {
        string textContent = reader.ReadToEnd();
        return IsFileType(textContent);
    }

    public bool IsFileType(string text)
    {
        return text.Contains("EULUMDAT/2");
    }
}
