namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// Spacing of the luminaires of a UGR table as a multiple of the observer height: 0.25 or 1.
/// </summary>
public enum UgrShr
{
	Shr025 = 0,
	Lower = Shr025,

	UgrShr133 = 1,
	ShRLarge = UgrShr133,
	Upper = UgrShr133,
}
