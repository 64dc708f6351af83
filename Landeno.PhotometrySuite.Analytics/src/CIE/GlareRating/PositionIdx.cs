/*
 * Looks up a position index in a two-dimensional table over the ratios hToR and tToR. Get screens
 * its inputs first. A zero ratio returns infinity at once, and pairs outside the tabulated region
 * clear the caller's isValid flag and also return infinity. Every other pair is resolved by a
 * ValueTable built once from the three static arrays.
 */
using Landeno.PhotometrySuite.Core.Calculation;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIE.GlareRating;

internal static class PositionIdx
{
    /// <summary>
    /// Grid points for hToR: 20 steps of 0.1 from 0.0 to 1.9. Get rejects any hToR above the last
    /// point.
    /// </summary>
    private static readonly double[] HtoR = new[] { 0.0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5,
        1.6, 1.7, 1.8, 1.9 };

    /// <summary>
    /// Grid points for tToR: 31 steps of 0.1 from 0.0 to 3.0. Get rejects any tToR above 3.0.
    /// </summary>
    private static readonly double[] TtoR = new[] { 0.0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0, 1.1, 1.2, 1.3, 1.4, 1.5, 1.6,
        1.7, 1.8, 1.9, 2.0, 2.1, 2.2, 2.3, 2.4, 2.5, 2.6, 2.7, 2.8, 2.9, 3.0 };

    /// <summary>
    /// 620 entries written as 31 rows of 20, so the length equals TtoR.Length × HtoR.Length. Read
    /// as one row per tToR step and one column per hToR step, the PositiveInfinity cells are the
    /// last two columns of the first four rows and the last column of the next five rows. Get's
    /// range checks flag exactly that corner as invalid.
    /// </summary>
    private static readonly double[] Values = new[] { 1.0, 1.26, 1.53, 1.9, 2.35, 2.86, 3.5, 4.2,
        5.0, 6.0, 7.0, 8.1, 9.25, 10.35, 11.7, 13.15, 14.7, 16.2, double.PositiveInfinity, double.PositiveInfinity,
        1.05, 1.22, 1.46, 1.8, 2.2, 2.75, 3.4, 4.1, 4.8, 5.8, 6.8, 8.0, 9.1, 10.3, 11.6, 13.0, 14.6, 16.1, double.PositiveInfinity, double.PositiveInfinity,
        1.12, 1.30, 1.50, 1.8, 2.2, 2.66, 3.18, 3.88, 4.6, 5.5, 6.5, 7.6, 8.75, 9.85, 11.2, 12.7, 14.0, 15.7, double.PositiveInfinity, double.PositiveInfinity,
        1.22, 1.38, 1.6, 1.87, 2.25, 2.7, 3.25, 3.9, 4.6, 5.45, 6.45, 7.4, 8.4, 9.5, 10.85, 12.1, 13.7, 15.0, double.PositiveInfinity, double.PositiveInfinity,
        1.32, 1.47, 1.70, 1.96, 2.35, 2.8, 3.30, 3.90, 4.60, 5.4, 6.4, 7.3, 8.3, 9.4, 10.6, 11.9, 13.2, 14.6, 16.0, double.PositiveInfinity,
        1.43, 1.6, 1.82, 2.10, 2.48, 2.91, 3.40, 3.98, 4.70, 5.50, 6.40, 7.3, 8.3, 9.40, 10.50, 11.75, 13.0, 14.4, 15.70, double.PositiveInfinity,
        1.55, 1.72, 1.98, 2.30, 2.65, 3.10, 3.60, 4.1, 4.8, 5.5, 6.4, 7.35, 8.40, 9.40, 10.50, 11.70, 13.0, 14.1, 15.40, double.PositiveInfinity,
        1.70, 1.88, 2.12, 2.48, 2.87, 3.30, 3.78, 4.3, 4.88, 5.6, 6.50, 7.4, 8.50, 9.50, 10.50, 11.70, 12.85, 14.0, 15.20, double.PositiveInfinity,
        1.82, 2.0, 2.32, 2.70, 3.08, 3.50, 3.92, 4.50, 5.10, 5.75, 6.6, 7.5, 8.60, 9.50, 10.60, 11.75, 12.8, 14.0, 15.1, double.PositiveInfinity,
        1.95, 2.2, 2.54, 2.9, 3.3, 3.7, 4.2, 4.75, 5.3, 6.0, 6.75, 7.70, 8.70, 9.65, 10.75, 11.8, 12.9, 14.0, 15.0, 16.0,
        2.11, 2.4, 2.75, 3.1, 3.5, 3.91, 4.40, 5.0, 5.6, 6.2, 7.0, 7.9, 8.8, 9.75, 10.8, 11.90, 12.95, 14.0, 15.0, 16.0,
        2.3, 2.55, 2.92, 3.3, 3.72, 4.20, 4.70, 5.25, 5.80, 6.55, 7.20, 8.15, 9.0, 9.90, 10.95, 12.0, 13.0, 14.0, 15.0, 16.0,
        2.4, 2.75, 3.12, 3.50, 3.90, 4.35, 4.85, 5.5, 6.05, 6.7, 7.5, 8.3, 9.2, 10.0, 11.02, 12.1, 13.1, 14.0, 15.0, 16.0,
        2.55, 2.9, 3.3, 3.7, 4.20, 4.65, 5.2, 5.7, 6.30, 7.00, 7.7, 8.55, 9.35, 10.2, 11.2, 12.25, 13.2, 14.0, 15.0, 16.0,
        2.7, 3.10, 3.50, 3.9, 4.35, 4.85, 5.35, 5.85, 6.5, 7.25, 8.00, 8.70, 9.50, 10.4, 11.4, 12.4, 13.25, 14.05, 15.0, 16.0,
        2.85, 3.15, 3.65, 4.10, 4.55, 5.0, 5.50, 6.20, 6.80, 7.50, 8.20, 8.85, 9.70, 10.55, 11.5, 12.5, 13.3, 14.05, 15.02, 16.0,
        2.95, 3.40, 3.80, 4.25, 4.75, 5.2, 5.75, 6.30, 7.0, 7.65, 8.40, 9.00, 9.8, 10.8, 11.75, 12.6, 13.4, 14.2, 15.1, 16.0,
        3.10, 3.55, 4.0, 4.50, 4.9, 5.40, 5.95, 6.5, 7.2, 7.8, 8.5, 9.2, 10.0, 10.85, 11.85, 12.75, 13.45, 14.2, 15.1, 16.0,
        3.25, 3.70, 4.20, 4.65, 5.10, 5.6, 6.1, 6.75, 7.4, 8.0, 8.65, 9.35, 10.1, 11.0, 11.9, 12.8, 13.5, 14.2, 15.1, 16.0,
        3.43, 3.86, 4.30, 4.75, 5.2, 5.7, 6.30, 6.9, 7.5, 8.17, 8.8, 9.5, 10.2, 11.0, 12.0, 12.82, 13.55, 14.2, 15.1, 16.0,
        3.50, 4.0, 4.50, 4.9, 5.35, 5.8, 6.40, 7.1, 7.7, 8.3, 8.9, 9.6, 10.4, 11.1, 12.0, 12.85, 13.6, 14.30, 15.1, 16.0,
        3.6, 4.17, 4.65, 5.05, 5.50, 6.0, 6.6, 7.2, 7.82, 8.45, 9.0, 9.75, 10.50, 11.2, 12.10, 12.9, 13.7, 14.35, 15.1, 16.0,
        3.75, 4.25, 4.72, 5.20, 5.6, 6.1, 6.7, 7.35, 8.0, 8.55, 9.15, 9.85, 10.60, 11.30, 12.10, 12.90, 13.7, 14.4, 15.15, 16.0,
        3.85, 4.35, 4.80, 5.25, 5.70, 6.22, 6.80, 7.4, 8.10, 8.65, 9.30, 9.90, 10.70, 11.40, 12.20, 12.95, 13.70, 14.4, 15.2, 16.0,
        3.95, 4.40, 4.90, 5.35, 5.80, 6.3, 6.9, 7.5, 8.20, 8.8, 9.4, 10.0, 10.80, 11.50, 12.25, 13.0, 13.75, 14.45, 15.2, 16.0,
        4.0, 4.50, 4.95, 5.40, 5.85, 6.4, 6.95, 7.55, 8.25, 8.85, 9.50, 10.05, 10.85, 11.55, 12.3, 13.0, 13.8, 14.50, 15.25, 16.0,
        4.07, 4.55, 5.05, 5.47, 5.95, 6.45, 7.0, 7.65, 8.35, 8.95, 9.55, 10.10, 10.90, 11.60, 12.32, 13.0, 13.8, 14.50, 15.25, 16.0,
        4.1, 4.6, 5.10, 5.53, 6.0, 6.50, 7.05, 7.7, 8.4, 9.0, 9.6, 10.16, 10.92, 11.63, 12.35, 13.0, 13.8, 14.50, 15.25, 16.0,
        4.15, 4.62, 5.15, 5.56, 6.05, 6.55, 7.08, 7.73, 8.45, 9.05, 9.65, 10.2, 10.95, 11.65, 12.35, 13.0, 13.8, 14.50, 15.25, 16.0,
        4.2, 4.65, 5.17, 5.6, 6.07, 6.57, 7.12, 7.75, 8.50, 9.10, 9.7, 10.23, 10.95, 11.65, 12.35, 13.0, 13.80, 14.50, 15.25, 16.0,
        4.22, 4.67, 5.20, 5.65, 6.12, 6.6, 7.15, 7.8, 8.55, 9.12, 9.7, 10.23, 10.95, 11.65, 12.35, 13.0, 13.8, 14.50, 15.25, 16.0
     };

