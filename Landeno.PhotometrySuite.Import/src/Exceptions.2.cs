/*
 * Defines the serializable exception types of the import layer, all derived from
 * PhotometrySuiteException and each carrying a parameter name and a message. ParserException is
 * the shared base of the LDT and IES parser exceptions, so a caller can catch one type for both
 * formats; those three also accept an inner exception to keep the original cause. The remaining
 * types report specific content rules, such as angle lists, intensities, zero flux, absolute
 * photometry or vertical symmetry, and take only a name and a message.
 */
using System;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Import;

[Serializable]
public class ParserException : PhotometrySuiteException
{
    public ParserException(string paramName, string message) : base(paramName, message)
    {
    }

    public ParserException(string paramName, string message, Exception inner) : base(paramName, message, inner)
    {
    }
}

[Serializable]
public class LdtParserException : ParserException
{
    public LdtParserException(string paramName, string message) : base(paramName, message)
    {
    }

    public LdtParserException(string paramName, string message, Exception inner) : base(paramName, message, inner)
    {
    }
}

[Serializable]
public class IesParserException : ParserException
{
    public IesParserException(string paramName, string message) : base(paramName, message)
    {
    }

    public IesParserException(string paramName, string message, Exception inner) : base(paramName, message, inner)
    {
    }
}

/// <summary>
/// Derives directly from PhotometrySuiteException, not from ParserException, so a catch for
/// ParserException does not see it; the same holds for the types below.
/// </summary>
[Serializable]
public class CAnglesException : PhotometrySuiteException
{
    public CAnglesException(string paramName, string message) : base(paramName, message)
    {
    }
}

[Serializable]
public class GAnglesException : PhotometrySuiteException
{
    public GAnglesException(string paramName, string message) : base(paramName, message)
    {
    }
}

[Serializable]
public class IntensitiesException : PhotometrySuiteException
{
    public IntensitiesException(string paramName, string message) : base(paramName, message)
    {
    }
}

[Serializable]
public class LuminaireFluxIsZeroException : PhotometrySuiteException
{
    public LuminaireFluxIsZeroException(string paramName, string message) : base(paramName, message)
    {
    }
}

[Serializable]
public class AbsoluteIndicatorException : PhotometrySuiteException
{
    public AbsoluteIndicatorException(string paramName, string message) : base(paramName, message)
    {
    }
}

[Serializable]
public class VerticalSymmetryException : PhotometrySuiteException
{
    public VerticalSymmetryException(string paramName, string message) : base(paramName, message)
    {
    }
}
