using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Landeno.PhotometrySuite.Analytics.Abstractions;

/// <summary>
/// A type to represent one row of a table of LMF values.
/// </summary>
/// <param name="interval">The value of the key for this row.</param>
/// <param name="values">The LMF values of this row.</param>
[ExcludeFromCodeCoverage]
public struct LmfTableRow(double interval, double[] values)
{
    /// <summary>
    /// The value of the key for this row.
    /// </summary>
    public double Interval { get; } = interval;

    /// <summary>
    /// The LMF values of this row.
    /// </summary>
    public double[] Values { get; } = values;

    /// <summary>
    /// Returns a string representation of the row.
    /// </summary>
    /// <returns>A string representation of the row.</returns>
    public override string ToString()
    {
        return $"{Interval} {Values}";
    }
}

/// <summary>
/// Extension methods for the list of TableRows.
/// </summary>
[ExcludeFromCodeCoverage]
public static class ListOfTableRowExtension
{
    /// <summary>
    /// Performs a linear interpolation, returning the result of applying the input
    /// <paramref name="value"/> to the line defined by the two coordinates (<paramref name="x1"/>, <paramref name="y1"/>)
    /// and (<paramref name="x2"/>, <paramref name="y2"/>).
    /// <br />
    /// If the result of the interpolation is negative, 0 is returned instead.
    /// </summary>
    /// <param name="value">The input value for the linear interpolation.</param>
    /// <param name="x1">The x coordinate of the first point.</param>
    /// <param name="x2">The x coordinate of the second point.</param>
    /// <param name="y1">The y coordinate of the first point.</param>
    /// <param name="y2">The y coordinate of the second point.</param>
    /// <returns>The interpolated value.</returns>
    private static double Interpolate(DoublePositive value, double x1, double x2, double y1, double y2)
    {
        // Example: points (10, 0.9) and (20, 0.8) with value 15 give slope -0.01, intercept 1.0
        // and result 0.85.
        var slope = (y2 - y1) / (x2 - x1);
        var yIntercept = y1 - slope * x1;

        var interpolatedValue = slope * value + yIntercept;
        // Extrapolation can fall below zero, so the result is clamped to 0.
        return Math.Max(interpolatedValue, 0);
    }

    /// <summary>
    /// Gets the LMF for the given <paramref name="value"/> and the specified value table <paramref name="idx"/> from the given <paramref name="table"/>.
    /// </summary>
    /// <param name="table">The LMF table.</param>
    /// <param name="value">The value (e.g. the temperature or the scattering value).</param>
    /// <param name="idx">The index of the value dimension within the LMF table.</param>
    /// <returns>The LMF for the given <paramref name="value"/>.</returns>
    /// <exception cref="Exception">If the given <paramref name="table"/> is invalid.</exception>
    public static double GetLmf(this List<LmfTableRow> table, DoublePositive value, int idx)
    {
        if (table is null)
        {
            throw new Exception("No matching entry found.");
        }

        // One row gives no second point for a line, so its value is returned whatever the input.
        if (table.Count == 1)
        {
            return table[0].Values[idx];
        }

        // Rows must be sorted by ascending Interval for this to pick the row just below the input.
        var lastIndex = Math.Max(table.FindLastIndex(e => e.Interval <= value), 0);

        double xBefore, yBefore, xAfter, yAfter;
        // At or past the last row, the line runs from the first row to the last, not through the
        // last two. Rows 10, 20 and 30 with input 35 use the points at 10 and 30.
        if (lastIndex == table.Count - 1)
        {
            xBefore = table[0].Interval;
            yBefore = table[0].Values[idx];
            xAfter = table[lastIndex].Interval;
            yAfter = table[lastIndex].Values[idx];
        }
        else
        {
            xBefore = table[lastIndex].Interval;
            yBefore = table[lastIndex].Values[idx];
            xAfter = table[lastIndex + 1].Interval;
            yAfter = table[lastIndex + 1].Values[idx];
        }

        return Interpolate(value, xBefore, xAfter, yBefore, yAfter);
    }
}
