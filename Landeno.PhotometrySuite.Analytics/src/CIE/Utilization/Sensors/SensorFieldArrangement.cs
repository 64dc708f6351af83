/*
 * Carries a sensor grid's setup and results. Fixed values are copied from a parameter object when
 * it is built. Counts and positions stay settable so CalculateSensorField can overwrite them.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;

public class SensorFieldArrangement : ISensorFieldArrangement
{
    /// <summary>
    /// Counts start at 0 and SensorPositions stays null until they are assigned.
    /// </summary>
    public SensorFieldArrangement(ISensorFieldArrangementParams p)
    {
        SensorData = p.SensorData;
        Origin = p.Origin;
        MaxSensorCount = p.MaxCountOfSensors;
        ArrangementLength = p.Length;
        ArrangementWidth = p.Width;
        SensorRotationInDegree = p.SensorRotationInDegree;
        ArrangementRotationInDegree = p.FieldRotationInDegree;
    }

    /// <summary>
    /// SensorCount is the product of the two counts, for example 4 by 3 gives 12.
    /// CalculateSensorField replaces it with the number of positions it generates.
    /// </summary>
    public SensorFieldArrangement(ISensorFieldArrangementParams p, int sensorCountInX, int sensorCountInY) : this(p)
    {
        SensorCountInLength = sensorCountInX;
        SensorCountInWidth = sensorCountInY;
        SensorCount = sensorCountInX * sensorCountInY;
    }

    public SensorData SensorData { get; }
    public Point3D Origin { get; }
    public int SensorCount { get; set; }
    public int MaxSensorCount { get; set; }
    public ProductPosition[] SensorPositions { get; set; }
    public double ArrangementLength { get; }
    public double ArrangementWidth { get; }
    public double SensorRotationInDegree { get; }
    public double ArrangementRotationInDegree { get; }
    /// <summary>
    /// The length count pairs with X positions and the width count with Y positions.
    /// </summary>
    public int SensorCountInLength { get; set; }
    public int SensorCountInWidth { get; set; }
}
