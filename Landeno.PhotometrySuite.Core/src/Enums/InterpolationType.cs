namespace Landeno.PhotometrySuite.Core.Enums;

/// <summary>
/// How an intensity between the measured C planes and gamma angles is found.
/// </summary>
public enum InterpolationType
{
    /// <summary>Linear between the two neighbouring C planes and the two neighbouring gamma angles.</summary>
    Linear = 0,
    Default = Linear,
    Slow = Linear,
    Both = Linear,
    LogLog = Linear,
    Bilinear = Linear,
    Hyperbolical = Linear,

    /// <summary>The value of the nearest measured C plane and gamma angle.</summary>
    Nearest = 1,

    /// <summary>The mean over all C planes at the gamma angle (linear in gamma).</summary>
    OverallAverage = 2,
}
