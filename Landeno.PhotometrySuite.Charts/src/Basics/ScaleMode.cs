namespace Landeno.PhotometrySuite.Charts.Basics;

/// <summary>
/// How an axis divides its range: Automatic and LinearUnscaled into StepCount even parts;
/// UserDefined keeps the scale parts the caller gives.
/// </summary>
public enum ScaleMode
{
    Automatic = 0,
    UserDefined = 1,
    LinearUnscaled = 2,
}
