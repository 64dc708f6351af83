namespace Landeno.PhotometrySuite.Analytics.Abstractions
{
	/// <summary>
	/// Room sizes for calculating the UGR contrast rendering factor
	/// </summary>
	public enum RoomSizeY
	{
		/// <summary>
		/// Y = 2H
		/// </summary>
		H2		= 0,

		/// <summary>
		/// Y = 3H
		/// </summary>
		H3		= 1,

		/// <summary>
		/// Y = 4H
		/// </summary>
		H4		= 2,

		/// <summary>
		/// Y = 6H
		/// </summary>
		H6		= 3,

		/// <summary>
		/// Y = 8H
		/// </summary>
		H8		= 4,

		/// <summary>
		/// Y = 12H
		/// </summary>
		H12		= 5,
	}
}
