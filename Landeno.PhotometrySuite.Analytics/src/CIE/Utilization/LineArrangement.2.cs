/*
 * Places luminaires evenly along the straight segment from Origin to TargetPoint.
 * SetArrangementParameters checks the count, Move shifts both end points together, and
 * CalculatePositions puts each luminaire at the centre of an equal share of the segment, numbering
 * them from 1.
 */
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

using System;
using System.Linq;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Represents luminaire arrangement in line
/// </summary>
internal class LineArrangement : Arrangement
{
  public LineArrangement
  (
    Point3D origin, Point3D target,
    double luminaireLength, double luminaireWidth,
    double luminaireHeight, double suspension
  ) : base(origin, luminaireLength, luminaireWidth, luminaireHeight, suspension, 50000)
  {
    // Only X and Y are compared, so end points that differ in Z alone are rejected as well.
    if (origin.X.IsEqual(target.X)
      && origin.Y.IsEqual(target.Y))
    {
      throw new ArgumentOutOfRangeException(nameof(origin));
    }

    TargetPoint = target;
  }

  /// <summary>
  /// Gets target point of the arrangement.
  /// </summary>
  public Point3D TargetPoint { get; }

  /// <summary>
  /// Sets parameters besed on given parameters.
  /// Controls count of luminaires to be positive.
  /// </summary>
  public void SetArrangementParameters(int countOfLuminaires)
  {
    if (countOfLuminaires <= 0)
    {
      throw new ArgumentOutOfRangeException(nameof(countOfLuminaires));
    }

    LuminaireCount = countOfLuminaires;
  }

  public override void Move(Point3D roomOrigin)
  {
    // Both ends move by the same offset, the negated room origin, so the segment's length and
    // direction stay the same.
    Origin.Move(Point3D.Zero - roomOrigin);
    TargetPoint.Move(Point3D.Zero - roomOrigin);
  }

  /// <inheritdoc/>
  public override int CalculatePositions(int countOfLuminaires, bool isArrangementGiven)
  {
    countOfLuminaires = base.CalculatePositions(countOfLuminaires, isArrangementGiven);

    var rotationVector = TargetPoint - Origin;

    var length = rotationVector.GetLength();
    var direction = Vector3D.Normalize(rotationVector);

    // luminaires in field calculation
    var interval = (length / countOfLuminaires) / 2;
    // The first step is half a share of the segment and each later step is a full share; for
    // length 6 and 3 luminaires, the positions fall at 1, 3 and 5 along the direction.
    var luminaireInc = direction * interval;

    LuminairePositions.Clear();

    // luminaires first position
    var luminairePos = Origin;
    for (var i = 0; i < countOfLuminaires; i++)
    {
      if (i == 0)
      {
        luminairePos.Move(luminaireInc);
      }
      else
      {
        luminairePos.Move(luminaireInc * 2);
      }

      LuminairePositions.Add(
        new ProductPosition
        (luminairePos, i + 1, LuminaireLength, LuminaireWidth, LuminaireHeight)
      );
    }

    // Returns the list size, which equals the count returned by the base call.
    return LuminairePositions.Count();
  }
}
