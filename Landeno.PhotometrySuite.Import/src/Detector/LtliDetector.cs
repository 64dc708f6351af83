/*
 * Recognizes LTLI text by a case-sensitive ordinal substring match; the reader overload reads the
 * rest of the stream and applies the same string check.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Enums;

namespace Landeno.PhotometrySuite.Import.Detector;

internal class LtliDetector : IPhotometryDetector
{
    public PhotometryFileType GetFileType()
    {
        return PhotometryFileType.Ltli;
    }

    public bool IsFileType(StreamReader reader)
    {
        var fileContent = reader.ReadToEnd();
        return IsFileType(fileContent);
    }

    public bool IsFileType(string text)
    {
        return text.Contains("LTLI");
    }
}
