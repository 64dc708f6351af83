/*
 * Declares identifying a photometry file's format from either its filename extension or its stream
 * content.
 */
using Landeno.PhotometrySuite.Import.Enums;
using Landeno.PhotometrySuite.Import.Exceptions;

namespace Landeno.PhotometrySuite.Import.Abstractions;

public interface IPhotometryFileTypeDetector
{
    PhotometryFileType GetPhotometryTypeByExtension(string filename);
    PhotometryFileType GetPhotometryTypeByContent(MemoryStream stream);
}
