namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// The luminaire classification
	/// </summary>
	/// <remarks> based on ANSI_ASABE S609-OCT2015, ANSI/IES LM-79 Standard</remarks>
	public enum LuminaireClass
	{
		/// <summary>
		/// The luminaire class is undefined, i.e. unknown.
		/// </summary>
		Undefined = 0,

		/// <summary>
		/// All (100-90% or more of total luminous flux) or just slightly less than all of the luminous flux goes downward.
		/// </summary>
		Direct = 1,

		/// <summary>
		/// Most (90-60% of total luminous flux) of the luminous flux goes downward.
		/// </summary>
		SemiDirect = 2,

		/// <summary>
		/// Downward and upward components are almost equal (40-60%).
		/// </summary>
		DirectIndirect = 3,

		/// <summary>
		/// Somewhat more luminous flux (60-40%) goes upward than downward.
		/// </summary>
		GeneralDiffuse = 4,

		/// <summary>
		/// Most (60-90%) of the total luminous flux is emitted upward.
		/// </summary>
		SemiIndirect = 5,

		/// <summary>
		/// Approximately 90-100% of the total luminous flux goes upward.
		/// </summary>
		Indirect = 6,

		NotClassified = Undefined,
		Class_1 = Direct,
		Class_2 = SemiDirect,
		Class_3 = DirectIndirect,
		Class_4 = GeneralDiffuse,
		Class_5 = SemiIndirect,
		Class_6 = Indirect,
	}
}
