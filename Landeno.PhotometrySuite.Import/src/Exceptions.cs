/*
 * Holds the fixed message texts for import problems and the exception types the import code can
 * raise. ParserException, built on PhotometrySuiteException, is the base of LdtParserException and
 * IesParserException. These three types also accept an inner exception. The remaining types derive
 * straight from PhotometrySuiteException and take only a parameter name and a message.
 */
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Import;

/// <summary>
/// The message texts are expression-bodied properties, so each read returns the literal shown. They
/// are internal, so only this assembly can read them.
/// </summary>
internal static class ExceptionAndMessageStrings
{
    public static string LuminaireFluxIsZeroString => "Luminaire luminous flux should not be 0 lm";
    public static string CAnglesIssueString => "C-Step or list of C-angles violates the file format";
    public static string GAnglesIssueString => "g-Step or list of g-angles violates the file format";
    public static string IntensitiesIssueString => "List of intensity values is not correct";
    public static string AbsIndicatorIesString => "In case of IES absolute photometry FluxPerLamp must be -1";
    public static string VSymmetryIesString => "IES file defines type B but vertical angles listed like type C";
    public static string HStartValueString => "In case of IES type C the first horizontal angle must be 0";
    public static string LdtParserIssueString => "LDT file content could not be read";
    public static string IesParserIssueString => "IES file content could not be read";
    public static string ParserIssueString => "File content could not be read";

}

/// <summary>
/// Common base for file-reading failures, so a caller can catch both LDT and IES problems through
/// one type. Both constructors forward their arguments unchanged to PhotometrySuiteException.
/// </summary>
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

/// <summary>
/// Adds nothing to ParserException; the separate type only marks the failure as coming from LDT
/// reading.
/// </summary>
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
/// These primary-constructor types pass paramName and message to the base and add no members. They
/// differ only by type, which lets callers tell angle, intensity, flux, absolute-photometry and
/// symmetry problems apart.
/// </summary>
[Serializable]
public class CAnglesException(string paramName, string message)
    : PhotometrySuiteException(paramName, message)
{
}

[Serializable]
public class GAnglesException(string paramName, string message)
    : PhotometrySuiteException(paramName, message)
{
}

[Serializable]
public class IntensitiesException(string paramName, string message)
    : PhotometrySuiteException(paramName, message)
{
}

[Serializable]
public class LuminaireFluxIsZeroException(string paramName, string message)
    : PhotometrySuiteException(paramName, message)
{
}

[Serializable]
public class AbsoluteIndicatorException(string paramName, string message)
    : PhotometrySuiteException(paramName, message)
{
}

[Serializable]
public class VerticalSymmetryException(string paramName, string message)
    : PhotometrySuiteException(paramName, message)
{
}
