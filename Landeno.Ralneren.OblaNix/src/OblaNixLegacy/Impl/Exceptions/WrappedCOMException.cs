using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace OblaNixLegacy.Impl.Exceptions
{
    /// <summary>
    /// This class exists to allow use of the updated OblaNix libraries with old third party applications that use the COM interface.
    /// Newer exceptions can't be handled by C#-COM-Clients, because the exception-class is constantly rewritten during compile time.
    /// Therefore we encapsulate the new exception-class into this legacy exception-class before passing it to the outside.
    /// This allows third party developers to compile a program with the newer OblaNix DLLs and still use the old exception classes.
    /// Basically this class allows third party integration in existing programs written for the older version of OblaNix (version &lt; 1.8.0.0).
    /// NEW PROGRAMS MUST BE WRITTEN AGAINST OblaNix, NEVER AGAINST OblaNixLegacy!
    /// </summary>
    [Serializable]
    [Obsolete("This class is deprecated; Please remove OblaNixLegacy from your project and use OblaNix instead!")]
    public class WrappedCOMException : COMException
    {
        /// <summary>
        /// The constructors only pass their arguments to COMException; with the message and int
        /// overload, COM clients receive errorCode as the HRESULT.
        /// </summary>
        public WrappedCOMException()
        {
        }

        /// <summary>
        /// The serialization constructor goes with the Serializable attribute so the exception can
        /// be rebuilt across boundaries that serialize it.
        /// </summary>
        protected WrappedCOMException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public WrappedCOMException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Callers put the original exception in inner, so its type and stack trace remain
        /// available to .NET code.
        /// </summary>
        public WrappedCOMException(string message, Exception inner)
            : base(message, inner)
        {
        }

        public WrappedCOMException(string message, int errorCode)
            : base(message, errorCode)
        {
        }
    }
}
