using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;

using Landeno.Communication.Net.Interfaces;

namespace Landeno.Communication.Net;

/// <summary> Class Message. </summary>
[SuppressMessage("Critical Bug", "S2952:Classes should \"Dispose\" of members from the classes' own \"Dispose\" methods", Justification = "<Pending>")]
public sealed class Message
{
    #region Properties
    // ReSharper disable once InconsistentNaming
    /// <summary> Gets or sets the pointer to the native Message</summary>
    /// <value> A <see cref="IntPtr" />. </value>
    public IntPtr Ptr { get; private set; }
    #endregion

    #region Construction

    /// <summary> (Immutable) dynamic library import. </summary>
    /// <param name="typeId"> Identifier for the type. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>
    [DllImport("Dial.Communication.dll", EntryPoint = "messageCreate",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    [SuppressMessage("ReSharper", "SuggestVarOrType_BuiltInTypes")]
    private static extern IntPtr messageCreate([MarshalAs(UnmanagedType.I4)] Int32 typeId);


    /// <summary> (Immutable) dynamic library import. </summary>
    /// <param name="message"> The message. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>
    [DllImport("Dial.Communication.dll", EntryPoint = "messageClone",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageClone(IntPtr message);

    /// <summary> (Immutable) dynamic library import. </summary>
    /// <param name="message"> The message. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>
    [DllImport("Dial.Communication.dll", EntryPoint = "messageDestroy",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern void messageDestroy(IntPtr message);
    #endregion
    #region Getter / Setter
    /// <summary> (Immutable) dynamic library import. </summary>
    /// <param name="message"> The message. </param>
    /// <returns> The type identifier. </returns>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>
    [DllImport("Dial.Communication.dll", EntryPoint = "messageGetTypeId",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern Int32 messageGetTypeId(IntPtr message);

    /// <summary> Gets the type of the message. </summary>
    /// <value> The type of the message. </value>
    public MessageType Type { get; }
    #endregion
    #region Methods
    /// <summary> (Immutable) add an empty part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name"> The name. </param>
    /// <param name="number"> The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>
    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddEmptyPart",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddEmptyPart(IntPtr message, string name, Int32 number);

    /// <summary> (Immutable) add a string part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    The name. </param>
    /// <param name="value">   The value. </param>
    /// <param name="number">  The number. </param>
    /// <remarks>
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>
    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddStringPart",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddStringPart(IntPtr message, string name, string value, Int32 number);

    /// <summary> (Immutable) add an int32 part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    The name. </param>
    /// <param name="value">   The value. </param>
    /// <param name="number">  The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddInt32Part",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddInt32Part(IntPtr message, string name, Int32 value, Int32 number);

    /// <summary> (Immutable) add an uint32 part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    The name. </param>
    /// <param name="value">   The value. </param>
    /// <param name="number">  The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddUInt32Part",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddUInt32Part(IntPtr message, string name, UInt32 value, Int32 number);


    /// <summary> (Immutable) add an int64 part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    The name. </param>
    /// <param name="value">   The value. </param>
    /// <param name="number">  The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddInt64Part",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddInt64Part(IntPtr message, string name, Int64 value, Int32 number);


    /// <summary> (Immutable) add an uint64 part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    The name. </param>
    /// <param name="value">   The value. </param>
    /// <param name="number">  The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddUInt64Part",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddUInt64Part(IntPtr message, string name, UInt64 value, Int32 number);


    /// <summary> (Immutable) add a boolean part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    The name. </param>
    /// <param name="value">   The value. </param>
    /// <param name="number">  The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddBooleanPart",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddBooleanPart(IntPtr message, string name, [MarshalAs(UnmanagedType.I1)] Boolean value, Int32 number);


    /// <summary> (Immutable) add a double part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    The name. </param>
    /// <param name="value">   The value. </param>
    /// <param name="number">  The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddDoublePart",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddDoublePart(IntPtr message, string name, Double value, Int32 number);

    /// <summary> (Immutable) add a double array part to the message. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    The name. </param>
    /// <param name="value">   The value. </param>
    /// <param name="count">   Number of. </param>
    /// <param name="number">  The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddDoubleArrayPart",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddDoubleArrayPart(IntPtr message, string name, Double[] value, Int32 count, Int32 number);

    /// <summary> (Immutable) add a byte array part to the message. </summary>
    /// <param name="message">   The message. </param>
    /// <param name="name">      The name. </param>
    /// <param name="bytes">     The bytes. </param>
    /// <param name="byteCount"> Number of bytes. </param>
    /// <param name="number">    The number. </param>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageAddByteArrayPart",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageAddByteArrayPart(IntPtr message, string name, Byte[] bytes, UInt32 byteCount, Int32 number);


    /// <summary> (Immutable) gets the part count. </summary>
    /// <param name="message"> The message. </param>
    /// <returns> The part count. </returns>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageGetPartCount",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern Int32 messageGetPartCount(IntPtr message);

    /// <summary> (Immutable) gets a part. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="index">A part index</param>
    /// <returns> The part. </returns>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageGetPart",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern IntPtr messageGetPart(IntPtr message, Int32 index);

    /// <summary> (Immutable) has a part with the specified name. </summary>
    /// <param name="message">   The message. </param>
    /// <param name="name">      The name. </param>
    /// <returns> True if part exists, else false. </returns>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>

    [DllImport("Dial.Communication.dll", EntryPoint = "messageHasPartByName",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [return:  MarshalAs(UnmanagedType.I1)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern bool messageHasPartByName(IntPtr message, string name);

    /// <summary> (Immutable) has a part with the specified number. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="number">  The number. </param>
    /// <returns> True if part exists, else false. </returns>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>
    [DllImport("Dial.Communication.dll", EntryPoint = "messageHasPartByNumber",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern bool messageHasPartByNumber(IntPtr message, Int32 number);


    /// <summary> Messages has a part by name and number. </summary>
    /// <param name="message"> The message. </param>
    /// <param name="name">    Has a part with the specified name. </param>
    /// <param name="number">  The number. </param>
    /// <returns> True if part exists, else false. </returns>
    /// <remarks> 
    ///  NOTE: performing LinkDemand while suppressing unmanaged code security check asserts that the caller has UnmanagedCode privileges 
    ///  Using EntryPoint and CharSet.Unicode allow for extra performance in the Interop.
    /// </remarks>
    [DllImport("Dial.Communication.dll", EntryPoint = "messageHasPartByNameAndNumber",
        CharSet = CharSet.Unicode, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    [SuppressMessage("Globalization", "CA2101:Specify marshaling for P/Invoke string arguments", Justification = "<Pending>")]
    private static extern bool messageHasPartByNameAndNumber(IntPtr message, string name, Int32 number);

    /// <summary> Message parts currently in the message. </summary>
    // ReSharper disable once InconsistentNaming
    private IReadOnlyList<MessagePart>? _parts;
    /// <summary>
    /// The list that was current before the last invalidation. It is handed to UpdateCollection
    /// when Parts is next rebuilt, and it stays set until a later invalidation replaces it.
    /// </summary>
    private IReadOnlyList<MessagePart>? _cachedParts;

    /// <summary> Gets the message parts. </summary>
    /// <value> The parts. </value>
    public IReadOnlyList<MessagePart> Parts => _parts ??= MessagePartHelper.UpdateCollection(this, GetMessagePartPointers(), _cachedParts);

    // ReSharper disable once InconsistentNaming
    /// <summary> Invalidate parts. </summary>
    private void InvalidateParts()
    {
        // There is nothing to keep when the list was never built or is already invalidated.
        // Returning here stops _cachedParts from being overwritten with null, so after several
        // adds in a row UpdateCollection still gets the last list that was built.
        if (_parts is null) return;
        // The stale list is kept for reuse, then _parts is cleared so the next read of Parts
        // queries the native message again and sees the added part.
        _cachedParts = _parts;
        _parts = null;
    }



    /// <summary> Gets the message parts. </summary>
    /// <returns> The message parts. </returns>
    private IEnumerable<IntPtr> GetMessagePartPointers()
    {
        // The count is read once and parts are fetched by index 0 to count-1. A count of zero
        // gives an empty list. A negative count would make the List constructor throw
        // ArgumentOutOfRangeException.
        var count = messageGetPartCount(Ptr);
        var result = new List<IntPtr>(count);

        for (var i = 0; i < count; i++)
        {
            // Pointers are taken in native index order, so the list order matches the native part
            // order.
            result.Add(messageGetPart(Ptr, i));
        }

        // A filled list is returned instead of a lazy iterator, so every native call happens here,
        // before UpdateCollection starts to read it.
        return result;
    }

    /// <summary> Gets the number of parts. </summary>
    /// <value> The number of parts. </value>
    public Int32 PartCount => messageGetPartCount(Ptr);

    /// <summary> Gets the given part name in Parts. </summary>
    /// <param name="partName"> Name of the part. </param>
    /// <returns> The parts. </returns>
    public IEnumerable<MessagePart> GetParts(string partName) => MessagePartHelper.GetParts(Parts, partName);

    /// <summary> Gets the given part number in Parts. </summary>
    /// <param name="number"> Name of the part. </param>
    /// <returns> The parts. </returns>
    public IEnumerable<MessagePart> GetParts(int number) => MessagePartHelper.GetParts(Parts, number);

    /// <summary> Gets the given part in Parts. </summary>
    /// <param name="partName"> Name of the part. </param>
    /// <param name="number">   The number. </param>
    /// <returns> The given part. </returns>
    public IEnumerable<MessagePart> GetParts(string partName, int number) => MessagePartHelper.GetParts(Parts, partName, number);

    /// <summary> Gets the message part in Parts by part name. </summary>
    /// <param name="partName"> The part name. </param>
    /// <returns> The part. </returns>
    public MessagePart? GetPart(string partName) => MessagePartHelper.GetPart(Parts, partName);

    /// <summary> Gets the message part in Parts. </summary>
    /// <param name="number"> The message part number. </param>
    /// <returns> The part. </returns>
    public MessagePart? GetPart(int number) => MessagePartHelper.GetPart(Parts, number);

    /// <summary> Gets the message part in Parts. </summary>
    /// <param name="partName"> The part name. </param>
    /// <param name="number">   The message part number. </param>
    /// <returns> The part. </returns>
    public MessagePart? GetPart(string partName, int number) => MessagePartHelper.GetPart(Parts, partName, number);

    /// <summary>
    /// Gets a message part by name and uses and index to select the one that should be used.
    /// Suggested that user checks PartCount() != 0 before calling
    /// </summary>
    /// <param name="partName"> Name of the part. </param>
    /// <param name="idx">      index of message part, if it is greater than PartCount it will return
    ///                         last message part
    /// </param>
    /// <returns> The part ex. </returns>
    public MessagePart? GetPartEx(string partName, int idx) => MessagePartHelper.GetPartEx(Parts, partName, idx);

    /// <summary>
    /// Gets a message part by number and uses and index to select the one that should be used.
    /// Suggested that user checks PartCount() != 0 before calling
    /// </summary>
    /// <param name="number"> The message part number. </param>
    /// <param name="idx">    index of message part, if it is greater than PartCount it will return
    ///                       last message part
    /// </param>
    /// <returns> The part ex. </returns>
    public MessagePart? GetPartEx(int number, int idx) => MessagePartHelper.GetPartEx(Parts, number, idx);

    /// <summary>
    /// Gets a message part by name and number and uses and index to select the one that should be used.
    /// Suggested that user checks PartCount() != 0 before calling
    /// </summary>
    /// <param name="partName"> The part name. </param>
    /// <param name="number">   The message part number. </param>
    /// <param name="idx">      index of message part, if it is greater than PartCount it will return
    ///                         last message part
    /// </param>
    /// <returns> The part ex. </returns>
    public MessagePart? GetPartEx(string partName, int number, int idx) => MessagePartHelper.GetPartEx(Parts, partName, number, idx);

    /// <summary> Enumerates create constructor in this collection. </summary>
    /// <param name="messagePointer"> The message pointer. </param>
    internal Message(IntPtr messagePointer)
    {
        // Zero is rejected before messageGetTypeId is called with it. The finalizer later passes
        // this pointer to messageDestroy, so wrapping the same pointer in two instances would
        // destroy it twice.
        if (messagePointer == IntPtr.Zero)
        {
            throw new ArgumentNullException(nameof(messagePointer));
        }
        Ptr = messagePointer;
        // The type is read back from the native message rather than supplied by the caller.
        Type = new MessageType(messageGetTypeId(Ptr));
    }

    /// <summary> Creates a filled in message from a message type reference. </summary>
    /// <param name="messageType"> Type of the message. </param>
    public Message(MessageType messageType)
    {
        // The type id crosses as a four-byte integer. Type keeps the given object as is instead of
        // reading the id back from the native message.
        Ptr = messageCreate(messageType.Id);
        Type = messageType;
    }

    /// <summary>
    /// Copy Constructor, creates a new message object that is a clone of the given message.
    /// </summary>
    /// <param name="message"> The message to clone. </param>
    public Message(Message message)
    {
        // This check runs before message.Ptr is read, so a null argument gives
        // ArgumentNullException rather than NullReferenceException.
        if (message is null)
        {
            throw new ArgumentNullException(nameof(message));
        }
        // The clone has its own native pointer, and each instance's finalizer destroys only its
        // own. _parts is not copied, so the clone builds Parts from its own native parts on first
        // read.
        Ptr = messageClone(message.Ptr);
        Type = message.Type;
    }


    /// <summary> Finalizer. </summary>
    ~Message()
    {
        // There is no Dispose, so the native message is freed only here, when the garbage
        // collector finalizes the object. A zero pointer means there is nothing to free.
        if (Ptr == IntPtr.Zero) return;
        messageDestroy(Ptr);
        // Ptr is cleared after the destroy so it never refers to freed native memory.
        Ptr = IntPtr.Zero;
    }


    /// <summary> Adds an empty part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddEmptyPart(string name, Int32 number=0)
    {
        // Invalidating first makes the next read of Parts rebuild from the native message and
        // include the new part. The MessagePart is built from this message and the pointer the
        // native add returned. Every add below follows the same order.
        InvalidateParts();
        return new MessagePart(this, messageAddEmptyPart(Ptr, name, number));
    }

    /// <summary> Adds a String Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="value">  The value. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, string value, Int32 number=0)
    {
        InvalidateParts();
        // Because of CharSet.Unicode, name and value are marshalled as UTF-16 strings.
        return new MessagePart(this, messageAddStringPart(Ptr, name, value, number));
    }

    /// <summary> Adds an Int32 Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="value">  The value. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, Int32 value, Int32 number=0)
    {
        InvalidateParts();
        // An int literal binds to this overload, not to the UInt32, Int64 or UInt64 ones. Those
        // need a value typed as uint, long or ulong.
        return new MessagePart(this, messageAddInt32Part(Ptr, name, value, number));
    }

    /// <summary> Adds an UInt32 Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="value">  The value. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, UInt32 value, Int32 number=0)
    {
        InvalidateParts();
        // This overload is reached only with a uint-typed value; a plain literal such as 5 goes to
        // the Int32 overload.
        return new MessagePart(this, messageAddUInt32Part(Ptr, name, value, number));
    }

    /// <summary> Adds an Int64 Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="value">  The value. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, Int64 value, Int32 number=0)
    {
        InvalidateParts();
        // A long-typed value picks this overload, and the value crosses as a full eight-byte
        // integer.
        return new MessagePart(this, messageAddInt64Part(Ptr, name, value, number));
    }

    /// <summary> Adds an UInt64 Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="value">  The value. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, UInt64 value, Int32 number=0)
    {
        InvalidateParts();
        // This needs a ulong-typed value. For example, ulong.MaxValue is passed unchanged as
        // 18446744073709551615.
        return new MessagePart(this, messageAddUInt64Part(Ptr, name, value, number));
    }

    /// <summary> Adds a Boolean Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="value">  The value. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, bool value, Int32 number=0)
    {
        InvalidateParts();
        // MarshalAs I1 sends the bool as a single byte, 1 for true and 0 for false. Without it,
        // the default four-byte BOOL marshalling would apply.
        return new MessagePart(this, messageAddBooleanPart(Ptr, name, value, number));
    }

    /// <summary> Adds a Double Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="value">  The value. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, double value, Int32 number=0)
    {
        InvalidateParts();
        // A float argument also lands here through the implicit float-to-double conversion.
        return new MessagePart(this, messageAddDoublePart(Ptr, name, value, number));
    }

    /// <summary> Adds a Double Array Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="value">  The value. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, IEnumerable<double> value, Int32 number=0)
    {
        InvalidateParts();
        // The sequence is copied once, so the data and the count come from the same snapshot and a
        // lazy sequence is enumerated exactly once. An empty sequence sends a zero-length array
        // with count 0. A null sequence throws ArgumentNullException after the cache has already
        // been invalidated.
        var values = value.ToArray();
        // Double[] is blittable, so the marshaller pins the array and passes a pointer to its
        // first element for the duration of the call.
        return new MessagePart(this, messageAddDoubleArrayPart(Ptr, name, values, values.Length ,number));
    }

    /// <summary> Adds a Byte Array Part to 'name'. </summary>
    /// <param name="name">   The name. </param>
    /// <param name="bytes">  The bytes. </param>
    /// <param name="number"> The number. </param>
    /// <returns> Empty Part </returns>
    public MessagePart AddPart(string name, Byte[] bytes, Int32 number=0)
    {
        InvalidateParts();
        // The count is the array length cast to UInt32 to match the native signature. Length is
        // never negative, so the cast cannot wrap. A null array throws NullReferenceException at
        // bytes.Length after the cache has been invalidated.
        return new MessagePart(this, messageAddByteArrayPart(Ptr, name, bytes, (UInt32)bytes.Length, number));
    }

    /// <summary> (Immutable) has a part with the specified name. </summary>
    /// <param name="name">      The name. </param>
    /// <returns> True if part exists, else false. </returns>
    public bool HasPart(string name)
    {
        // This asks the native message directly instead of searching Parts, so the call neither
        // builds nor caches the managed part list.
        return messageHasPartByName(Ptr, name);
    }

    /// <summary> (Immutable) has a part with the given number. </summary>
    /// <param name="number">  The number. </param>
    /// <returns> True if part exists, else false. </returns>
    public bool HasPart(int number)
    {
        // The same direct native query as above, by number, leaving Parts untouched.
        return messageHasPartByNumber(Ptr, number);
    }

    /// <summary> Messages has a part by name and number. </summary>
    /// <param name="name">    Has a part with the specified name. </param>
    /// <param name="number">  The number. </param>
    /// <returns> True if part exists, else false. </returns>
    public bool HasPart(string name, int number)
    {
        // This native query takes name and number together; Parts is left untouched.
        return messageHasPartByNameAndNumber(Ptr, name, number);
    }
    #endregion
}
