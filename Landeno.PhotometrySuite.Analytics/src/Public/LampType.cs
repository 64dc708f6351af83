namespace Landeno.PhotometrySuite.Analytics.Public
{
	/// <summary>
	/// The size classification of tubular light sources.
	/// </summary>
	/// <remarks>
	/// Based on NEMA Lighting Attachment Printing Guidelines, <seealso cref="https://nema.org/wp-content/uploads/2018/08/D722982-Lighting-Attachment-Printing-Guidelines.pdf"/>
	/// This table makes use of lamp sizing designations based on the lamp circular diameter. For numbered lamp sizes, the diameter numeral is determined by
	/// the number of 1/8th of an inch. For example, T8 = 8/8 inch = 1.0-inch diameter, or T12 = 12/8 inch = 1.5-inch diameter.
	/// From ANSI_ASABE S609-OCT2015, <seealso cref="https://projects.asabe.org/assets/standards/pdf/S609_OCT2015.pdf"/>
	/// </remarks>
	public enum LampType
	{
		/// <summary>
		/// The lamp type is undefined, i.e. unknown.
		/// </summary>
		None,

		///<summary>
		/// Tubular lamp of diameter 1/8 inch (3.20 mm).
		///</summary>
		T1,

		///<summary>
		/// Tubular lamp of diameter 2/8 inch (6.40mm).
		///</summary>
		T2,

		///<summary>
		/// Tubular lamp of diameter 3/8 inch (9.15mm).
		///</summary>
		T3,

		///<summary>
		/// Tubular lamp of diameter 4/8 inch (12.70mm).
		///</summary>
		T4,

		///<summary>
		/// Tubular lamp of diameter 5/8 inch (15.88mm).
		///</summary>
		T5,

		///<summary>
		/// Tubular lamp of diameter 6/8 inch (19.05mm).
		///</summary>
		T6
	}
}
