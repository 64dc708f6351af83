/*
 * Owns one native framework instance created from a client name, secure key and flag list, and
 * connects its callbacks to a managed ICommunicationHandler. Communicate gives caller code a
 * Communicator built around the native communicator pointer. It caches the first such
 * Communicator, so async replies routed through OnAsyncMessageReceived reach the instance that
 * holds their handlers. Dispose destroys the native framework once. Static members expose the
 * native library version, and the obsolete members forward to LegacyCommunicator and the newer
 * version properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Landeno.Communication.Net;

public sealed class Framework : IDisposable
{
    #region DllImports
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    private static extern nint frameworkCreate(
        string clientName,
        string secureKey,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(SafeArrayMarshaler), MarshalCookie = "VT_BSTR")]
        string[] flags,
        NativeCommunicationHandler handler,
        [MarshalAs(UnmanagedType.I1)]
        bool startCommunicator);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    private static extern void frameworkDestroy(nint framework);

    /// <summary>
    /// This is the signature frameworkCommunicate calls back with the native communicator pointer;
    /// it is declared StdCall for the marshaled delegate.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    private delegate void CommunicateCallback(IntPtr communicator);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool frameworkCommunicate(nint framework, CommunicateCallback func);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(SafeArrayMarshaler), MarshalCookie = "VT_BSTR")]
    private static extern string[] frameworkGetClientIDsForFlag(nint framework, string flag);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, PreserveSig = true)]
    [return: MarshalAs(UnmanagedType.BStr)]
    private static extern string frameworkGetVersionString();

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    private static extern void frameworkGetVersion(out int major, out int minor, out int build);
    #endregion

    /// <summary>
    /// Native framework handle, set to zero by Dispose.
    /// </summary>
    private nint _framework;
    /// <summary>
    /// Created lazily inside the first Communicate callback and reused after that.
    /// </summary>
    private Communicator _communicator;
    /// <summary>
    /// Kept in a field so the handler object given to frameworkCreate stays referenced for as long
    /// as this Framework is.
    /// </summary>
    private readonly NativeCommunicationHandler _handler;

    /// <summary>
    /// Runs once, before the type is first used, so Version is read from the native library a
    /// single time. A missing DLL surfaces here as a type initialization failure.
    /// </summary>
    static Framework()
    {
        frameworkGetVersion(out int major, out int minor, out int build);
        Version = new Version(major, minor, build);
    }
    public Framework(
            string clientName,
            string clientSecureKey,
            IEnumerable<string> flags,
            ICommunicationHandler communicationHandler = null,
            bool startCommunicator = true)
    {
        if (string.IsNullOrWhiteSpace(clientName))
        {
            throw new ArgumentException("'clientName' must not be null or empty!", nameof(clientName));
        }
        if (string.IsNullOrWhiteSpace(clientSecureKey))
        {
            throw new ArgumentException("'clientSecureKey' must not be null or empty!", nameof(clientSecureKey));
        }

        // Falls back to NullCommunicationHandler, so the native side always receives a handler
        // object even when the caller passes none.
        _handler = new NativeCommunicationHandler(communicationHandler ?? new NullCommunicationHandler(), this);
        // The flags are copied to an array for the marshaler, and startCommunicator crosses as a
        // one-byte bool.
        _framework = frameworkCreate(clientName, clientSecureKey, flags.ToArray(), _handler, startCommunicator);
    }

    public void Dispose()
    {
        // Zeroing the handle makes repeated Dispose calls skip frameworkDestroy.
        if (_framework != IntPtr.Zero)
        {
            frameworkDestroy(_framework);
            _framework = IntPtr.Zero;
        }
    }

    public bool Communicate(CommunicateDelegate func)
    {
        if (func == null)
        {
            throw new ArgumentNullException(nameof(func));
        }
        // this delegate is needed so we can "cache" the Communicator object
        void CommunicateCallback(IntPtr communicator)
        {
            // Reusing one wrapper keeps its async-handler map alive across Communicate calls,
            // which OnAsyncMessageReceived depends on.
            if (_communicator == null)
            {
                _communicator = new Communicator(communicator);
            }
            func(_communicator);
        }

        // The local function is converted to a CommunicateCallback delegate for this call, and the
        // result is the native success flag.
        return frameworkCommunicate(_framework, CommunicateCallback);
    }

    /// <summary>
    /// Each access calls into native code, and the BSTR result is marshaled to a managed string.
    /// </summary>
    public static string VersionString => frameworkGetVersionString();

    public static Version Version { get; }

    internal void OnAsyncMessageReceived(string source, Message message, long asyncId)
    {
        // If Communicate has never run, no Communicator exists yet and the reply is dropped.
        _communicator?.OnAsyncMessageReceived(message, source, asyncId);
    }

    public IEnumerable<string> GetClientIDsForFlag(string flag)
    {
        // The flag is passed unchecked, and the call uses the framework handle, which is zero
        // after Dispose.
        return frameworkGetClientIDsForFlag(_framework, flag);
    }

    /// <summary>
    /// Default handler: every getter returns null, notifications do nothing and synchronous
    /// messages get a null reply.
    /// </summary>
    private class NullCommunicationHandler : ICommunicationHandler
    {
        public string GetName(int langId)
        {
            return null;
        }

        public string GetDescription(int langId)
        {
            return null;
        }

        public byte[] GetIcon(int langId)
        {
            return null;
        }

        public byte[] GetLogo(int langId)
        {
            return null;
        }

        public void OnConnected(IEnumerable<string> acceptedFlags, Version serverVersion)
        {
        }

        public void OnDisconnected()
        {
        }

        public void OnRejected()
        {
        }

        public void OnMessageReceived(string source, Message message)
        {
        }

        public void OnMessageReceived(string source, Message message, out Message reply)
        {
            reply = null;
        }
    }

    #region LegacySupport
    [Obsolete]
    public static ICommunicator CreateCommunicator(
        string clientName,
        ICommunicationHandler communicatorHandler,
        string secureCustomerKey,
        IEnumerable<string> supportedFlags)
    {
        // Returns null instead of throwing when any argument is blank or missing.
        return LegacyCommunicator.Create(clientName, communicatorHandler, secureCustomerKey, supportedFlags);
    }

    /// <summary>
    /// Only a LegacyCommunicator is disposed; null or any other ICommunicator is ignored.
    /// </summary>
    [Obsolete]
    public static void DestroyCommunicator(ICommunicator communicator)
    {
        (communicator as LegacyCommunicator)?.Dispose();
    }

    [Obsolete]
    public static string GetDcfVersionString()
    {
        return VersionString;
    }

    [Obsolete]
    public static Version GetDcfVersion()
    {
        return Version;
    }
    #endregion
}
