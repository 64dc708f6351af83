/*
 * Holds settable inputs for a sensor field arrangement: field size, sensor data, field and sensor
 * rotations in degrees, origin, and an upper sensor count.
 */
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.Abstractions.Sensors
{
    public interface ISensorFieldArrangementParams
    {
        double Length { get; set; }
        double Width { get; set; }
        SensorData SensorData { get; set; }
        double FieldRotationInDegree { get; set; }
        double SensorRotationInDegree { get; set; }
        /// <summary>
        /// The origin of the luminaire arrangement.
        /// </summary>
        Point3D Origin { get; set; }
        int MaxCountOfSensors { get; set; }
    }
}
