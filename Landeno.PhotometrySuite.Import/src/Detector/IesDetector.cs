/*
 * Recognizes IES text by the "TILT=" keyword appearing anywhere in it; the reader overload reads
 * the rest of the stream and applies the same string check.
 */
using System.IO;
using Landeno.PhotometrySuite.Import.Enums;

namespace Landeno.PhotometrySuite.Import.Detector;

internal class IesDetector : IPhotometryDetector
{
    public PhotometryFileType GetFileType()
    {
        return PhotometryFileType.Ies;
    }

    public bool IsFileType(StreamReader reader)
    {
        string textContent = reader.ReadToEnd();
        return IsFileType(textContent);
    }

    public bool IsFileType(string text)
    {
        return text.Contains("TILT=");
    }
}
