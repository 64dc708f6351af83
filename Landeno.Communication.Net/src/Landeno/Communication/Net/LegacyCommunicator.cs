/*
 * An obsolete communicator that creates and owns its own native communicator through
 * communicatorCreate instead of receiving one from a Framework. Create validates the arguments and
 * returns null rather than throwing. The constructor wraps the managed handler and passes it to
 * native code. Unlike Communicator, whose Dispose does nothing, this class's Dispose destroys the
 * native handle once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Landeno.Communication.Net;

[Obsolete]
internal sealed class LegacyCommunicator : CommunicatorBase
{
    private IntPtr _communicator;
    /// <summary>
    /// Held for the object's lifetime so the handler passed to communicatorCreate stays referenced.
    /// </summary>
    private readonly NativeCommunicationHandler _handler;

    [DllImport("Dial.Communication.dll", SetLastError = true,
        CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    private static extern IntPtr communicatorCreate(string clientName,
        string secureKey,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(SafeArrayMarshaler), MarshalCookie = "VT_BSTR")] string[] supportedFlags,
        NativeCommunicationHandler handler
    );

    [DllImport("Dial.Communication.dll", SetLastError = true,
        CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    private static extern void communicatorDestroy(IntPtr framework);

    [Obsolete]
    public static LegacyCommunicator Create(string clientName,
        ICommunicationHandler communicationHandler,
        string secureCustomerKey,
        IEnumerable<string> supportedFlags)
    {
        // A blank name or key, a null handler or a null flag list returns null, so callers must
        // check the result.
        if (string.IsNullOrWhiteSpace(clientName) || communicationHandler == null ||
            string.IsNullOrWhiteSpace(secureCustomerKey) || supportedFlags == null)
            return null;

        return new LegacyCommunicator(clientName, communicationHandler, secureCustomerKey, supportedFlags);
    }

    [Obsolete]
    private LegacyCommunicator(string clientName,
        ICommunicationHandler communicationHandler,
        string secureCustomerKey,
        IEnumerable<string> supportedFlags)
    {
        _handler = new NativeCommunicationHandler(communicationHandler, this);
        _communicator = communicatorCreate(clientName, secureCustomerKey, supportedFlags.ToArray(), _handler);
    }

    public override nint Ptr => _communicator;

    public override void Dispose()
    {
        // Zeroing the handle after destroying it makes a second Dispose a no-op.
        if (_communicator != IntPtr.Zero)
        {
            communicatorDestroy(_communicator);
            _communicator = IntPtr.Zero;
        }
    }
}
