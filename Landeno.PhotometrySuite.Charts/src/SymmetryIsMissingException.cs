using System;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    ///  A class for handling a missing dataset information about symmetry. 
    ///  One needs this information in order to create a luminance diagram chart
    /// </summary>
    [Serializable]
    public class SymmetryIsMissingException : PhotometrySuiteException
    {
        /// <summary>
        /// Constructs de exception object.
        /// </summary>
        /// <param name="paramName">The name of the parameter that in the opinion of that object, is causing trouble.</param>
        /// <param name="message">The standard .NET exception message.</param>
        public SymmetryIsMissingException(string paramName, string message) : base(paramName, message) { }
    }
}
