using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Core.Public;

/// <summary>
/// Points of a regular grid on a plane and one value per point (index y * XCount + x).
/// </summary>
public interface ICalculationGrid
{
    int XCount { get; }

    int YCount { get; }

    double XLength { get; }

    double YLength { get; }

    double DistanceInX { get; }

    double DistanceInY { get; }

    double[] Values { get; }

    Vector3D[] Points { get; }

    /// <summary>A grid with the same points and a copy of the values.</summary>
    ICalculationGrid DeepCopy();
}
