/*
 * Builds a regular grid of sample points over an XLength by YLength area, with one value slot per
 * point. Points and Values share the row-major index y*XCount+x, and only the X and Y of each
 * point are set.
 */
using Landeno.PhotometrySuite.Charts.Public;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Charts.Isolux
{
	public class CalculationGrid : ICalculationGrid
	{
		public CalculationGrid(double xLength, double yLength, int xCount, int yCount)
		{
			this.XCount = xCount;
			this.YCount = yCount;
			this.XLength = xLength;
			this.YLength = yLength;
			// Divides by the count minus one so the first and last points lie on the edges: 10 m
			// with 11 points gives 1 m spacing, and a count of 1 makes the divisor zero.
			this.DistanceInX = xLength / (xCount - 1);
			this.DistanceInY = yLength / (yCount - 1);
			this.Values = new double[xCount * yCount];
			this.Points = new Vector3D[xCount * yCount];
			for (int y = 0; y < yCount; y++)
			{
				for (int x = 0; x < xCount; x++)
				{
					this.Points[y * xCount + x].X = x * this.DistanceInX;
					this.Points[y * xCount + x].Y = y * this.DistanceInY;
				}
			}
		}

		public int XCount { get; private set; }
		public int YCount { get; private set; }
		public double XLength { get; private set; }
		public double YLength { get; private set; }
		public double DistanceInX { get; private set; }
		public double DistanceInY { get; private set; }
		public double[] Values { get; private set; }
		public Vector3D[] Points { get; private set; }

		public override string ToString()
		{
			// A 10 by 5 metre grid of 11x6 points prints as "10.0m x 5.0m (11x6 - 66)".
			return string.Format("{0:F1}m x {1:F1}m ({2}x{3} - {4})", this.XLength, this.YLength, this.XCount, this.YCount, this.Values.Length);
		}
	}
}
