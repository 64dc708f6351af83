/*
 * Static factory entry that builds the core's data set, light distribution, value table and
 * calculation grid objects through their interfaces. It also forwards a few helpers under a nested
 * MathToolBox, which importers and exporters bring in with using static.
 */
using Landeno.PhotometrySuite.Core.Enums;
using Landeno.PhotometrySuite.Core.Interfaces;
using Landeno.PhotometrySuite.Core.MathFunctions;
using Landeno.PhotometrySuite.Core.Models;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Core;

/// <summary>
/// The older entry to the core: creates the data set, distribution, value table and grid
/// classes.
/// </summary>
public static class Module
{
    public static IPhotometryData CreatePhotometryData(LorReturnMode lorReturnMode) => new PhotometryData(lorReturnMode);

    public static IPhotometryData CreatePhotometryData(IPhotometryData source) => new PhotometryData(source);

    /// <summary>
    /// The caller chooses the threshold here, while the overload below always passes
    /// Std.PercentageTreshold.
    /// </summary>
    public static ILightDistribution CreateLightDistribution(IMessageHandler msgHandler, double fluxScaleReference, bool isAbsolutePhotometry, double ldcTypeThreshold) =>
        new LightDistribution(msgHandler, fluxScaleReference, isAbsolutePhotometry, ldcTypeThreshold);

    public static ILightDistribution CreateLightDistribution(IMessageHandler msgHandler, double[] cAngles, double[] gAngles, double[] iValues,
        LdtSymmetry symmetry, double totalFlux, bool isAbsolutePhotometry) =>
        new LightDistribution(msgHandler, cAngles, gAngles, iValues, symmetry, totalFlux, isAbsolutePhotometry, Std.PercentageTreshold);

    /// <summary>
    /// Builds a new distribution from an existing one through LightDistribution's copy constructor.
    /// </summary>
    public static ILightDistribution CreateLightDistribution(ILightDistribution source) => new LightDistribution(source);

    /// <summary>
    /// The arrays go to ValueTable unchanged, so values must be column-major and the headers
    /// ascending.
    /// </summary>
    public static IValueTable CreateValueTable(double[] values, double[] rowHeaders, double[] columnHeaders) =>
        new Calculation.ValueTable(values, rowHeaders, columnHeaders);

    public static ICalculationGrid CreateCalculationGrid(double xLength, double yLength, int xCount, int yCount) =>
        new CalculationGrid(xLength, yLength, xCount, yCount);

    /// <summary>The helpers of <see cref="Calculation.MathToolBox"/> under their older name.</summary>
    public static class MathToolBox
    {
        /// <summary>
        /// These are one-line forwards: the first two go to Calculation.MathToolBox and the four
        /// tests go to the double extension methods, so both names give the same results.
        /// </summary>
        public static double FeetToMillimeter(double feet) => Calculation.MathToolBox.FeetToMillimeter(feet);

        public static double GetEquidistance(double[] values) => Calculation.MathToolBox.GetEquidistance(values);

        public static bool IsZero(double value) => value.IsZero();

        public static bool IsPositive(double value) => value.IsPositive();

        public static bool IsNegative(double value) => value.IsNegative();

        public static bool IsEqual(double first, double second) => first.IsEqual(second);
    }
}
