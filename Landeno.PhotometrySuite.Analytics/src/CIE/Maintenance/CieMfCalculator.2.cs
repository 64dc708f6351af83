/*
 * Turns a user-supplied table of burning times and factor values into one factor for a given
 * burning time. Times before the first entry or after the last are handled here, and in-range
 * times go to the shared value table. The two methods differ only in how immediate lamp
 * replacement and times past the table end are treated.
 */
using Landeno.PhotometrySuite.Analytics.Public;

namespace Landeno.PhotometrySuite.Analytics.CIE.Maintenance;

internal class CieMfCalculator : ICieMfCalculator
{
    /// <summary>
    /// Built with empty arrays; only GetValueFromParams is called, and it receives the table arrays
    /// on each call.
    /// </summary>
    protected readonly Core.Public.IValueTable ValueTable = Core.Module.CreateValueTable(Array.Empty<double>(), Array.Empty<double>(), Array.Empty<double>());

    public double GetUserDefinedLlmf(int[] burningTimes, double[] pValues, int nValues, int burningTime, bool immediateLampReplacement)
    {
        if (burningTimes.Length != pValues.Length)
        {
            throw new ArgumentException("Array sizes must be equal!");
        }

        // Checked before any indexing, so empty arrays with nValues 0 return 1 instead of
        // throwing.
        if (nValues == 0) return 1;

        // Entries 0 and nValues-1 act as the table's range ends, so times are expected in
        // ascending order; with times {1000, 2000}, a time of 500 returns pValues[0].
        if (burningTime < burningTimes[0]) return pValues[0];

        if (burningTime > burningTimes[nValues - 1])
        {
            if (!immediateLampReplacement) return 0;
            return pValues[nValues - 1];
        }

        return ValueTable.GetValueFromParams(burningTimes, pValues, nValues, burningTime);
    }

    public double GetUserDefinedLsf(int[] burningTimes, double[] pValues, int nValues, int burningTime, bool immediateLampReplacement)
    {
        if (burningTimes.Length != pValues.Length)
        {
            throw new ArgumentException("Array sizes must be equal!");
        }

        // With immediate replacement, no lamp fails, so the table is ignored entirely.
        if (immediateLampReplacement) return 1.0;

        if (nValues == 0) return 1;

        if (burningTime < burningTimes[0]) return pValues[0];

        if (burningTime > burningTimes[nValues - 1]) return 0;

        return ValueTable.GetValueFromParams(burningTimes, pValues, nValues, burningTime);
    }
}
