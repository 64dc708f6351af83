using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.MathFunctions;

using FluentResults;

using System;
using System.Linq;

namespace Landeno.PhotometrySuite.Analytics.CIE.Utilization;

/// <summary>
/// Sets up the luminaire layout in the field.
/// </summary>
public class FieldArrangement : Arrangement, IFieldArrangement
{
    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldArrangement"/> class.
    /// </summary>
    /// <param name="p"></param>
    private FieldArrangement(IFieldArrangementParams p) : 
        base(p.Origin, p.LumLength, p.LumWidth, p.LumHeight, p.Suspension, p.MaxCountOfLuminaires)
    {
        // This constructor leaves LuminaireCountInLength and LuminaireCountInWidth at zero until
        // CalculatePositions derives them from a count.
        ArrangementWidth = p.Width;
        ArrangementLength = p.Length;
        ArrangementRotationInDegree = p.FieldRotationInDegree;
        LuminaireRotationInDegree = p.LumRotationInDegree;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldArrangement"/> class.
    /// </summary>
    /// <param name="p"></param>
    /// <param name="lumCountInX"></param>
    /// <param name="lumCountInY"></param>
    private FieldArrangement(IFieldArrangementParams p, int lumCountInX, int lumCountInY) : 
        base(p.Origin, p.LumLength, p.LumWidth, p.LumHeight, p.Suspension, p.MaxCountOfLuminaires)
    {
        ArrangementWidth = p.Width;
        ArrangementLength = p.Length;
        // X counts run along the length and Y counts along the width; LuminaireCount is their
        // product.
        LuminaireCountInLength = lumCountInX;
        LuminaireCountInWidth = lumCountInY;
        LuminaireCount = LuminaireCountInLength * LuminaireCountInWidth;
        ArrangementRotationInDegree = p.FieldRotationInDegree;
        LuminaireRotationInDegree = p.LumRotationInDegree;
    }

    #endregion Constructors and Destructor

    #region Public Properties

    /// <summary>
    /// Gets the length of the arrangement.
    /// </summary>
    public double ArrangementLength { get; }

    /// <summary>
    /// Gets the width of the arrangement.
    /// </summary>
    public double ArrangementWidth { get; }

    /// <summary>
    /// Gets the luminaire rotation in degree.
    /// </summary>
    public double LuminaireRotationInDegree { get; }

    /// <summary>
    /// Gets the arrangement rotation in degree.
    /// </summary>
    public double ArrangementRotationInDegree { get; }

    /// <summary>
    /// Gets the count of luminaires in length.
    /// </summary>
    public int LuminaireCountInLength { get; private set; }

    /// <summary>
    /// Gets the count of luminaires in width.
    /// </summary>
    public int LuminaireCountInWidth { get; private set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Computes the luminaire positions for the given count of luminaires.
    /// </summary>
    /// <param name="countOfLuminaires">The count of luminaires.</param>
    /// <param name="isArrangementGiven">if set to <c>true</c> [arrangement given]. Then arrangement cannot be changed.</param>
    /// <returns></returns>
    public override int CalculatePositions(int countOfLuminaires, bool isArrangementGiven)
    {
        // From here on the count returned by the base class is used, not the argument.
        countOfLuminaires = base.CalculatePositions(countOfLuminaires, isArrangementGiven);

        var widthCount = LuminaireCountInWidth;
        var lengthCount = LuminaireCountInLength;
        // With a given arrangement the stored row and column counts are kept, whatever count was
        // requested.
        if (!isArrangementGiven)
        {
            GetRowsAndColumns(countOfLuminaires, LuminaireLength, out widthCount, out lengthCount);
        }

        // dx and dy are half the spacing: the first luminaire sits half a spacing from the field
        // edge, the rest a full spacing apart. Length 5.6 with 4 columns gives dx 0.7 and x
        // offsets 0.7, 2.1, 3.5 and 4.9.
        var dy = ArrangementWidth / (widthCount * 2);
        var dx = ArrangementLength / (lengthCount * 2);
        // The grid can hold more than requested: 7 on a 5.6 by 3.6 field gives 2 rows by 4
        // columns, so 8 are placed and returned.
        LuminaireCount = lengthCount * widthCount;
        LuminairePositions.Clear();
        var pos = Origin;
        var index = 0;
        for (var i = 0; i < widthCount; i++)
        {
            // y is never reset, so it accumulates across rows; x is reset after each row.
            pos[1] += i == 0 ? dy : dy * 2;
            for (var j = 0; j < lengthCount; j++)
            {
                // Indices are 1-based and run along the length within a row, row after row across
                // the width.
                index++;
                pos[0] += j == 0 ? dx : dx * 2;
                LuminairePositions.Add(new ProductPosition(new Point3D(pos), 
                    index, LuminaireLength, LuminaireWidth, LuminaireHeight));
            }

            // Resets x so the next row starts its half step from Origin's x.
            pos[0] = Origin[0];
        }

        // The whole unrotated grid is turned about the field centre, at z 0, by the field
        // rotation.
        var suspensionPoint = new Vector3D(Origin[0] + ArrangementLength / 2.0, Origin[1 ] + ArrangementWidth / 2.0, 0);
        RotateLuminaires(suspensionPoint);

        // Stored last, so a later call with isArrangementGiven true reuses this grid.
        LuminaireCountInWidth = widthCount;
        LuminaireCountInLength = lengthCount;
        return LuminaireCount;
    }

    #endregion Public Methods

    #region Public Methods

    /// <summary>
    /// Creates a <see cref="IFieldArrangement"/> object using the specified luminaire parameters.
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public static Result<IFieldArrangement> Create(IFieldArrangementParams p)
    {
        // Suspension may be negative, but not below minus the luminaire height.
        if (p.Suspension < -p.LumHeight)
        {
            return Result.Fail(new Error("Suspension should not be smaller than negative case height."));
        }

        // Equal size is rejected too; the luminaire must be strictly smaller than the field in
        // both directions.
        if (p.LumLength >= p.Length || p.LumWidth >= p.Width)
        {
            return Result.Fail(new Error("Luminaire length or width should not be greater " +
                                         "than room length and width."));
        }

        return new FieldArrangement(p);
    }

    /// <summary>
    /// Creates a <see cref="IFieldArrangement"/> object using the specified luminaire and field parameters.
    /// </summary>
    /// <param name="p">Luminaire parameters.</param>
    /// <param name="lumCountInX">The luminaire count in X.</param>
    /// <param name="lumCountInY">The luminaire count in Y.</param>
    /// <returns></returns>
    public static Result<IFieldArrangement> Create(IFieldArrangementParams p, int lumCountInX, int lumCountInY)
    {
        if (p.Suspension < -p.LumHeight)
        {
            return Result.Fail(new Error("Suspension should not be smaller than negative case height."));
        }

        // Both counts must be at least 1.
        if (lumCountInX <= 0 || lumCountInY <= 0)
        {
            return Result.Fail(new Error("Luminaire count should not be zero or negative."));
        }

        if (p.LumLength >= p.Length || p.LumWidth >= p.Width)
        {
            return Result.Fail(new Error("Luminaire length or width should not be greater " +
                                         "than room length and width."));
        }

        return new FieldArrangement(p, lumCountInX, lumCountInY);
    }

    #endregion Public Methods

    #region Methods

    /// <summary>
    /// Rotates the luminaires.
    /// </summary>
    /// <param name="rotationPoint">The rotation point.</param>
    protected override void RotateLuminaires(Vector3D rotationPoint)
    {
        // Rotates about the Z axis through rotationPoint; each entry is replaced by a new
        // ProductPosition that keeps its index and size.
        var rad = ArrangementRotationInDegree.ToRadian();
        var rotM = new Matrix4X4();
        rotM.RotateArbitrary(rotationPoint, Vector3D.ZAxis, rad);
        for (var i = 0; i < LuminairePositions.Count; i++)
        {
            var v = new Vector3D(LuminairePositions[i].Position);
            var res = rotM * v;
            LuminairePositions[i] = new ProductPosition(new Point3D(res),
                LuminairePositions[i].Index, LuminaireLength, LuminaireWidth, LuminaireHeight);
        }
    }

    /// <summary>
    /// Gets the count of rows and count of columns from the total count of luminaires.
    /// </summary>
    /// <param name="countOfLuminaires">The count of luminaires.</param>
    /// <param name="luminaireLength"></param>
    /// <param name="rows">Number of rows.</param>
    /// <param name="columns">Number of columns.</param>
    private void GetRowsAndColumns(int countOfLuminaires, double luminaireLength, out int rows, out int columns)
    {
        // Rows go across the width and columns along the length; the longer side starts with about
        // sqrt(long / short × n). Length 5.6, width 3.6 and 6 luminaires give sqrt(9.33) ≈ 3.06,
        // so 4 columns are tried and 2 rows by 3 columns result.
        if (ArrangementLength >= ArrangementWidth)
        {
            var calc = Math.Sqrt(ArrangementLength / ArrangementWidth * countOfLuminaires);
            GetRowsAndColumsImpl(calc, countOfLuminaires, out rows, out columns);
        }
        else
        {
            var calc = Math.Sqrt(ArrangementWidth / ArrangementLength * countOfLuminaires);
            // Outputs are swapped so the longer width gets its count in rows.
            GetRowsAndColumsImpl(calc, countOfLuminaires, out columns, out rows);
        }

        // If the columns would not fit end to end along the length, they are capped at ceil(length
        // / luminaire length) and rows become ceil(n / columns).
        if (ArrangementLength / luminaireLength < columns)
        {
            columns = (int)Math.Ceiling(ArrangementLength / luminaireLength);
            rows = countOfLuminaires / columns;
            rows = rows + (rows * columns < countOfLuminaires ? 1 : 0);
            rows = ((rows - 1) * columns) > countOfLuminaires ? rows - 1 : rows;
        }
        else
        {
            // Drops a column when one fewer still holds all luminaires.
            columns = ((columns - 1) * rows) >= countOfLuminaires ? columns - 1 : columns;
        }
    }

    /// <summary>
    /// Gets the rows and colums impl.
    /// </summary>
    /// <param name="countInLongestAxis"></param>
    /// <param name="countOfLuminaires">The count of luminaires.</param>
    /// <param name="y">The y.</param>
    /// <param name="x">The x.</param>
    private void GetRowsAndColumsImpl(double countInLongestAxis, int countOfLuminaires, out int y, out int x)
    {
        // x is the count on the longer axis, y on the shorter.
        x = (int)Math.Ceiling(countInLongestAxis);
        // x is kept between 1 and countOfLuminaires; a count of zero makes x zero and the division
        // below throws DivideByZeroException.
        x = x > 1 ? x : 1;
        x = x < countOfLuminaires ? x : countOfLuminaires;
        y = countOfLuminaires / x;
        // y is n / x rounded up, so x × y never falls below n.
        y = y + (y * x < countOfLuminaires ? 1 : 0);
        // With n 6 and x 4, y is 2; 3 × 2 still reaches 6, so x becomes 3.
        x = ((x - 1) * y) >= countOfLuminaires ? x - 1 : x;
    }

    #endregion Methods
}
