/*
 * Names the three origins a spectrum can be marked with.
 */
namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

public enum SpectrumDataSource
{
    Imported,
    CreatedFromLightColor,
    UserDefined
}
