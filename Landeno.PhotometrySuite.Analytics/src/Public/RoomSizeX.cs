namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// Room sizes for calculating the UGR contrast rendering factor
	/// </summary>
	public enum RoomSizeX
	{
		/// <summary>
		/// X = 2H
		/// </summary>
		H2				= 0,

		/// <summary>
		/// X = 4H
		/// </summary>
		H4				= 6,

		/// <summary>
		/// X = 8H
		/// </summary>
		H8				= 12,

		/// <summary>
		/// X = 12H
		/// </summary>
		H12				= 16,
	}
}
