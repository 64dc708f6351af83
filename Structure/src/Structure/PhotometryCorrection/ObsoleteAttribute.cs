using System;

namespace Structure.PhotometryCorrection
{
    /// <summary>
    /// The .NET 5 form of System.ObsoleteAttribute (with DiagnosticId and UrlFormat), which net48 lacks;
    /// the modifier's [Obsolete(..., DiagnosticId = ..., UrlFormat = ...)] bind to this one.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    internal sealed class ObsoleteAttribute : Attribute
    {
        public ObsoleteAttribute(string message)
        {
            Message = message;
        }

        public string Message { get; }

        public string DiagnosticId { get; set; }

        public string UrlFormat { get; set; }
    }
}
