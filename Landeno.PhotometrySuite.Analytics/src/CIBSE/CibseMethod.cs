/*
 * Derives a BZ classification string from photometry data. TryGetBZClass calls
 * TryGetBZClassInternal, which first picks a table block through GetSHRIdx. GetSHRIdx simulates a
 * 4 by 4 array of the luminaire for each TMShr value and stops at the first value whose min/max
 * illuminance ratio is 0.7 or less. Zonal fluxes from LiTGMethod are weighted by that block's
 * ArrayTMZD rows, divided by the downward flux and ranked against ArrayBZLIM, giving nine classes
 * for the TMShr values 0.5 to 2.5. The public method then joins runs of equal classes into text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Landeno.PhotometrySuite.Analytics.Abstractions;
using Landeno.PhotometrySuite.Analytics.LiTG;
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Analytics.CIBSE;

public class CibseMethod : ICibseMethod
{
    public bool TryGetBZClass(IPhotometryData data, out string classification)
    {
        // Callers get "-" on every false return: null data, a zero total flux or a failed internal
        // step.
        classification = "-";

        if (data == null)
        {
            return false;
        }

        if (data.Calculations.IntegratedFluxes.Sum.IsZero())
        {
            return false;
        }

        if (!TryGetBZClassInternal(data, out var result))
        {
            return false;
        }

        // The class at the first TMShr index seeds the text, and the loop adds a boundary only
        // where the class changes, so equal neighbours collapse into one entry.
        var previous = result.Item2[0];

        var builder = new StringBuilder();
        builder.Append($"BZ {previous}");

        for (var i = 0; i < 9; i++)
        {
            if (result.Item2[i] == previous)
            {
                continue;
            }

            // The separator is the TMShr value where the new class begins, with two decimals in
            // invariant culture so the decimal mark stays a dot; classes 3,3,4,4,... give "BZ
            // 3/1.00/BZ 4".
            builder.Append(string.Format(
                CultureInfo.InvariantCulture,
                "/{0:F2}/",
                TMShr[i]));
            previous = result.Item2[i];
            builder.Append($"BZ {previous}");
        }

        classification = builder.ToString();

        return true;
    }

    private bool TryGetBZClassInternal(IPhotometryData data, out Tuple<double[], int[]> result)
    {
        // Empty arrays keep the out value non-null on the false paths.
        result = new Tuple<double[], int[]>(Array.Empty<double>(), Array.Empty<int>());

        if (data == null)
        {
            return false;
        }

        // The check is <= 0, so it also rejects negative sums that the public zero check would let
        // through.
        if (data.Calculations.IntegratedFluxes.Sum <= 0)
        {
            return false;
        }

        // The block index runs from 1 to 9 and selects nine consecutive rows of ArrayTMZD.
        var shrIdx = GetSHRIdx(data.Calculations);

        // Values are read in pairs 2j and 2j+1 for j from 0 to 8, so at least 18 zonal values are
        // needed.
        var zonalFluxes = new LiTGMethod().GetZonalFluxes(data);

        var resultFluxes = new double[9];

        for (var i = 0; i < 9; i++)
        {
            var tempFlux = 0.0;

            for (var j = 0; j < 9; j++)
            {
                // The row is (shrIdx - 1) * 9 + i; with shrIdx at most 9 the last row used is 80,
                // which is the table's last row.
                var tempDr = ArrayTMZD[(shrIdx - 1) * 9 + i, j];
                // Coefficients above 1 occur only in the rows filled with 5, and such a row resets
                // the flux to the 20000 marker at every column.
                if (tempDr > 1)
                {
                    tempFlux = 20000;
                }
                else
                {
                    var zIdx = 2 * j;
                    var v1 = zonalFluxes[zIdx];
                    var v2 = zonalFluxes[zIdx + 1];
                    tempFlux += (v1 + v2) * tempDr;
                }
            }

            // Only real weighted sums fall below 19999; the marker is kept unscaled.
            if (tempFlux < 19999)
            {
                resultFluxes[i] = tempFlux / Std.ReferenceFlux;
            }
            else
            {
                resultFluxes[i] = 20000;
            }
        }

        var upwardPercentage = data.Calculations.IntegratedFluxes.GetUpwardPercentage();
        var normalizedBelow = data.Calculations.IntegratedFluxes.NormalizedBelow / Std.ReferenceFlux;
        var bzClasses = new int[9];

        for (var i = 0; i < 9; i++)
        {
            // At 0.99 or more upward, every class is set to 255 instead of being ranked.
            if (upwardPercentage >= 0.99)
            {
                bzClasses[i] = 255;
            }
            else
            {
                // This is the ratio of weighted flux to downward flux; with a positive downward
                // value, a 20000 marker exceeds every limit and ranks as class 1.
                bzClasses[i] = GetBZClassIdx(i, resultFluxes[i] / normalizedBelow);
            }
        }

        result = new Tuple<double[], int[]>(resultFluxes, bzClasses);

        return true;
    }

    /// <summary>
    /// Returns the first TMShr index from 0 to 9 whose simulated illuminance uniformity is 0.7 or
    /// less, or 1 when that index is 0 or no index qualifies, so the result stays within 1..9.
    /// </summary>
    private int GetSHRIdx(ILightDistributionCalculator? calculator)
    {
        if (calculator == null)
        {
            throw new ArgumentNullException(nameof(calculator));
        }

        // Npts is the number of sample points per axis, Ca acts as the mounting height and Cb
        // equals Ca squared.
        const int Npts = 14;
        const double Ca = 5.0;
        const double Cb = 25.0;

        var shrIdx = 0;
        var loopStates = 0;
        var loop = false;
        var result = new double[10];

        while ((shrIdx < TMShr.Length - 1) && (loop == false))
        {
            var xt = new double[Npts, Npts];

            var halfCellWidth = Ca;
            var Cdisθ = halfCellWidth;
            var Careaαβ = Cb;
            // Spacing is height times the TMShr value; for example 5 * 1.5 = 7.5, split into 14
            // steps of about 0.536.
            var gap = Ca * TMShr[shrIdx];
            var width = gap / Npts;

            // Sixteen luminaires sit at multiples of the spacing, and each adds to the same 14 by
            // 14 grid of points that starts one spacing from the origin.
            for (var i = 0; i < 4; i++)
            {
                var dy = i * gap;
                for (var j = 0; j < 4; j++)
                {
                    var dx = j * gap;
                    var β = gap;
                    for (var k = 0; k < Npts; k++)
                    {
                        var α = gap;
                        var dy2 = β - dy;
                        var dy2Sq = dy2 * dy2;
                        for (var l = 0; l < Npts; l++)
                        {
                            var dx2 = α - dx;
                            var dx2Sq = dx2 * dx2;
                            // Atan alone covers only a half-turn, so AngleTable adds a quadrant
                            // term chosen by the signs of dx2 and dy2.
                            var θ = dy2.IsZero()
                                ? Std.C0Degree
                                : System.Math.Atan(dx2 / dy2).ToDegree();

                            // For dx2 = -1 and dy2 = 1, atan gives -45 and 360 is added, giving
                            // 315; for dx2 = 1 and dy2 = -1, 180 is added, giving 135.
                            θ += AngleTable[GetAngleIdx(dx2), GetAngleIdx(dy2)];

                            if (θ < Std.C0Degree)
                            {
                                θ += Std.C360Degree;
                            }
                            else if (θ > Std.C360Degree)
                            {
                                θ -= Std.C360Degree;
                            }
                            // This is the angle from the vertical below a point source at height
                            // Cdisθ, kept in radians until converted for the intensity lookup.
                            var φ = System.Math.Atan(System.Math.Sqrt(dx2Sq + dy2Sq) / Cdisθ);
                            var I = calculator.GetIntensity(
                                InterpolationType.OverallAverage,
                                θ,
                                φ.ToDegree(),
                                considerLoss: false);
                            // Together with the next two lines this forms h * I / (d² + h²)^1.5,
                            // the point-source horizontal illuminance, with Cb standing for h².
                            var pαβ = dx2Sq + dy2Sq + Careaαβ;
                            pαβ *= System.Math.Sqrt(pαβ);
                            xt[k, l] += (I / pαβ) * Cdisθ;
                            α += width;
                        }
                        β += width;
                    }
                }
            }

            // The minimum over the maximum of the grid is the uniformity compared with 0.7.
            var tempMinValue = double.MaxValue;
            var tempMaxValue = double.MinValue;
            for (var i = 0; i < Npts; i++)
            {
                for (var j = 0; j < Npts; j++)
                {
                    if (xt[i, j] > tempMaxValue)
                    {
                        tempMaxValue = xt[i, j];
                    }

                    if (xt[i, j] >= tempMinValue)
                    {
                        continue;
                    }

                    tempMinValue = xt[i, j];
                }
            }

            result[shrIdx] = tempMinValue / tempMaxValue;

            if (result[shrIdx] > 0.7)
            {
                shrIdx += 1;
                continue;
            }

            loopStates = shrIdx;
            loop = true;
        }

        // Both stopping at index 0 and never stopping end here with 0, which becomes 1.
        if (loopStates == 0)
        {
            loopStates = 1;
        }

        return loopStates;
    }

    /// <summary>
    /// Scans row idx from its smallest limit (column 8) leftward, lowering the class from 10 by one
    /// for each limit that dr reaches, down to 1; for row 0 and dr = 0.45, limits 0.154 through
    /// 0.422 are reached and 0.462 is not, giving 4.
    /// </summary>
    private int GetBZClassIdx(int idx, double dr)
    {
        var currIdx = 10;
        while ((currIdx > 1) && (dr >= ArrayBZLIM[idx, currIdx - 2]))
        {
            currIdx -= 1;
        }

        return currIdx;
    }

    /// <summary>
    /// Sign index for AngleTable: 0 for negative, 1 for zero, 2 for positive.
    /// </summary>
    private int GetAngleIdx(double angleInDegree)
    {
        if (angleInDegree.IsZero())
        {
            return 1;
        }

        if (angleInDegree > 0.0)
        {
            return 2;
        }

        return 0;
    }

    /// <summary>
    /// Nine blocks of nine rows, one block per GetSHRIdx result and one row per class index, each
    /// row holding nine weights for the zonal pairs.
    /// </summary>
    private static readonly double[,] ArrayTMZD = new double[,] {
        {1,0.831,0.605,0.505,0.281,0.076,0,0,0},
        {1,0.873,0.698,0.617,0.434,0.252,0.033,0,0},
        {1,0.899,0.756,0.688,0.534,0.375,0.135,0.001,0},
        {1,0.915,0.795,0.737,0.605,0.465,0.245,0.015,0},
        {1,0.937,0.845,0.8,0.697,0.585,0.402,0.103,0},
        {1,0.949,0.875,0.838,0.754,0.661,0.506,0.212,0},
        {1,0.958,0.896,0.865,0.793,0.714,0.58,0.313,0.006},
        {1,0.968,0.921,0.898,0.843,0.782,0.677,0.459,0.048},
        {1,0.975,0.937,0.918,0.874,0.824,0.738,0.555,0.102},
        {1,1,0.622,0.43,0.347,0.046,0,0,0},
        {1,1,0.716,0.56,0.488,0.226,0.031,0,0},
        {1,1,0.772,0.641,0.578,0.359,0.142,0,0},
        {1,1,0.81,0.698,0.642,0.45,0.251,0.013,0},
        {1,1,0.857,0.77,0.725,0.574,0.407,0.102,0},
        {1,1,0.886,0.814,0.777,0.653,0.511,0.211,0},
        {1,1,0.905,0.845,0.813,0.707,0.584,0.313,0.006},
        {1,1,0.929,0.883,0.858,0.777,0.68,0.459,0.047},
        {1,1,0.943,0.905,0.885,0.824,0.735,0.551,0.101},
        {1,1,0.881,0.365,0.244,0.091,0,0,0},
        {1,1,0.912,0.523,0.417,0.288,0.018,0,0},
        {1,1,0.93,0.617,0.521,0.408,0.129,0,0},
        {1,1,0.941,0.679,0.593,0.493,0.244,0.011,0},
        {1,1,0.956,0.758,0.688,0.607,0.401,0.1,0},
        {1,1,0.965,0.806,0.747,0.68,0.506,0.211,0},
        {1,1,0.971,0.838,0.787,0.73,0.58,0.314,0.005},
        {1,1,0.978,0.878,0.839,0.795,0.677,0.459,0.047},
        {1,1,0.982,0.903,0.87,0.834,0.738,0.555,0.101},
        {1,1,1,0.551,0.145,0.021,0,0,0},
        {1,1,1,0.665,0.342,0.257,0.026,0,0},
        {1,1,1,0.734,0.467,0.394,0.133,0,0},
        {1,1,1,0.778,0.551,0.483,0.242,0.02,0},
        {1,1,1,0.833,0.658,0.596,0.405,0.105,0},
        {1,1,1,0.867,0.725,0.671,0.509,0.216,0},
        {1,1,1,0.889,0.769,0.722,0.583,0.318,0.005},
        {1,1,1,0.917,0.826,0.788,0.68,0.463,0.047},
        {1,1,1,0.933,0.86,0.829,0.74,0.558,0.101},
        {1,1,1,0.864,0.115,0,0,0,0},
        {1,1,1,0.896,0.322,0.173,0.009,0,0},
        {1,1,1,0.918,0.459,0.323,0.163,0,0},
        {1,1,1,0.932,0.551,0.426,0.275,0.007,0},
        {1,1,1,0.949,0.663,0.557,0.428,0.096,0},
        {1,1,1,0.959,0.729,0.638,0.528,0.213,0},
        {1,1,1,0.966,0.774,0.695,0.599,0.315,0.005},
        {1,1,1,0.974,0.83,0.767,0.692,0.46,0.047},
        {1,1,1,0.98,0.864,0.813,0.751,0.556,0.1},
        {5,5,5,5,5,5,5,5,5},
        {1,1,1,1,0.481,0.102,0,0,0},
        {1,1,1,1,0.584,0.26,0.146,0,0},
        {1,1,1,1,0.656,0.376,0.278,0.002,0},
        {1,1,1,1,0.745,0.526,0.442,0.083,0},
        {1,1,1,1,0.796,0.615,0.537,0.201,0},
        {1,1,1,1,0.829,0.676,0.605,0.306,0.007},
        {1,1,1,1,0.872,0.755,0.698,0.454,0.048},
        {1,1,1,1,0.897,0.802,0.753,0.552,0.102},
        {5,5,5,5,5,5,5,5,5},
        {1,1,1,1,0.741,0.057,0,0,0},
        {1,1,1,1,0.787,0.217,0.089,0,0},
        {1,1,1,1,0.822,0.342,0.222,0.004,0},
        {1,1,1,1,0.87,0.513,0.405,0.102,0},
        {1,1,1,1,0.897,0.612,0.513,0.216,0},
        {1,1,1,1,0.914,0.672,0.582,0.321,0.004},
        {1,1,1,1,0.935,0.753,0.679,0.466,0.047},
        {1,1,1,1,0.948,0.801,0.739,0.561,0.101},
        {5,5,5,5,5,5,5,5,5},
        {5,5,5,5,5,5,5,5,5},
        {1,1,1,1,0.954,0.255,0.045,0,0},
        {1,1,1,1,0.961,0.372,0.175,0,0},
        {1,1,1,1,0.971,0.534,0.361,0.11,0},
        {1,1,1,1,0.978,0.632,0.479,0.228,0},
        {1,1,1,1,0.981,0.693,0.558,0.33,0.004},
        {1,1,1,1,0.986,0.767,0.658,0.477,0.043},
        {1,1,1,1,0.989,0.816,0.725,0.567,0.101},
        {5,5,5,5,5,5,5,5,5},
        {5,5,5,5,5,5,5,5,5},
        {1,1,1,1,1,0.421,0.001,0,0},
        {1,1,1,1,1,0.505,0.127,0,0},
        {1,1,1,1,1,0.63,0.319,0.11,0},
        {1,1,1,1,1,0.711,0.449,0.229,0},
        {1,1,1,1,1,0.762,0.537,0.328,0.008},
        {1,1,1,1,1,0.818,0.643,0.475,0.047},
        {1,1,1,1,1,0.855,0.712,0.567,0.103}
    };

    /// <summary>
    /// Row i holds descending limits for class index i, which GetBZClassIdx reads right to left.
    /// </summary>
    private static readonly double[,] ArrayBZLIM = new double[,] {
        {0.577,0.517,0.462,0.422,0.367,0.297,0.253,0.204,0.154},
        {0.666,0.611,0.558,0.507,0.435,0.358,0.31,0.26,0.208},
        {0.724,0.674,0.624,0.576,0.504,0.424,0.374,0.324,0.274},
        {0.764,0.719,0.673,0.626,0.554,0.473,0.422,0.371,0.322},
        {0.818,0.78,0.739,0.697,0.626,0.545,0.494,0.446,0.4},
        {0.852,0.812,0.784,0.746,0.677,0.599,0.55,0.504,0.461},
        {0.875,0.847,0.816,0.781,0.716,0.641,0.593,0.55,0.509},
        {0.905,0.883,0.858,0.828,0.769,0.699,0.656,0.617,0.581},
        {0.924,0.905,0.884,0.858,0.804,0.74,0.7,0.665,0.633}
    };

    /// <summary>
    /// Rows are chosen by the sign of dx2 and columns by the sign of dy2, both in GetAngleIdx
    /// order.
    /// </summary>
    private static readonly double[,] AngleTable = new double[,]
    {
        {180,270,360},
        {180,0,0},
        {180,90,0}
    };

    /// <summary>
    /// BZ sampling - 11 values between 0.5 and 3
    /// </summary>
    private static readonly double[] TMShr = {0.5, 0.75, 1.0, 1.25, 1.5, 1.75, 2.0, 2.25, 2.5, 2.75, 3.0};
}
