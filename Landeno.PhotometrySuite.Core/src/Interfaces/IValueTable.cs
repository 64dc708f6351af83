namespace Landeno.PhotometrySuite.Core.Interfaces;

/// <summary>
/// A table of values over row and column headers (values per column: index col * rows + row),
/// read with linear interpolation.
/// </summary>
public interface IValueTable
{
    double GetValueFromTable(double row, double column);

    double GetRowHeaderValueByIndex(int index);

    double GetColumnHeaderValueByIndex(int index);

    /// <summary>Linear interpolation of <paramref name="y"/> over the first
    /// <paramref name="count"/> points of <paramref name="x"/> at <paramref name="x0"/>.</summary>
    double GetValueFromParams(double[] x, double[] y, int count, double x0);

    double GetValueFromParams(int[] x, double[] y, int count, int x0);
}
