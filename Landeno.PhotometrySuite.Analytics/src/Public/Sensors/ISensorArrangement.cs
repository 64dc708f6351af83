using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.Abstractions.Sensors
{
	public interface ISensorArrangement
	{
		SensorData SensorData { get; }

		Point3D Origin { get; }

		int SensorCount { get; set; }

		/// <summary>
		/// The upper limit of sensors
		/// </summary>
		/// <value>
		/// The maximum of sensors.
		/// </value>
		int MaxSensorCount { get; }

		/// <summary>
		/// The count and the positions array both have setters, so this contract does not tie one
		/// to the other.
		/// </summary>
		ProductPosition[] SensorPositions { get; set; }
	}
}
