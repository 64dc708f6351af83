/*
 * Static wrappers around native functions that save a message to a file as one of four kinds of
 * item, and that load a message or its summary back. The save methods reject a blank file name, a
 * missing message or a missing communicator, then pass the native pointers on and return the
 * native success flag. The load methods wrap a returned pointer in a new Message and report
 * failure as false with a null message. The obsolete overloads take an ICommunicator and downcast
 * it to Communicator.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Communication.Net;

public class IO
{
    /// <summary>
    /// Each save import takes the file name, the message handle and the communicator handle, and
    /// returns a one-byte bool.
    /// </summary>
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool saveLuminaire(string fileName, nint message, nint communicator);
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool saveLightShapingPart(string fileName, nint message, nint communicator);
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool saveModule(string fileName, nint message, nint communicator);
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool saveLamp(string fileName, nint message, nint communicator);

    /// <summary>
    /// The message comes back as an out pointer. Managed code treats a zero pointer as failure
    /// whatever flag the call returns.
    /// </summary>
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool load(string fileName, out nint message);
    [DllImport("Dial.Communication.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool loadSummary(string fileName, out nint message);

    /// <summary>
    /// Arguments are checked in the order file name, message, communicator, so the first invalid
    /// one decides which exception is thrown.
    /// </summary>
    public static bool SaveLuminaire(string fileName, Message message, Communicator communicator)
    {
        if (string.IsNullOrWhiteSpace(fileName)) throw new ArgumentException($"Value cannot be null or whitespace.", nameof(fileName));
        if (message == null) throw new ArgumentNullException(nameof(message));
        if (communicator == null) throw new ArgumentNullException(nameof(communicator));

        return saveLuminaire(fileName, message.Ptr, communicator.Ptr);
    }

    public static bool SaveLightShapingPart(string fileName, Message message, Communicator communicator)
    {
        if (string.IsNullOrWhiteSpace(fileName)) throw new ArgumentException($"Value cannot be null or whitespace.", nameof(fileName));
        if (message == null) throw new ArgumentNullException(nameof(message));
        if (communicator == null) throw new ArgumentNullException(nameof(communicator));

        return saveLightShapingPart(fileName, message.Ptr, communicator.Ptr);
    }

    public static bool SaveModule(string fileName, Message message, Communicator communicator)
    {
        if (string.IsNullOrWhiteSpace(fileName)) throw new ArgumentException($"Value cannot be null or whitespace.", nameof(fileName));
        if (message == null) throw new ArgumentNullException(nameof(message));
        if (communicator == null) throw new ArgumentNullException(nameof(communicator));

        return saveModule(fileName, message.Ptr, communicator.Ptr);
    }

    public static bool SaveLamp(string fileName, Message message, Communicator communicator)
    {
        if (string.IsNullOrWhiteSpace(fileName)) throw new ArgumentException($"Value cannot be null or whitespace.", nameof(fileName));
        if (message == null) throw new ArgumentNullException(nameof(message));
        if (communicator == null) throw new ArgumentNullException(nameof(communicator));

        return saveLamp(fileName, message.Ptr, communicator.Ptr);
    }


    /// <summary>
    /// fileName is not validated here. A native false and a zero pointer both give false with a
    /// null message; only a non-zero pointer from a successful call is wrapped.
    /// </summary>
    public static bool Load(string fileName, out Message message)
    {
        if (!load(fileName, out var messagePtr) || messagePtr == IntPtr.Zero)
        {
            message = null;
            return false;
        }

        message = new Message(messagePtr);
        return true;
    }

    /// <summary>
    /// Same contract as Load, but built on the native loadSummary call.
    /// </summary>
    public static bool LoadSummary(string fileName, out Message message)
    {
        if (!loadSummary(fileName, out var messagePtr) || messagePtr == IntPtr.Zero)
        {
            message = null;
            return false;
        }

        message = new Message(messagePtr);
        return true;
    }

    #region LegacyApi
    /// <summary>
    /// The as cast yields null for any ICommunicator that is not a Communicator. That includes
    /// LegacyCommunicator, which derives only from CommunicatorBase, and the overload it forwards
    /// to then throws ArgumentNullException for communicator.
    /// </summary>
    [Obsolete]
    public static bool SaveLuminaire(string fileName, Message message, ICommunicator communicator)
    {
        return SaveLuminaire(fileName, message, communicator as Communicator);
    }
    [Obsolete]
    public static bool SaveLightShapingPart(string fileName, Message message, ICommunicator communicator)
    {
        return SaveLightShapingPart(fileName, message, communicator as Communicator);
    }
    [Obsolete]
    public static bool SaveModule(string fileName, Message message, ICommunicator communicator)
    {
        return SaveModule(fileName, message, communicator as Communicator);
    }
    [Obsolete]
    public static bool SaveLamp(string fileName, Message message, ICommunicator communicator)
    {
        return SaveLamp(fileName, message, communicator as Communicator);
    }
    #endregion
}
