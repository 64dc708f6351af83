namespace Landeno.PhotometrySuite.Core.Enums;

/// <summary>
/// Units of lengths and illuminances on charts: metre and lux, or foot and footcandle.
/// </summary>
public enum CommonUnits
{
    Metric = 0,
    Metre = Metric,
    Meters = Metric,
    Lux = Metric,
    Imperial = 1,
    Feet = Imperial,
    Foot = Imperial,
    Footcandle = Imperial,
}
