/*
 * Wraps a native communicator handle from Dial.Communication.dll behind managed send, broadcast,
 * query and async-reply methods. Each public method checks its arguments, passes the handle from
 * Ptr (and a message's Ptr) to one native function, and returns the native success flag, wrapping
 * any reply pointer it gets back in a new Message. Subclasses decide where the handle comes from
 * and whether Dispose releases it. Async sends store their reply handler in a lock-guarded map
 * keyed by the native async id. OnAsyncMessageReceived later looks the handler up, runs it and
 * removes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Landeno.Communication.Net;


public abstract class CommunicatorBase : ICommunicator, IDisposable
{
    #region DllImport
    /// <summary>
    /// All imports use the Cdecl convention and Unicode strings, and their bool results are
    /// marshaled as a single byte (I1) rather than a four-byte BOOL.
    /// </summary>
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorSend(nint communicator, nint message, out nint reply);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorSendTo(nint communicator, string destination, nint message,
        out nint reply);

    /// <summary>
    /// String arrays cross into native code through SafeArrayMarshaler with the "VT_BSTR" cookie.
    /// The same pattern carries flag lists and the array returned by
    /// communicatorGetClientsFromProcessId.
    /// </summary>
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorSendToMany(
        nint communicator,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(SafeArrayMarshaler), MarshalCookie = "VT_BSTR")] string[] destination,
        nint message);

    /// <summary>
    /// The id written here is the key that OnAsyncMessageReceived later matches against the handler
    /// map.
    /// </summary>
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorSendAsyncTo(nint communicator, string destination, nint message, out long asyncId);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorSendBroadcast(nint communicator, nint message);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorSendBroadcastWithFlag(nint communicator, nint message, string flag);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorSendBroadcastWithFlags(
        nint communicator,
        nint message,
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(SafeArrayMarshaler), MarshalCookie = "VT_BSTR")]
        string[] flags);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorGetClientInformation(nint communicator, string clientId, int langId, out nint reply);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(SafeArrayMarshaler), MarshalCookie = "VT_BSTR")]
    private static extern string[] communicatorGetClientsFromProcessId(nint communicator, int processId);

    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool communicatorIsSet(nint communicator, string flag);
    #endregion

    // This map is used to find the message of interest for the callback of received async messages we got 
    // for this communicator, the key is just a number 
    private readonly Dictionary<long, AsyncMessageReplyHandler> _asyncMessages =
        new Dictionary<long, AsyncMessageReplyHandler>();

    /// <summary>
    /// This handle is the first argument of every imported call below, so a derived class must keep
    /// it valid for as long as these methods are used.
    /// </summary>
    public abstract nint Ptr { get; }
    /// <summary>
    /// Left abstract so each subclass decides about release: Communicator does nothing, while
    /// LegacyCommunicator destroys its handle.
    /// </summary>
    public abstract void Dispose();

    public bool Send(Message message, out Message reply)
    {
        if (message == null) throw new ArgumentNullException(nameof(message));

        bool result = communicatorSend(Ptr, message.Ptr, out var replyPtr);
        // reply is null whenever the native call fails or reports success without a reply pointer,
        // so a true result does not guarantee a reply.
        reply = (result && replyPtr != IntPtr.Zero) ? new Message(replyPtr) : null;
        return result;
    }

    public bool Send(string destination, Message message, out Message reply)
    {
        // Whitespace-only destinations are rejected as well as null and empty ones.
        if (string.IsNullOrWhiteSpace(destination)) throw new ArgumentException($"Value cannot be null or whitespace.", nameof(destination));
        if (message == null) throw new ArgumentNullException(nameof(message));

        bool result = communicatorSendTo(Ptr, destination, message.Ptr, out var replyPtr);
        reply = (result && replyPtr != IntPtr.Zero) ? new Message(replyPtr) : null;
        return result;
    }

    public bool Send(IEnumerable<string> destinations, Message message)
    {
        if (destinations == null) throw new ArgumentNullException(nameof(destinations));
        if (message == null) throw new ArgumentNullException(nameof(message));

        // ToArray snapshots the sequence into a fixed array for the marshaler. An empty sequence
        // is passed on as an empty array rather than rejected.
        return communicatorSendToMany(Ptr, destinations.ToArray(), message.Ptr);
    }

    public virtual bool SendAsync(string destination, Message message, out long asyncId, AsyncMessageReplyHandler replyHandler)
    {
        if (string.IsNullOrWhiteSpace(destination)) throw new ArgumentException($"Value cannot be null or whitespace.", nameof(destination));
        if (message == null) throw new ArgumentNullException(nameof(message));
        if (replyHandler == null) throw new ArgumentNullException(nameof(replyHandler));

        // On failure no handler is registered, and asyncId holds whatever the native side wrote.
        if (!communicatorSendAsyncTo(Ptr, destination, message.Ptr, out asyncId))
            return false;

        // OnAsyncMessageReceived also touches this map, so every read and write happens under a
        // lock on the dictionary itself.
        lock (_asyncMessages)
        {
            // The indexer overwrites any earlier handler for the same id instead of throwing as
            // Add would.
            _asyncMessages[asyncId] = replyHandler;
        }
        return true;
    }

    public bool SendBroadcast(Message message, IEnumerable<string> flags)
    {
        if (message == null) throw new ArgumentNullException(nameof(message));
        if (flags == null) throw new ArgumentNullException(nameof(flags));

        // The flags are copied to an array for the SafeArray marshaler; an empty list is passed
        // through unchanged.
        return communicatorSendBroadcastWithFlags(Ptr, message.Ptr, flags.ToArray());
    }

    public bool SendBroadcast(Message message, string flag)
    {
        if (message == null) throw new ArgumentNullException(nameof(message));
        if (flag == null) throw new ArgumentNullException(nameof(flag));

        // A single flag goes to its own native function rather than being wrapped in a one-element
        // array.
        return communicatorSendBroadcastWithFlag(Ptr, message.Ptr, flag);
    }

    public bool SendBroadcast(Message message)
    {
        if (message == null) throw new ArgumentNullException(nameof(message));

        return communicatorSendBroadcast(Ptr, message.Ptr);
    }

    public bool GetClientInformation(string clientId, int langId, out Message reply)
    {
        reply = null;
        // The assignment inside the condition sets reply only when the native call succeeded and
        // returned a non-zero pointer. A freshly created Message never equals null, so the result
        // equals the first two tests. For example, native true with a zero pointer returns false
        // and leaves reply null.
        return communicatorGetClientInformation(Ptr, clientId, langId, out var replyPtr) && replyPtr != IntPtr.Zero &&
               (reply = new Message(replyPtr)) != null;
    }

    public IEnumerable<string> GetClientsFromProcessId(int processId)
    {
        // The native string array is returned as-is, with no extra null or empty handling in this
        // wrapper.
        return communicatorGetClientsFromProcessId(Ptr, processId);
    }

    public bool IsSet(string flag)
    {
        // The flag is passed to native code without a managed argument check.
        return communicatorIsSet(Ptr, flag);
    }

    public void OnAsyncMessageReceived(Message message, string source, long asyncId)
    {
        // Callbacks missing a source or message are dropped before the map is touched, so their
        // handler stays registered.
        if (source == null || message == null) return;

        AsyncMessageReplyHandler replyHandler = null;
        lock (_asyncMessages)
        {
            // Ids that are unknown, either never registered on this instance or already handled,
            // are ignored.
            if (!_asyncMessages.TryGetValue(asyncId, out replyHandler))
            {
                return;
            }
        }

        // The handler is invoked outside the lock, so other threads can register or dispatch
        // replies while the handler's code runs.
        replyHandler?.Invoke(message, source);

        lock (_asyncMessages)
        {
            // Removing the entry after the call means each id is delivered through this path at
            // most once.
            _asyncMessages.Remove(asyncId);
        }
    }

}
