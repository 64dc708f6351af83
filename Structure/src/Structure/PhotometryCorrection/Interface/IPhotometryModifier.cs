/*
 * Declares the operations on catalogue photometry files: checking whether a file is absolute
 * photometry and whether its I-tables need correcting, converting relative to absolute, correcting
 * I-tables, and turning a file into IPhotometryData. The Try methods report success as bool and
 * give the result through out; most operations have one overload taking a File and one taking a
 * MemoryStream.
 */
using System.IO;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Structure.PhotometryCorrection.Interface
{
    /// <summary>Relative to absolute photometry conversion and I-table correction of catalogue photometry files.</summary>
    public interface IPhotometryModifier
    {
        bool TryConvertRelativeToAbsolute(File inputLdc, out File outputLdcFile, int lorToleranceFactor);
        bool TryConvertRelativeToAbsolute(File inputLdc, out File outputLdcFile);
        bool TryCorrectITablesInAbsolutePhotometryFile(File inputLdcFile, out File outputLdcFile);
        bool TryCorrectITablesInAbsolutePhotometryFile(MemoryStream contentStream, out byte[] outputLdcFileAsByteArray);
        bool IsAbsolutePhotometry(File structureFile);
        bool IsAbsolutePhotometry(MemoryStream contentStream);
        bool IsCorrectionOfITablesInAbsolutePhotometryNecessary(File structureFile);
        bool IsCorrectionOfITablesInAbsolutePhotometryNecessary(MemoryStream contentStream);
        IPhotometryData ConvertStructureFiletoIPhotometryObject(File structureFile);
    }
}
