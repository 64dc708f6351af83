using System;

namespace Landeno.PhotometrySuite.ErrorHandling.Public;

/// <summary>
/// Base of the photometry exceptions: the name of the value at fault and the message.
/// </summary>
public class PhotometrySuiteException : Exception
{
    public PhotometrySuiteException(string paramName, string message) : base(message)
    {
        ParamName = paramName;
    }

    public PhotometrySuiteException(string paramName, string message, Exception innerException)
        : base(message, innerException)
    {
        ParamName = paramName;
    }

    public string ParamName { get; }
}
