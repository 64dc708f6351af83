using Landeno.PhotometrySuite.Charts.Abstractions.Enums;

namespace Landeno.PhotometrySuite.Charts.Abstractions.Models;

/// <summary>
/// One point of a line plot: its coordinates, colour and how it is marked. A sample of a curve is
/// not marked by itself (DoNotShow).
/// </summary>
public readonly struct LinePlotSample
{
    public LinePlotSample(double x, double y, LandenoColor colour, SampleVisualisation sampleVisualisation = SampleVisualisation.DoNotShow)
    {
        X = x;
        Y = y;
        Colour = colour;
        SampleVisualisation = sampleVisualisation;
    }

    public double X { get; }
    public double Y { get; }
    public LandenoColor Colour { get; }
    public SampleVisualisation SampleVisualisation { get; }
}
