/*
 * Looks up a lumen maintenance factor and a survival factor for a given burning time from
 * caller-supplied tables of hours and values. Times outside the table are handled here. Times
 * inside the table are passed to a shared value table.
 */
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Interfaces;

namespace Landeno.PhotometrySuite.Analytics.CIE.Maintenance;

public class CieMfCalculator : ICieMfCalculator
{
    /// <summary>
    /// Built over empty arrays. Each call passes its own table arrays and entry count to
    /// GetValueFromParams.
    /// </summary>
    protected readonly IValueTable ValueTable = new ValueTable(Array.Empty<double>(), Array.Empty<double>(), Array.Empty<double>());

    public double GetUserDefinedLlmf(int[] burningTimes, double[] pValues, int nValues, int burningTime, bool immediateLampReplacement)
    {
        if (burningTimes.Length != pValues.Length)
            throw new ArgumentException("Array sizes must be equal!");

        // A zero entry count means there is no table, so the factor is 1. This check runs before
        // any array indexing.
        if (nValues == 0)
            return 1.0;

        // Times before the first entry take the first value instead of extrapolating.
        if (burningTime < burningTimes[0])
            return pValues[0];

        // Only the first nValues entries count. For example, with times {0,1000,2000}, values
        // {1,0.9,0.8} and a time of 3000, the result is 0.8 with immediate replacement and 0
        // without it.
        if (burningTime > burningTimes[nValues - 1])
        {
            if (!immediateLampReplacement)
                return 0;
            return pValues[nValues - 1];
        }

        return ValueTable.GetValueFromParams(burningTimes, pValues, nValues, burningTime);
    }

    public double GetUserDefinedLsf(int[] burningTimes, double[] pValues, int nValues, int burningTime, bool immediateLampReplacement)
    {
        if (burningTimes.Length != pValues.Length)
            throw new ArgumentException("Array sizes must be equal!");

        // With immediate replacement the table is ignored entirely, even when nValues is 0.
        if (immediateLampReplacement)
            return 1.0;

        if (nValues == 0)
            return 1.0;

        if (burningTime < burningTimes[0])
            return pValues[0];

        // A time past the table always gives 0 here, because the replacement case has already
        // returned.
        if (burningTime > burningTimes[nValues - 1])
            return 0;

        return ValueTable.GetValueFromParams(burningTimes, pValues, nValues, burningTime);
    }
}
