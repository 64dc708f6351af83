using System;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    /// Class for handling the exception for data that indicate that it it indirect only.
    /// However, one needs this data to draw specific charts.
    /// </summary>
    [Serializable]
    public class IsIndirectOnlyException: PhotometrySuiteException
    {
        /// <summary>
        /// Constructs de exception object.
        /// </summary>
        /// <param name="paramName">The name of the parameter that in the opinion of that object, is causing trouble.</param>
        /// <param name="message">The standard .NET exception message.</param>
        public IsIndirectOnlyException(string paramName, string message) : base(paramName, message) { }
    }
}
