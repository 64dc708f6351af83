/*
 * Lays out luminaires as an evenly spaced grid over a rectangular field and turns that grid about
 * the field's centre. The static Create methods check the parameters and return a FluentResults
 * failure instead of throwing, and they are the only callers of the private constructors.
 * CalculatePositions either uses the row and column counts fixed at creation or, when the
 * arrangement is not given, derives them from the requested count through GetRowsAndColumns and
 * GetRowsAndColumsImpl. It then fills LuminairePositions, rotates them with RotateLuminaires, and
 * writes the chosen counts back so the count properties match the last layout.
 */
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

using FluentResults;

using System;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Represents field arrangement.
/// </summary>
internal class FieldArrangement : Arrangement, IFieldArrangement
{
  private FieldArrangement(IFieldArrangementParams p) : base(p.Origin, p.LumLength, p.LumWidth, p.LumHeight, p.Suspension, p.MaxCountOfLuminaires)
  {
    ArrangementWidth = p.Width;
    ArrangementLength = p.Length;
    ArrangementRotationInDegree = p.FieldRotationInDegree;
    LuminaireRotationInDegree = p.LumRotationInDegree;
  }

  /// <summary>
  /// Used only by the second Create overload, which has already rejected counts of zero or less;
  /// lumCountInX becomes the count along the length and lumCountInY the count along the width.
  /// </summary>
  private FieldArrangement(IFieldArrangementParams p, int lumCountInX, int lumCountInY)
    : this(p)
  {
    LuminaireCountInLength = lumCountInX;
    LuminaireCountInWidth = lumCountInY;
    LuminaireCount = LuminaireCountInLength * LuminaireCountInWidth;
  }

  /// <inheritdoc/>
  public double ArrangementLength { get; }

  /// <inheritdoc/>
  public double ArrangementWidth { get; }

  /// <inheritdoc/>
  public double LuminaireRotationInDegree { get; }

  /// <inheritdoc/>
  public double ArrangementRotationInDegree { get; }

  /// <inheritdoc/>
  public int LuminaireCountInLength { get; private set; }

  /// <inheritdoc/>
  public int LuminaireCountInWidth { get; private set; }

  /// <inheritdoc/>
  public override int CalculatePositions(int countOfLuminaires, bool isArrangementGiven)
  {
    // Whatever count the base class returns replaces the request, and that value drives the
    // automatic row and column choice below.
    countOfLuminaires = base.CalculatePositions(countOfLuminaires, isArrangementGiven);

    // internal variables for clarity
    int rows = LuminaireCountInWidth;
    int columns = LuminaireCountInLength;

    // When the arrangement is given, the counts set at creation are used and countOfLuminaires has
    // no effect on the grid.
    if (isArrangementGiven == false)
    {
      // Get rows and columns based on the luminaires
      GetRowsAndColumns(countOfLuminaires, LuminaireLength, out rows, out columns);
    }

    // Each luminaire sits at the centre of an equal cell, so the first is half a cell in and the
    // rest are a full cell apart; for example width 3.6 with 3 rows gives an interval of 0.6 and
    // offsets 0.6, 1.8 and 3.0 from the origin.
    var widthInterval = ArrangementWidth / (rows * 2);
    var lengthInterval = ArrangementLength / (columns * 2);

    LuminaireCount = columns * rows;

    LuminairePositions.Clear();

    // temp point3d, because Origin should not be changed
    var currentPoint = Origin;
    int index = 0;

    // The outer loop steps rows along axis 1 (width) and the inner loop steps columns along axis 0
    // (length); indices run from 1 row by row, and axis 0 is reset after each row.
    for (int x = 0; x < rows; x++)
    {
      currentPoint[1] += x == 0 ? widthInterval : widthInterval * 2;

      for (int y = 0; y < columns; y++)
      {
        index++;

        currentPoint[0] += y == 0 ? lengthInterval : lengthInterval * 2;

        LuminairePositions.Add(
          new ProductPosition
          (
            new Point3D(currentPoint), index,
            LuminaireLength, LuminaireWidth, LuminaireHeight
          )
        );
      }
      // back to original
      currentPoint[0] = Origin[0];
    }

    // Rotation pivots on the centre of the unrotated field at Z 0.
    var rotationPoint = new Vector3D(Origin[0] + ArrangementLength / 2, Origin[1] + ArrangementWidth / 2, 0);
    RotateLuminaires(rotationPoint);

    LuminaireCountInWidth = rows;
    LuminaireCountInLength = columns;

    return LuminaireCount;
  }

