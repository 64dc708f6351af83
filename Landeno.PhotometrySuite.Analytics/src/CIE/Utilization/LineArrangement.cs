/*
 * Places luminaires along the straight segment from Origin to TargetPoint, each at the centre of
 * one of countOfLuminaires equal slices, so the row starts and ends half a spacing in from the two
 * end points. The constructor and SetArrangementParameters reject degenerate input, and Move
 * shifts both end points by the same offset so the segment keeps its length and direction.
 */
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

using System;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

internal class LineArrangement : Arrangement
{
    #region Constructors

    public LineArrangement(
        Point3D origin,
        Point3D target,
        double luminaireLength,
        double luminaireWidth,
        double luminaireHeight,
        double suspension) : base(origin, luminaireLength, luminaireWidth, luminaireHeight, suspension, 50000)
    {
        // Only X and Y are compared, so end points that differ only in height are still rejected.
        if (origin.X.IsEqual(target.X) && origin.Y.IsEqual(target.Y))
        {
            throw new ArgumentOutOfRangeException(nameof(origin));
        }

        TargetPoint = target;
    }

    #endregion Constructors

    #region Properties

    public Point3D TargetPoint { get; }

    #endregion Properties

    #region Public Methods

    public void SetArrangementParameters(int countOfLuminaires)
    {
        if (countOfLuminaires <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(countOfLuminaires));
        }

        LuminaireCount = countOfLuminaires;
    }

    /// <summary>
    /// Moves the arrangement using the specified room origin.
    /// </summary>
    /// <param name="roomOrigin">The room origin.</param>
    public override void Move(Point3D roomOrigin)
    {
        // Both points are shifted by the negated room origin, so the direction and length used by
        // CalculatePositions do not change.
        Origin.Move(Point3D.Zero - roomOrigin);
        TargetPoint.Move(Point3D.Zero - roomOrigin);
    }

    public override int CalculatePositions(int countOfLuminaires, bool isArrangementGiven)
    {
        countOfLuminaires = base.CalculatePositions(countOfLuminaires, isArrangementGiven);

        Vector3D delta = TargetPoint - Origin;
        double l = delta.GetLength();
        Vector3D dir = Vector3D.Normalize(delta);
        // Half of the spacing between neighbours, e.g. a length of 6 with 3 luminaires gives half
        // = 1, so the loop places them at 1, 3 and 5 along the direction.
        double half = l / countOfLuminaires / 2.0;
        Vector3D stepHalf = dir * half;
        LuminairePositions.Clear();

        var res = Origin;
        for (var i = 0; i < countOfLuminaires; i++)
        {
            if (i == 0)
            {
                res.Move(stepHalf);
            }
            else
            {
                res.Move(stepHalf * 2);
            }

            LuminairePositions.Add(new ProductPosition(res, i + 1, LuminaireLength, LuminaireWidth, LuminaireHeight));
        }

        return LuminairePositions.Count;
    }

    #endregion Public Methods
}
