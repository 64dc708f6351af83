namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// Members have implicit values in declaration order: B0–B5 are 0–5, U0–U5 are 6–11 and G0–G5
	/// are 12–17. For example, (int)G3 is 15. A default Rating is B0, and reordering members
	/// changes stored numbers.
	/// </summary>
	public enum Rating
	{
		/// <summary>
		/// Backlight Rating 0
		/// </summary>
		B0, 
		
		/// <summary>
		/// Backlight Rating 1
		/// </summary>
		B1, 

		/// <summary>
		/// Backlight Rating 2
		/// </summary>
		B2, 

		/// <summary>
		/// Backlight Rating 3
		/// </summary>
		B3, 

		/// <summary>
		/// Backlight Rating 4
		/// </summary>
		B4, 

		/// <summary>
		/// Backlight Rating 5
		/// </summary>
		B5,

		/// <summary>
		/// Uplight Rating 0
		/// </summary>
		U0,

		/// <summary>
		/// Uplight Rating 1
		/// </summary>
		U1,

		/// <summary>
		/// Uplight Rating 2
		/// </summary>
		U2,

		/// <summary>
		/// Uplight Rating 3
		/// </summary>
		U3,

		/// <summary>
		/// Uplight Rating 4
		/// </summary>
		U4,

		/// <summary>
		/// Uplight Rating 5
		/// </summary>
		U5,

		/// <summary>
		/// Glare Rating 0
		/// </summary>
		G0,

		/// <summary>
		/// Glare Rating 1
		/// </summary>
		G1,

		/// <summary>
		/// Glare Rating 2
		/// </summary>
		G2,

		/// <summary>
		/// Glare Rating 3
		/// </summary>
		G3,

		/// <summary>
		/// Glare Rating 4
		/// </summary>
		G4,

		/// <summary>
		/// Glare Rating 5
		/// </summary>
		G5
	}
}
