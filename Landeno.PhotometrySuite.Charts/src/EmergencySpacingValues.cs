/*
 * Holds one table row's four spacing distances as read-only doubles. Constructor order is
 * border-transverse, transverse-transverse, axial-axial, border-axial, which differs from the
 * table's column order, so callers must pass arguments by position carefully.
 */
namespace Landeno.PhotometrySuite.Charts;

public struct EmergencySpacingValues
{
    public readonly double DistanceBorderTransverse;
    public readonly double DistanceTransverseTransverse;
    public readonly double DistanceAxialAxial;
    public readonly double DistanceBorderAxial;

    public EmergencySpacingValues(double distanceBorderTransverse, double distanceTransverseTransverse,
        double distanceAxialAxial, double distanceBorderAxial)
    {
        DistanceBorderTransverse = distanceBorderTransverse;
        DistanceTransverseTransverse = distanceTransverseTransverse;
        DistanceAxialAxial = distanceAxialAxial;
        DistanceBorderAxial = distanceBorderAxial;
    }
}
