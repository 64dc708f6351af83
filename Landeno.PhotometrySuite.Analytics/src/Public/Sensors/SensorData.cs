using System.Diagnostics.CodeAnalysis;
using Landeno.PhotometrySuite.Core.BaseFormat;
using Landeno.PhotometrySuite.Core.DataInterface;

namespace Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;

/// <summary>
/// The data describing a sensor.
/// </summary>
/// <param name="sensorProductCode">The product code of the SLR.</param>
/// <param name="orderCode">The order code of the sensor.</param>
/// <param name="sensorName">The name of the sensor as given in the SLR.</param>
/// <param name="mounting">The mounting (e.g. flush or surface-mounted).</param>
/// <param name="housingColor">The housing color.</param>
/// <param name="installationDimensions">The dimensions used for how to install the sensor.</param>
/// <param name="isMotionSensor">True if the sensor is a motion sensor.</param>
/// <param name="typeOfSensor">The classification of the sensor.</param>
/// <param name="isDaylightSensor">True if the sensor is a daylight sensor.</param>
/// <param name="motionDetection">The motion detection information.</param>
/// <param name="communicationDistance">The com distances.</param>
[ExcludeFromCodeCoverage]
public readonly struct SensorData(
    string sensorProductCode,
    string orderCode,
    string sensorName,
    ElxMountingMode mounting,
    LandenoColorWrapper housingColor,
    InstallationDimensions installationDimensions,
    bool isMotionSensor,
    string typeOfSensor,
    bool isDaylightSensor,
    MotionDetection motionDetection,
    CommunicationDistance communicationDistance)
{
    /// <summary>
    /// String values are stored unchecked and may be null or empty.
    /// </summary>
    public string SensorProductCode { get; } = sensorProductCode;

    public string OrderCode { get; } = orderCode;

    public string SensorName { get; } = sensorName;

    public ElxMountingMode Mounting { get; } = mounting;

    public LandenoColorWrapper HousingColor { get; } = housingColor;

    public InstallationDimensions InstallationDimensions { get; } = installationDimensions;

    /// <summary>
    /// Nothing links this flag to MotionDetection, so a sensor that is not a motion sensor still
    /// carries a MotionDetection value, which may be default.
    /// </summary>
    public bool IsMotionSensor { get; } = isMotionSensor;

    /// <summary>
    /// A free string, set independently of IsMotionSensor and IsDaylightSensor.
    /// </summary>
    public string TypeOfSensor { get; } = typeOfSensor;

    public bool IsDaylightSensor { get; } = isDaylightSensor;

    public MotionDetection MotionDetection { get; } = motionDetection;

    /// <summary>
    /// Copying SensorData also copies these nested structs, while the strings stay shared
    /// references.
    /// </summary>
    public CommunicationDistance CommunicationDistance { get; } = communicationDistance;
}
