/*
 * Stores a grid of doubles against two ascending header arrays and reads values between the
 * headers by linear interpolation. GetValueFromTable brackets the row and the column with Bracket,
 * then blends the four corner values. GetValueFromParams runs the same bracketing over a single x
 * array. A value outside the header range takes the nearest border value instead of extrapolating.
 */
using System;
using System.Linq;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Core.Calculation;

/// <summary>
/// Values over ascending row and column headers, stored per column (index col * rows + row), read
/// with bilinear interpolation; outside the headers the border values hold.
/// </summary>
public class ValueTable : IValueTable
{
    /// <summary>
    /// Column-major storage with one block of _rows.Length values per column; its length must be at
    /// least rows × columns.
    /// </summary>
    private readonly double[] _values;
    private readonly double[] _rows;
    private readonly double[] _columns;

    /// <summary>
    /// The arrays are stored as given, not copied, so the caller must not change them afterwards.
    /// </summary>
    public ValueTable(double[] values, double[] rowHeaders, double[] columnHeaders)
    {
        _values = values;
        _rows = rowHeaders;
        _columns = columnHeaders;
    }

    public double GetRowHeaderValueByIndex(int index) => _rows[index];

    public double GetColumnHeaderValueByIndex(int index) => _columns[index];

    public double GetValueFromTable(double row, double column)
    {
        // Each axis gives its two neighbouring indices and a weight from 0 to 1 towards the upper
        // one.
        var (r0, r1, tr) = Bracket(_rows, row);
        var (c0, c1, tc) = Bracket(_columns, column);
        // Cell (c, r) lies at c * rows + r. For example, with 3 rows, cell (2, 1) is at index 7.
        double At(int c, int r) => _values[c * _rows.Length + r];
        // This blends along the rows inside column c0, and the next line does the same inside
        // column c1. Example: corners 10 and 20 with tr 0.25 give 12.5.
        var low = At(c0, r0) * (1 - tr) + At(c0, r1) * tr;
        var high = At(c1, r0) * (1 - tr) + At(c1, r1) * tr;
        // This is the final blend across the columns. With low 12.5, high 22.5 and tc 0.5 the
        // result is 17.5.
        return low * (1 - tc) + high * tc;
    }

    /// <summary>
    /// Only the first count entries of x are searched, and y is read at the same indices. Example:
    /// x [0, 10, 20], y [1, 3, 5], x0 15 gives index pair (1, 2) with t 0.5, so the result is 4.
    /// </summary>
    public double GetValueFromParams(double[] x, double[] y, int count, double x0)
    {
        var (i0, i1, t) = Bracket(x.Take(count).ToArray(), x0);
        return y[i0] * (1 - t) + y[i1] * t;
    }

    /// <summary>
    /// The integer headers are widened to double and sent to the double overload.
    /// </summary>
    public double GetValueFromParams(int[] x, double[] y, int count, int x0) =>
        GetValueFromParams(x.Select(v => (double)v).ToArray(), y, count, x0);

    /// <summary>
    /// Returns the pair of indices around value and the fraction of the way from the lower header
    /// to the upper one. The headers are assumed to ascend.
    /// </summary>
    private static (int Low, int High, double T) Bracket(double[] headers, double value)
    {
        // A single header, or a value at or below the first header, pins the result to index 0
        // with weight 0.
        if (headers.Length == 1 || value <= headers[0])
        {
            return (0, 0, 0);
        }

        for (var i = 1; i < headers.Length; i++)
        {
            if (value <= headers[i])
            {
                // The first header at or above value closes the interval. With headers [0, 10, 20]
                // and value 15 this gives (1, 2, 0.5).
                return (i - 1, i, (value - headers[i - 1]) / (headers[i] - headers[i - 1]));
            }
        }

        // A value above the last header holds the last index.
        return (headers.Length - 1, headers.Length - 1, 0);
    }
}
