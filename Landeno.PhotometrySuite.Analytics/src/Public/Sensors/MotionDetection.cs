/*
 * Bundles a ceiling height, a detection area shape and that area's length and width into a
 * read-only value, each taken unchanged from the primary constructor.
 */
using System.Diagnostics.CodeAnalysis;

namespace Landeno.PhotometrySuite.Analytics.Abstractions.Sensors;

[ExcludeFromCodeCoverage]
public readonly struct MotionDetection(
    double ceilingHeight,
    DetectionAreaShape shape,
    double detectionAreaLength,
    double detectionAreaWidth)
{
    public double CeilingHeight { get; } = ceilingHeight;

    public DetectionAreaShape Shape { get; } = shape;

    public double DetectionAreaLength { get; } = detectionAreaLength;

    public double DetectionAreaWidth { get; } = detectionAreaWidth;
}
