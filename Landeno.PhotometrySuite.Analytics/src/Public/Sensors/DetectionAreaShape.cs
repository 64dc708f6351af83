namespace Landeno.PhotometrySuite.Analytics.Abstractions.Sensors
{
	/// <summary>
	/// The sensor detection area shape.
	/// </summary>
	public enum DetectionAreaShape
	{
		/// <summary>
		/// The circular shape of the detection area.
		/// </summary>
		Circular,

		/// <summary>
		/// The rectangular shape of the detection area.
		/// </summary>
		Rectangular
	}
}
