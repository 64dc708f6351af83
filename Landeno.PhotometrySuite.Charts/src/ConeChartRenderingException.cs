/*
 * Defines a serializable exception deriving from PhotometrySuiteException; its two constructors
 * forward paramName, message and an optional inner exception to the base.
 */
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Charts;

[Serializable]
public class ConeChartRenderingException : PhotometrySuiteException
{
    public ConeChartRenderingException(string paramName, string message) : base(paramName, message)
    {
    }
    public ConeChartRenderingException(string paramName, string message, Exception inner) : base(paramName, message, inner)
    {
    }
}
