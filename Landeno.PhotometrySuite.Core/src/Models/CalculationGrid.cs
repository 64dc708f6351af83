using System.Linq;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Public;

namespace Landeno.PhotometrySuite.Core.Models;

/// <summary>
/// A regular grid from (0, 0) to (xLength, yLength) with xCount × yCount points; the first and
/// last point of each row and column lie on the edges.
/// </summary>
public class CalculationGrid : ICalculationGrid
{
    public CalculationGrid(double xLength, double yLength, int xCount, int yCount)
    {
        XCount = xCount;
        YCount = yCount;
        XLength = xLength;
        YLength = yLength;
        DistanceInX = xCount > 1 ? xLength / (xCount - 1) : 0;
        DistanceInY = yCount > 1 ? yLength / (yCount - 1) : 0;
        Values = new double[xCount * yCount];
        Points = new Vector3D[xCount * yCount];
        for (var y = 0; y < yCount; y++)
        {
            for (var x = 0; x < xCount; x++)
            {
                Points[y * xCount + x] = new Vector3D(x * DistanceInX, y * DistanceInY, 0);
            }
        }
    }

    private CalculationGrid(CalculationGrid source)
    {
        XCount = source.XCount;
        YCount = source.YCount;
        XLength = source.XLength;
        YLength = source.YLength;
        DistanceInX = source.DistanceInX;
        DistanceInY = source.DistanceInY;
        Values = source.Values.ToArray();
        Points = source.Points.ToArray();
    }

    public int XCount { get; }

    public int YCount { get; }

    public double XLength { get; }

    public double YLength { get; }

    public double DistanceInX { get; }

    public double DistanceInY { get; }

    public double[] Values { get; }

    public Vector3D[] Points { get; }

    public CalculationGrid DeepCopy() => new(this);

    ICalculationGrid ICalculationGrid.DeepCopy() => DeepCopy();
}
