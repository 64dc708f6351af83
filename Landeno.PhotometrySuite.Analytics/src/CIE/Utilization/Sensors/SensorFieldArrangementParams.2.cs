/*
 * Supplies default inputs for a sensor field. The sensor-data constructor sets a 5.6 by 3.6 area,
 * no rotation, the default origin and a maximum of 50000 sensors. The room constructor replaces
 * only the length, width and origin, so rotations and the maximum keep their defaults.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Analytics.Public.Sensors;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;

internal class SensorFieldArrangementParams : ISensorFieldArrangementParams
{
    public SensorFieldArrangementParams(SensorData sensorData)
    {
        this.Width = 3.6;
        this.Length = 5.6;
        this.SensorData = sensorData;
        this.FieldRotationInDegree = 0;
        this.SensorRotationInDegree = 0;
        // The default Point3D is used as the origin until a room supplies one.
        this.Origin = default;
        this.MaxCountOfSensors = 50000;
    }

    public SensorFieldArrangementParams(
        IRoomParams roomParams,
        SensorData sensorData) : this(sensorData)
    {
        this.Length = roomParams.Length;
        this.Width = roomParams.Width;
        this.Origin = roomParams.Origin;
    }

    public double Length { get; set; }
    public double Width { get; set; }
    public SensorData SensorData { get; set; }

    public double FieldRotationInDegree { get; set; }

    public double SensorRotationInDegree { get; set; }

    public Point3D Origin { get; set; }

    public int MaxCountOfSensors { get; set; }
}
