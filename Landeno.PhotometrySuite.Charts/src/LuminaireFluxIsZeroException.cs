using System;
using Landeno.PhotometrySuite.ErrorHandling.Public;

namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    ///  A class for handling an exception when the luminaire flux is zero. 
    ///  One can not draw charts for such luminaires.
    /// </summary>
    [Serializable]
    public class LuminaireFluxIsZeroException : PhotometrySuiteException
    {
        /// <summary>
        /// Constructs de exception object.
        /// </summary>
        /// <param name="paramName">The name of the parameter that in the opinion of that object, is causing trouble.</param>
        /// <param name="message">The standard .NET exception message.</param>
        public LuminaireFluxIsZeroException(string paramName, string message) : base(paramName, message) { }
    }
}
