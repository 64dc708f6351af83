/*
 * Supplies construction inputs for a sensor field: a default 5.6 by 3.6 area with no rotation and
 * a cap of 50000 sensors. A room can override the length, width and origin.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;

public class SensorFieldArrangementParams : ISensorFieldArrangementParams
{
    public SensorFieldArrangementParams(SensorData sensorData)
    {
        Width = 3.6;
        Length = 5.6;
        SensorData = sensorData;
        FieldRotationInDegree = 0;
        SensorRotationInDegree = 0;
        Origin = new Point3D();
        MaxCountOfSensors = 50000;
    }

    /// <summary>
    /// Chains to the default constructor first, so the rotations and the cap keep their defaults
    /// and only the size and origin come from the room.
    /// </summary>
    public SensorFieldArrangementParams(IRoomParams roomParams, SensorData sensorData) : this(sensorData)
    {
        Length = roomParams.Length;
        Width = roomParams.Width;
        Origin = roomParams.Origin;
    }

    public double Length { get; set; }
    public double Width { get; set; }
    public SensorData SensorData { get; set; }
    public double FieldRotationInDegree { get; set; }
    public double SensorRotationInDegree { get; set; }
    public Point3D Origin { get; set; }
    public int MaxCountOfSensors { get; set; }
}
