namespace Landeno.PhotometrySuite.Core.Public;

/// <summary>
/// Which light output ratio a parsed <see cref="Models.PhotometryData"/> returns while the ratio
/// is not known yet (no distribution, or none stored). Callers spell the modes in several ways;
/// the aliases stand for the same mode.
/// </summary>
public enum LorReturnMode
{
    /// <summary>Computed from the distribution (luminaire flux / lamp flux).</summary>
    Lor = 0,
    Default = Lor,
    LorB = Lor,
    Always = Lor,
    Keep = Lor,
    Parent = Lor,
    Ignore = Lor,
    FirstPhotometry = Lor,
    Normalize = Lor,

    /// <summary>Relative data without a distribution (spectra): the ratio is 1.</summary>
    Relative = 1,
    CorrectReturnThrowCorrectException = Relative,

    /// <summary>0 while the ratio is unknown.</summary>
    NullWhenUnknown = 2,
    Cup = NullWhenUnknown,
}
