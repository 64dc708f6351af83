using System.Diagnostics.CodeAnalysis;

namespace Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;

/// <summary>
///     The max[imal] communication distances.
/// </summary>
/// <param name="maxZigbeeLineOfSight">
///     The maximal line of sight distance the Zigbee board has.
///     In the Zigbee specification this is called LOS or free space.
/// </param>
/// <param name="maxBleLineOfSight">
///     The maximal line of sight distance the BLE board has.
///     In the RF Mapping Plan this is called LOS.
/// </param>
[ExcludeFromCodeCoverage]
public readonly struct CommunicationDistance(double maxZigbeeLineOfSight, double maxBleLineOfSight)
{
    /// <summary>
    ///     The maximal line of sight distance the Zigbee board has.
    /// </summary>
    public double MaxZigbeeLineOfSight { get; } = maxZigbeeLineOfSight;

    /// <summary>
    ///     The maximal line of sight distance the BLE board has.
    /// </summary>
    public double MaxBleLineOfSight { get; } = maxBleLineOfSight;
}
