namespace Landeno.PhotometrySuite.Analytics.Public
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
		Endwise				= 1
	}
}