    /// <summary>
    /// Returned both for a zero ratio and for a rejected pair, so callers must use isValid, not the
    /// value, to tell the two cases apart.
    /// </summary>
    private const double Inifinity = double.PositiveInfinity;

    /// <summary>
    /// Static fields initialise in textual order, so this line must stay below Values, HtoR and
    /// TtoR. Placed above them, it would pass null arrays to the constructor.
    /// </summary>
    private static readonly IValueTable ValueTable = new ValueTable(Values, HtoR, TtoR);

    /// <summary>
    /// isValid is written only on the range-checked path, so on the zero-ratio return it keeps
    /// whatever value the caller passed in.
    /// </summary>
    public static double Get(double hToR, double tToR, ref bool isValid)
    {
        if (hToR.IsZero() || tToR.IsZero())
        {
            return Inifinity;
        }

        double result;
        // Any one rule rejects a pair: hToR above 1.7 with tToR below 0.4, hToR above 1.8 with
        // tToR below 0.9, or either ratio past its table end. For example, (1.75, 0.3) fails the
        // first rule, (1.85, 0.5) the second and (1.0, 3.2) the third, while (1.85, 1.0) goes on
        // to the lookup.
        if ((hToR > 1.7 && tToR < 0.4) || (hToR > 1.8 && tToR < 0.9) || (hToR > 1.9 || tToR > 3.0))
        {
            isValid = false;
            result = Inifinity;
        }
        else
        {
            // Set explicitly so that a false left by an earlier call does not carry over when the
            // caller reuses the same variable.
            isValid = true;
            result = ValueTable.GetValueFromTable(hToR, tToR);
        }

        return result;
    }
}
