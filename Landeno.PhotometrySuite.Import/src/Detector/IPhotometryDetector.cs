/*
 * Per-format detector contract: reports its own file type and tests a reader or text for a match.
 */
using Landeno.PhotometrySuite.Import.Enums;

namespace Landeno.PhotometrySuite.Import.Detector;

public interface IPhotometryDetector
{
    PhotometryFileType GetFileType();
    bool IsFileType(StreamReader reader);
    bool IsFileType(string text);
}
