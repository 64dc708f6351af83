/*
 * Arranges exactly one luminaire at the arrangement origin.
 */
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Represents a single luminaire arrangement.
/// </summary>
internal class SingleArrangement : Arrangement
{
  public SingleArrangement
  (
    Point3D origin, double luminaireLength,
    double luminaireWidth, double luminaireHeight, double suspension
  ) : base(origin, luminaireLength, luminaireWidth, luminaireHeight, suspension, 50000)
  {
    LuminaireCount = 1;
  }

  /// <inheritdoc/>
  public override int CalculatePositions(int countOfLuminaires, bool isArrangementGiven)
  {
    // The base call still runs, but its result and countOfLuminaires are ignored: the list is
    // reset to a single position at Origin with index 1, and 1 is returned.
    base.CalculatePositions(countOfLuminaires, isArrangementGiven);

    LuminairePositions.Clear();
    LuminairePositions.Add(
      new ProductPosition
      (
        Origin, 1,
        LuminaireLength, LuminaireWidth, LuminaireHeight
      )
    );

    return 1;
  }
}
