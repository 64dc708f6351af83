/*
 * Defines an exception type deriving from PhotometrySuiteException; both constructors pass the
 * parameter name, the message and, optionally, an inner exception straight to the base.
 */
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Charts;

[Serializable]
public class CartesianLdcChartRenderingException : PhotometrySuiteException
{
    public CartesianLdcChartRenderingException(string paramName, string message) : base(paramName, message)
    {
    }
    public CartesianLdcChartRenderingException(string paramName, string message, Exception inner) : base(paramName, message, inner)
    {
    }
}
