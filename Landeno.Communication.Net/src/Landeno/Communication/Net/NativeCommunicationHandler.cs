using System;
using System.Runtime.InteropServices;

namespace Landeno.Communication.Net;

/// <summary>
/// The callback table handed to frameworkCreate and communicatorCreate: one function pointer per
/// field, in this order, each forwarding to the client's ICommunicationHandler. The native side
/// copies the table; its owner keeps this object, and so the delegates, alive as long as the client
/// is connected. Messages the native side hands in belong to the Message made of them; a reply is
/// handed out as a copy the native side owns.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal sealed class NativeCommunicationHandler
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.BStr)]
    private delegate string TextCallback(int langId);

    /// <summary> Answers a SAFEARRAY of VT_UI1, or zero for no image. </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate nint ImageCallback(int langId);

    /// <summary> acceptedFlags is a SAFEARRAY of VT_BSTR that stays the native side's. </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void ConnectedCallback(nint acceptedFlags, int major, int minor, int build);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void EventCallback();

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void MessageCallback([MarshalAs(UnmanagedType.LPWStr)] string source, nint message);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    private delegate bool MessageReplyCallback([MarshalAs(UnmanagedType.LPWStr)] string source, nint message, out nint reply);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate void AsyncMessageCallback([MarshalAs(UnmanagedType.LPWStr)] string source, nint message, long asyncId);

    private readonly TextCallback _getName;
    private readonly TextCallback _getDescription;
    private readonly ImageCallback _getIcon;
    private readonly ImageCallback _getLogo;
    private readonly ConnectedCallback _onConnected;
    private readonly EventCallback _onDisconnected;
    private readonly EventCallback _onRejected;
    private readonly MessageCallback _onMessageReceived;
    private readonly MessageReplyCallback _onMessageReceivedWithReply;
    private readonly AsyncMessageCallback _onAsyncMessageReceived;

    public NativeCommunicationHandler(ICommunicationHandler handler, Framework framework)
        : this(handler, (source, message, asyncId) => framework.OnAsyncMessageReceived(source, message, asyncId))
    {
    }

    public NativeCommunicationHandler(ICommunicationHandler handler, CommunicatorBase communicator)
        : this(handler, (source, message, asyncId) => communicator.OnAsyncMessageReceived(message, source, asyncId))
    {
    }

    private NativeCommunicationHandler(ICommunicationHandler handler, Action<string, Message, long> onAsyncMessageReceived)
    {
        _getName = langId => handler.GetName(langId);
        _getDescription = langId => handler.GetDescription(langId);
        _getIcon = langId => SafeArrayMarshaler.Create(VarEnum.VT_UI1, handler.GetIcon(langId));
        _getLogo = langId => SafeArrayMarshaler.Create(VarEnum.VT_UI1, handler.GetLogo(langId));
        _onConnected = (flags, major, minor, build) =>
            handler.OnConnected((string[])SafeArrayMarshaler.Read(VarEnum.VT_BSTR, flags), new Version(major, minor, build));
        _onDisconnected = handler.OnDisconnected;
        _onRejected = handler.OnRejected;
        _onMessageReceived = (source, message) => handler.OnMessageReceived(source, new Message(message));
        _onMessageReceivedWithReply = (string source, nint message, out nint reply) =>
        {
            handler.OnMessageReceived(source, new Message(message), out var answer);
            reply = IntPtr.Zero;
            if (answer == null) return false;
            var copy = new Message(answer);
            GC.SuppressFinalize(copy);
            reply = copy.Ptr;
            return true;
        };
        _onAsyncMessageReceived = (source, message, asyncId) => onAsyncMessageReceived(source, new Message(message), asyncId);
    }
}
