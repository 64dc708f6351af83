using System;
using Landeno.PhotometrySuite.ErrorHandling.Public;


namespace Landeno.PhotometrySuite.Charts
{
    /// <summary>
    ///  A class for handling exceptions when at least one of the beam angles are at 180 degrees or more.
    ///  In that case, one cannot use the intensity-diagram chart specialized class <see cref="Charts.IntensityChart"/>
    /// </summary>
    [Serializable]
    public class AtLeastOneBeamAngle180OrAboveException: PhotometrySuiteException
    {
        /// <summary>
        /// Constructs de exception object.
        /// </summary>
        /// <param name="paramName">The name of the parameter that in the opinion of that object, is causing trouble.</param>
        /// <param name="message">The standard .NET exception message.</param>
        public AtLeastOneBeamAngle180OrAboveException(string paramName, string message) : base(paramName, message) { }
    }
}
