namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// Represents the luminaire distance.
	/// </summary>
	public enum LuminaireDistance
	{
		/// <summary>
			/// The "S" one distance.
		/// </summary>
		S1,

		/// <summary>
		/// The "S" one half distance.
		/// </summary>
		S15,

		/// <summary>
		/// The "S" two distance.
		/// </summary>
		S2
	}
}
