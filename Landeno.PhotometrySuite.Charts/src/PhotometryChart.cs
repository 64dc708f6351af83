/*
 * Base for photometry charts: it holds the photometry data and rounds a maximum value up to a
 * chart scale with a step count.
 */
using Landeno.PhotometrySuite.Charts.Abstractions;
using Landeno.PhotometrySuite.Charts.Abstractions.Interfaces;
using Landeno.PhotometrySuite.Charts.Abstractions.Settings;
using Landeno.PhotometrySuite.Core.Interfaces;
using System;
using Landeno.PhotometrySuite.Core.MathFunctions;

namespace Landeno.PhotometrySuite.Charts;

public abstract class PhotometryChart : Chart, IPhotometryChart
{
    protected PhotometryChart(IPhotometryData data, Settings settings) : base(data.MsgHandler, settings)
    {
        Data = data;
    }

    protected IPhotometryData Data { get; }

    /// <summary>
    /// Rounds maxIntensity up to the next table value times a power of ten and returns its step
    /// count. For 3400, the magnitude is 2 and 34 becomes 35, so maxValue is 3500 with 7 steps.
    /// Zero returns 5 and leaves maxValue unchanged.
    /// </summary>
    protected int ScaleSystem(double maxIntensity, ref double maxValue)
    {
        if (maxIntensity.IsZero())
        {
            return 5;
        }

        double[] baseValue = { 10, 12, 12.5, 14, 15, 16, 17.5, 20, 24, 25, 28, 30, 35, 40, 50, 60, 70, 75, 80, 90, 100 };
        int[] stepCount = { 5, 6, 5, 7, 5, 8, 7, 5, 6, 5, 7, 6, 7, 5, 5, 6, 7, 5, 5, 6, 5 };

        var magnitude = Convert.ToInt32(Math.Floor(Math.Log10(maxIntensity) - 1));
        var magnified = maxIntensity / Math.Pow(10, magnitude);

        int idx;
        for (idx = 0; idx < 21 && baseValue[idx] < magnified; idx++) ;

        maxValue = baseValue[idx] * Math.Pow(10, magnitude);

        return stepCount[idx];
    }
}
