namespace Landeno.PhotometrySuite.Analytics.Public
{
	/// <summary>
	/// The longitudinal classification.
	/// This classification is based on IESNA RP 8
	/// </summary>
	public enum Longitudinal
	{
		/// <summary>
		/// Undefined is 0, so a default-initialised value means no classification.
		/// </summary>
		Undefined = 0,
		TypeI		= 1,
		TypeII		= 2,
		TypeIII		= 3,
		TypeIV		= 4,
		TypeV		= 5,
		TypeVS		= 6,
	}
}
