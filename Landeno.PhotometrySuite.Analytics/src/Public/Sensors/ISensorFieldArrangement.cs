/*
 * Extends the base sensor arrangement with a field's length and width, its rotations in degrees,
 * and settable sensor counts along each axis.
 */
namespace Landeno.PhotometrySuite.Analytics.Abstractions.Sensors
{
    using Landeno.PhotometrySuite.Core.Public;

    /// <summary>
    /// The Sensor Field Arrangement interface.
    /// </summary>
    public interface ISensorFieldArrangement : ISensorArrangement
    {
        double ArrangementLength { get; }
        double ArrangementWidth { get; }
        double SensorRotationInDegree { get; }
        double ArrangementRotationInDegree { get; }
        int SensorCountInLength { get; set; }
        int SensorCountInWidth { get; set; }
    }
}
