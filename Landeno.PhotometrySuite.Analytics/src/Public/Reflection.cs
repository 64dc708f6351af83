namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// Reflections as described in CIE 117 (Table C.4)
	/// </summary>
	public enum Reflection
	{
		/// <summary>
		/// ρ = 0.7, 0.5, 0.2
		/// </summary>
		Rho705020		= 0,

		/// <summary>
		/// ρ = 0.7, 0.3, 0.2
		/// </summary>
		Rho703020		= 1,

		/// <summary>
		/// ρ = 0.5, 0.5, 0.2
		/// </summary>
		Rho505020		= 2,

		/// <summary>
		/// ρ = 0.5, 0.3, 0.2
		/// </summary>
		Rho503020		= 3,

		/// <summary>
		/// ρ = 0.3, 0.3, 0.2
		/// </summary>
		Rho303020		= 4,
	}
}
