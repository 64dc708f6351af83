/*
 * Contract for loading photometry bytes from a PhotometryFileModel into the suite's
 * IPhotometryData and writing that data out as LDT or IES files. ParseToSuiteModel additionally
 * overlays the model's geometry, equipment and product fields. Both import methods may return
 * null.
 */
using Landeno.PhotometryExport.Model;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometryExport.PhotometrySuiteWrapping.Abstractions;

public interface IPhotometrySuiteWrapper
{
    IPhotometryData? ParseToSuiteModel(PhotometryFileModel parsingModel, bool useFastInterpolation=false, double ldcTypeThreshold=0.05);
    IPhotometryData? ImportPhotometryFile(PhotometryFileModel parsingModel, bool useFastInterpolation=false, double ldcTypeThreshold=0.05);
    bool ExportLdtFile( IPhotometryData photometryData, string exportPath );
    bool ExportIesFile( IPhotometryData photometryData, string exportPath );
    void AllowLuminousFluxZero( bool allowLuminousFluxZero = false );
}
