/*
 * Declares seven rendering exception types: one each for the polar and Cartesian LDC charts, the
 * cone, luminance, UGR table and isolux charts, and the emergency spacing table. All derive from
 * PhotometrySuiteException, imported from Core.Models. A catch on that base type therefore takes
 * every one of them, while a catch on a single type takes only that chart's failure. None of them
 * holds state of its own.
 */
using Landeno.PhotometrySuite.Core.Models;

namespace Landeno.PhotometrySuite.Charts;

/// <summary>
/// There is one exception type per chart kind, so a caller can tell which renderer failed. Each
/// passes the parameter name and message to PhotometrySuiteException. The three-argument form also
/// keeps the causing exception as inner.
/// </summary>
[Serializable]
public class PolarLdcChartRenderingException : PhotometrySuiteException
{
    /// <summary>
    /// No argument is checked here; null or empty values go to the base constructor unchanged.
    /// </summary>
    public PolarLdcChartRenderingException(string paramName, string message)
    : base(paramName, message)
    {
    }

    /// <summary>
    /// Use this form when rethrowing a lower-level failure, so its stack trace stays reachable
    /// through InnerException.
    /// </summary>
    public PolarLdcChartRenderingException(string paramName, string message, Exception inner)
    : base(paramName, message, inner)
    {
    }
}

[Serializable]
public class CartesianLdcChartRenderingException : PhotometrySuiteException
{
    public CartesianLdcChartRenderingException(string paramName, string message)
    : base(paramName, message)
    {
    }

    public CartesianLdcChartRenderingException(string paramName, string message, Exception inner)
    : base(paramName, message, inner)
    {
    }
}

[Serializable]
public class ConeChartRenderingException : PhotometrySuiteException
{
    public ConeChartRenderingException(string paramName, string message)
    : base(paramName, message)
    {
    }

    public ConeChartRenderingException(string paramName, string message, Exception inner)
    : base(paramName, message, inner)
    {
    }
}

[Serializable]
public class LuminanceChartRenderingException : PhotometrySuiteException
{
    public LuminanceChartRenderingException(string paramName, string message)
    : base(paramName, message)
    {
    }

    public LuminanceChartRenderingException(string paramName, string message, Exception inner)
    : base(paramName, message, inner)
    {
    }
}

/// <summary>
/// This is the only type here without Chart in its name, so callers must use
/// EmergencySpacingTableRenderingException exactly as spelled.
/// </summary>
[Serializable]
public class EmergencySpacingTableRenderingException : PhotometrySuiteException
{
    public EmergencySpacingTableRenderingException(string paramName, string message)
    : base(paramName, message)
    {
    }

    public EmergencySpacingTableRenderingException(string paramName, string message, Exception inner)
    : base(paramName, message, inner)
    {
    }
}

[Serializable]
public class UgrTableChartRenderingException : PhotometrySuiteException
{
    public UgrTableChartRenderingException(string paramName, string message)
    : base(paramName, message)
    {
    }

    public UgrTableChartRenderingException(string paramName, string message, Exception inner)
    : base(paramName, message, inner)
    {
    }
}

/// <summary>
/// Like the others, the class is public and not sealed, so a caller may derive a narrower isolux
/// failure from it.
/// </summary>
[Serializable]
public class IsoluxChartRenderingException : PhotometrySuiteException
{
    public IsoluxChartRenderingException(string paramName, string message)
    : base(paramName, message)
    {
    }

    public IsoluxChartRenderingException(string paramName, string message, Exception inner)
    : base(paramName, message, inner)
    {
    }
}
