using Landeno.PhotometrySuite.Charts.Abstractions.GfxBase;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Models;

/// <summary>
/// The glare ratings an observer sees: one value per viewing direction (directions in radians,
/// counter-clockwise from the x axis).
/// </summary>
public class GlareRatingCalcResult
{
    public List<double> GlareRatingValues { get; set; } = [];
    public List<double> Directions { get; set; } = [];
}

/// <summary>
/// An observer of a glare rating chart: its position (in the chart's view box units), its
/// results, the lowest value and the critical value above which a ray is drawn as exceeding.
/// Only valid observers are drawn.
/// </summary>
public class GlareRatingObserverData
{
    public MutablePoint2D Position { get; set; } = new();
    public bool IsValid { get; set; } = true;
    public double MinValue { get; set; }
    public double CriticalValue { get; set; }
    public GlareRatingCalcResult GlareRatingCalcResult { get; set; } = new();
}
