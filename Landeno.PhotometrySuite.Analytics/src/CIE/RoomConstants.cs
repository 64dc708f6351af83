namespace Landeno.PhotometrySuite.Analytics.CIE;

/// <summary>
///     Value class to store the enhancement factors for foil application and Tau.
/// </summary>
public struct RoomConstants
{
    /// <summary>
    ///     ECF for CEILING
    /// </summary>
    public double Ceiling;

    /// <summary>
    ///     ECF for WALLS
    /// </summary>
    public double Walls;

    /// <summary>
    ///     ECF for FLOOR
    /// </summary>
    public double Floor;

    /// <summary>
    ///     Tau - Enhancement Factor for Outdoor Luminaire
    /// </summary>
    public double Tau;

    /// <summary>
    ///     Initializes a new instance of the <see cref="RoomConstants" /> struct.
    /// </summary>
    public RoomConstants(double cCeiling, double cWalls, double cFloor, double tau)
    {
        Ceiling = cCeiling;
        Walls = cWalls;
        Floor = cFloor;
        Tau = tau;
    }
}
