namespace Landeno.PhotometrySuite.Analytics.Public
{
	/// <summary>
	/// The model of wide angle ellipsoidal-reflector (elliptical-reflector) lamp. See Annex A17 to CIE 097:2005 for details.
	/// </summary>
	public enum LampModel
	{
		/// <summary>
		/// Not focused lamp - the peak intensity isn't in the reference point of distribution of the lamp.
		/// </summary>
		NotFocused = 0,

		/// <summary>
		/// 60 % reduced focused lamp - the peak intensity is decreased 40 % in the opposite direction from the reference point of distribution of the lamp.
		/// </summary>
		FocusedTight = 1,

		/// <summary>
		/// 30 % reduced focused lamp - the peack intensity is decreased 70 % in the opposite direction from the reference point of distirbution of the lamp.
		/// </summary>
		FocusedWide = 2
	}
}
