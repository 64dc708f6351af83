namespace Landeno.PhotometrySuite.Analytics.Public
{
	/// <summary>
	/// The transverse classification.
	/// This classification is based on IESNA RP 8
	/// </summary>
	public enum Transverse
	{
		/// <summary>
		/// Undefined is 0, so a default-initialised value means no classification.
		/// </summary>
		Undefined = 0,
		VeryShort		= 1,
		Short			= 2,
		Medium			= 3,
		Long			= 4,
		VeryLong		= 5,
	}
}
