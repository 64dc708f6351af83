/*
 * Declares the operations for importing photometry bytes from a PhotometryFileModel into an
 * IPhotometryData, with or without overlaying the model's own values. It also declares writing the
 * data out as LDT or IES files.
 */
using Landeno.PhotometryExport.Model;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions
{
    public interface IPhotometrySuiteWrapper
    {
        IPhotometryData ParseToSuiteModel(PhotometryFileModel parsingModel, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);
        IPhotometryData ImportPhotometryFile(PhotometryFileModel parsingModel, bool useFastInterpolation = false, double ldcTypeThreshold = 0.05);
        bool ExportLdtFile(IPhotometryData photometryData, string exportPath);
        bool ExportIesFile(IPhotometryData photometryData, string exportPath);
        /// <summary>
        /// Changes how later imports treat a luminous flux of zero.
        /// </summary>
        void AllowLuminousFluxZero(bool allowLuminousFluxZero = false);
    }
}
