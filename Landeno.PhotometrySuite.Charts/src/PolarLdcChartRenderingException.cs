/*
 * Declares a serializable exception deriving from PhotometrySuiteException; both constructors hand
 * paramName, message and an optional inner exception to the base constructor.
 */
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Charts;

[Serializable]
public class PolarLdcChartRenderingException : PhotometrySuiteException
{
    public PolarLdcChartRenderingException(string paramName, string message) : base(paramName, message)
    {
    }
    public PolarLdcChartRenderingException(string paramName, string message, Exception inner) : base(paramName, message, inner)
    {
    }
}
