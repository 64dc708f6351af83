namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// View directions
	/// </summary>
	public enum ViewDirection
	{
		/// <summary>
		/// Crosswise direction
		/// </summary>
		Crosswise			= 0,
		
		/// <summary>
		/// Lengthwise direction
		/// </summary>
		Endwise				= 1,

		AgainstLightDirection = Crosswise,
		AcrosswiseAxisOfRoom = Crosswise,
		AcrossToLuminaire = Crosswise,
		CrosswiseView = Endwise,
		Length = Endwise,
		LengthwisAxisOfRoom = Endwise,
	}
}