  public static Result<IFieldArrangement> Create(IFieldArrangementParams p)
  {
    // Suspension may be negative only down to minus the luminaire height, and a luminaire must be
    // strictly smaller than the field in both directions, so an equal size fails too.
    if (p.Suspension < -p.LumHeight)
    {
      return Result.Fail("Suspension should not be smaller than negative case height.");
    }

    if (p.LumLength >= p.Length
      || p.LumWidth >= p.Width)
    {
      return Result.Fail("Luminaire length or width should not be greater than room length and width.");
    }

    return new FieldArrangement(p);
  }

  public static Result<IFieldArrangement> Create(IFieldArrangementParams p, int lumCountInX, int lumCountInY)
  {
    if (p.Suspension < -p.LumHeight)
    {
      return Result.Fail("Suspension should not be smaller than negative case height.");
    }

    // Counts are checked after suspension and before size, so the first failing rule decides the
    // message.
    if (lumCountInX <= 0 || lumCountInY <= 0)
    {
      return Result.Fail("Luminaire count should not be zero or negative.");
    }

    if (p.LumLength >= p.Length
      || p.LumWidth >= p.Width)
    {
      return Result.Fail("Luminaire length or width should not be greater than room length and width.");
    }

    return new FieldArrangement(p, lumCountInX, lumCountInY);
  }

  /// <inheritdoc/>
  protected override void RotateLuminaires(Vector3D rotationPoint)
  {
    var radian = ArrangementRotationInDegree.ToRadian();
    var matrix = new Matrix4X4();

    // The axis is parallel to Z through rotationPoint, so only X and Y of each position change;
    // the angle comes from ArrangementRotationInDegree, not from the luminaire rotation.
    matrix.RotateArbitrary(rotationPoint, Vector3D.ZAxis, radian);

    for (var i = 0; i < LuminairePositions.Count; i++)
    {
      var v = new Vector3D(LuminairePositions[i].Position);

      var rv = matrix * v;

      LuminairePositions[i] = new ProductPosition
      (
        new Point3D(rv), LuminairePositions[i].Index,
        LuminaireLength, LuminaireWidth, LuminaireHeight
      );
    }
  }

  /// <summary>
  /// The count along the longer side is estimated as the square root of the side ratio times the
  /// count. Example: length 5.6, width 3.6 and 6 luminaires give sqrt(1.556 × 6) ≈ 3.05, which the
  /// helper turns into 2 rows of 3 columns.
  /// </summary>
  private void GetRowsAndColumns(int countOfLuminaires, double luminaireLength, out int rows, out int columns)
  {
    if (ArrangementLength >= ArrangementWidth) // length is greater than width
    {
      double x = Math.Sqrt(ArrangementLength / ArrangementWidth * countOfLuminaires);

      GetRowsAndColumsImpl(x, countOfLuminaires, out rows, out columns);
    }
    else // width is greater than length
    {
      double x = Math.Sqrt(ArrangementWidth / ArrangementLength * countOfLuminaires);

      // Outputs are swapped so the longer-axis count lands in rows when width is the longer side.
      GetRowsAndColumsImpl(x, countOfLuminaires, out columns, out rows);
    }

    // Eliminate row and columns
    if ((ArrangementLength / luminaireLength) < columns)
    {
      // When more columns are wanted than luminaire lengths fit along the field, columns drop to
      // that fit rounded up, and rows become the count divided by columns rounded up, so rows ×
      // columns still covers the count.
      columns = (int)Math.Ceiling((ArrangementLength / luminaireLength));

      rows = countOfLuminaires / columns;
      rows += (rows * columns < countOfLuminaires) ? 1 : 0;
      rows = (rows - 1) * columns > countOfLuminaires ? rows - 1 : rows;
      return;
    }

    // Otherwise one column is dropped if the remaining columns still hold every luminaire.
    columns = ((columns - 1) * rows) >= countOfLuminaires ? columns - 1 : columns;
  }

  /// <summary>
  /// Rounds the long-axis estimate up, limits it to between 1 and the count, and takes the other
  /// axis as the count divided by it rounded up. It then drops one long-axis slot if it is not
  /// needed: with 3.05 and 6, x is 4 and y is 2, and since 3 × 2 ≥ 6, x becomes 3.
  /// </summary>
  private void GetRowsAndColumsImpl(double countInLongestAxis, int countOfLuminaires, out int y, out int x)
  {
    x = (int)Math.Ceiling(countInLongestAxis);
    x = x > 1 ? x : 1;
    x = x < countOfLuminaires ? x : countOfLuminaires;
    y = countOfLuminaires / x;
    y = y + ((y * x < countOfLuminaires) ? 1 : 0);
    x = ((x - 1) * y >= countOfLuminaires) ? x - 1 : x;
  }
}
