/*
 * Read-only view of a sampling grid: its size and point spacing in X and Y, plus point and value
 * arrays.
 */
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Charts.Public
{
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
	}
}
