/*
 * Declares the exception types for chart preconditions: zero luminaire flux, missing symmetry, a
 * beam angle of 180 or more, and indirect-only light. Each derives from PhotometrySuiteException,
 * adds no state, and passes the parameter name and message unchanged to the base constructor.
 */
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts;

[Serializable]
public class LuminaireFluxIsZeroException : PhotometrySuiteException
{
    public LuminaireFluxIsZeroException(string paramName, string message)
        : base(paramName, message)
    {
    }
}

[Serializable]
public class SymmetryIsMissingException : PhotometrySuiteException
{
    public SymmetryIsMissingException(string paramName, string message)
        : base(paramName, message)
    {
    }
}

[Serializable]
public class AtLeastOneBeamAngle180OrAboveException : PhotometrySuiteException
{
    public AtLeastOneBeamAngle180OrAboveException(string paramName, string message)
        : base(paramName, message)
    {
    }
}

[Serializable]
public class IsIndirectOnlyException : PhotometrySuiteException
{
    public IsIndirectOnlyException(string paramName, string message)
        : base(paramName, message)
    {
    }
}
