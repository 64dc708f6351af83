/*
 * Holds five sensor installation measurements as get-only properties, each set unchanged from the
 * primary constructor with no unit or range check.
 */
using System.Diagnostics.CodeAnalysis;

namespace Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;

/// <summary>
///     The dimensions used for how to install the sensor.
/// </summary>
[ExcludeFromCodeCoverage]
public readonly struct InstallationDimensions(
    double length,
    double width,
    double height,
    double cutOutLength,
    double cutOutWidth)
{
    public double Length { get; } = length;

    public double Width { get; } = width;

    public double Height { get; } = height;

    /// <summary>
    /// The cut-out size is stored separately from the body's length and width.
    /// </summary>
    public double CutOutLength { get; } = cutOutLength;

    public double CutOutWidth { get; } = cutOutWidth;
}
