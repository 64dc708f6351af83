/*
 * Holds a sensor grid's settings and results. The constructors copy fixed values from the
 * parameters, and the second one also records the grid counts and their product. SensorPositions
 * stays null until the calculator assigns it, and the calculator also overwrites the counts.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Analytics.Public.Sensors;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization.Sensors;

public class SensorFieldArrangement : ISensorFieldArrangement, ISensorArrangement
{
    public SensorFieldArrangement(ISensorFieldArrangementParams p)
    {
        this.SensorData = p.SensorData;
        this.Origin = p.Origin;
        this.MaxSensorCount = p.MaxCountOfSensors;
        this.ArrangementLength = p.Length;
        this.ArrangementWidth = p.Width;
        this.SensorRotationInDegree = p.SensorRotationInDegree;
        this.ArrangementRotationInDegree = p.FieldRotationInDegree;
    }

    /// <summary>
    /// The count in X is stored as the length count and the count in Y as the width count; 3 and 2
    /// give a SensorCount of 6.
    /// </summary>
    public SensorFieldArrangement(
        ISensorFieldArrangementParams p,
        int sensorCountInX,
        int sensorCountInY) : this(p)
    {
        this.SensorCountInLength = sensorCountInX;
        this.SensorCountInWidth = sensorCountInY;
        this.SensorCount = sensorCountInX * sensorCountInY;
    }

    #region Public Properties

    public SensorData SensorData { get; }

    public Point3D Origin { get; }

    /// <summary>
    /// After calculation this holds the number of generated positions, which can exceed the
    /// constructor's product when a collision adds a column.
    /// </summary>
    public int SensorCount
    {
        get; set;
    }

    public int MaxSensorCount
    {
        get; set;
    }

    public ProductPosition[] SensorPositions
    {
        get; set;
    }

    public double ArrangementLength
    {
        get;
    }

    public double ArrangementWidth
    {
        get;
    }

    public double SensorRotationInDegree
    {
        get;
    }

    public double ArrangementRotationInDegree
    {
        get;
    }

    public int SensorCountInLength
    {
        get; set;
    }

    public int SensorCountInWidth
    {
        get; set;
    }

    #endregion
}
