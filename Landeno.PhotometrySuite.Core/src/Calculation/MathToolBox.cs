using System;
using System.Linq;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Core.Calculation;

/// <summary>
/// Small numeric helpers of the readers and charts.
/// </summary>
public static class MathToolBox
{
    private const double DefaultEpsilon = 1e-9;

    public static double FeetToMillimeter(double feet) => feet * 304.8;

    public static double MeterToFeet(double meter) => meter / 0.3048;

    public static double RadianToDegree(double radian) => radian.ToDegree();

    public static double DegreeToRadian(double degree) => degree.ToRadian();

    public static bool ApproxEquals(double a, double b, double epsilon = DefaultEpsilon) => Math.Abs(a - b) <= epsilon;

    public static bool ApproxZero(double value, double epsilon = DefaultEpsilon) => Math.Abs(value) <= epsilon;

    public static double Clamp(double value, double min, double max) => value.Clamp(min, max);

    /// <summary>
    /// The common step of ascending angles, or 0 if there are fewer than two or the steps differ
    /// (by more than 1e-6).
    /// </summary>
    public static double GetEquidistance(double[] values)
    {
        if (values == null || values.Length < 2)
        {
            return 0;
        }

        var step = values[1] - values[0];
        for (var i = 2; i < values.Length; i++)
        {
            if (Math.Abs(values[i] - values[i - 1] - step) > 1e-6)
            {
                return 0;
            }
        }

        return step;
    }
}
