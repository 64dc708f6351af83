namespace Landeno.PhotometrySuite.Charts.Abstractions.Settings;

/// <summary>
/// The settings of a chart drawn as a line plot: the axis titles and the pen of marked samples.
/// </summary>
public class LinePlotSettings : Settings
{
    public string TextForAbcissa { get; set; } = string.Empty;
    public string TextForMajorAxis { get; set; } = string.Empty;
    public double SamplePenWidth { get; set; } = 1;
}
