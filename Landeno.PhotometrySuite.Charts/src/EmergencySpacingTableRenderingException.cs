using System;
namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    /// Class for handling exceptions in the scope of creation a emergency spacing table chart
    /// </summary>
    [Serializable]
    public class EmergencySpacingTableRenderingException : ErrorHandling.Public.PhotometrySuiteException
    {
        /// <summary>
        /// Constructs de exception object.
        /// </summary>
        /// <param name="paramName">The name of the parameter that in the opinion of that object, is causing trouble.</param>
        /// <param name="message">The standard .NET exception message.</param>
        public EmergencySpacingTableRenderingException(string paramName, string message) : base(paramName, message) { }
        /// <summary>
        ///  Constructs de exception object.
        /// </summary>
        /// <param name="paramName">The name of the parameter that in the opinion of that object, is causing trouble.</param>
        /// <param name="message">The standard .NET exception message.</param>
        /// <param name="inner">A wrapped inner exception. (In most cases a Base whihc seems to have no signifiance, that why it needs to be wrapped).</param>
        public EmergencySpacingTableRenderingException(string paramName, string message, Exception inner) : base(paramName, message, inner) { }
    }
}
