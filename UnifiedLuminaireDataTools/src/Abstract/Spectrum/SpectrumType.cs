namespace UnifiedLuminaireDataTools.Abstract.Spectrum;

public enum SpectrumType
{
	/// <summary>
	/// Test light source.
	/// </summary>
	GenericSpectrum,

	/// <summary>
	/// Spectrum of emission lamp - dots on level sensor are spots with certain bound colour.
	/// </summary>
	EmissionSpectrum,

	/// <summary>
	/// Spectrum of black radiator.
	/// </summary>
	BlackBodySpectrum,

	/// <summary>
	/// Modifying spectrum - light exit of goniophotometer to average level sensor, plus black-and-white filter and colour filter.
	/// </summary>
	ModifyingSpectrum
}

public enum StandardSpectrumType
{
	/// <summary>
	/// None is first, so it is the default value; reordering members changes their numeric values.
	/// </summary>
	None,
	D65Spectrum,
	ASpectrum,
	NormSpectrum,
	OneSpectrum,
	ZeroSpectrum,
	LedRedSpectrum,
	LedGreenSpectrum,
	LedBlueSpectrum,
	BlackBody
}
