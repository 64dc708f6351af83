/*
 * Wraps one node of a native message tree in a managed object. Each MessagePart holds a native
 * pointer and the owning Message, and every property, typed getter, lookup and add call passes
 * that pointer to an exported function of the native library. Child lists are built lazily from
 * native pointers by MessagePartHelper, which also does all name and number filtering in managed
 * code. Adding a child marks the list stale. The next read rebuilds it and reuses wrappers whose
 * pointer is still present, so existing children keep their object identity across adds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Landeno.Communication.Net.Interfaces;

namespace Landeno.Communication.Net
{
    public class MessagePart 
    {
        /// <summary>
        /// The owning Message, handed unchanged to every child wrapper created here, so all parts
        /// reached from one tree share one parent reference.
        /// </summary>
        private readonly Message _parent;
        /// <summary>
        /// The last built child list, kept after invalidation so UpdateCollection can reuse
        /// wrappers for pointers that still exist; it stays null until an invalidation finds a
        /// built list.
        /// </summary>
        private IReadOnlyList<MessagePart> _cachedParts;

        /// <summary>
        /// The current child list; null means it was never built or went stale after an add, and
        /// Parts rebuilds it on the next read.
        /// </summary>
        private IReadOnlyList<MessagePart> _parts;

        /// <summary>
        /// Strings returned as BSTR are copied into a managed string by the marshaller, which then
        /// frees the native BSTR; CharSet.Unicode makes string arguments go out as UTF-16.
        /// </summary>
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string messagePartGetName(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern int messagePartGetNumber(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern int messagePartGetSize(System.IntPtr message);

        /// <summary>
        /// Returns a raw integer that the DataType property converts to the enum.
        /// </summary>
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern int messagePartGetDataType(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddEmptyPart(System.IntPtr message, string name, int number);

        /// <summary>
        /// The bool argument uses default bool marshalling, a four-byte integer, while the bool
        /// results further down are marshalled as a single byte through I1.
        /// </summary>
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddBooleanPart(System.IntPtr message, string name,
            bool value, int number);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddStringPart(System.IntPtr message, string name, string value,
            int number);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddInt32Part(System.IntPtr message, string name, int value,
            int number);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddUInt32Part(System.IntPtr message, string name, uint value,
            int number);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddInt64Part(System.IntPtr message, string name, long value,
            int number);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddUInt64Part(System.IntPtr message, string name, ulong value,
            int number);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddDoublePart(System.IntPtr message, string name, double value,
            int number);

        /// <summary>
        /// count has to equal the array length; the managed overload passes d.Length taken from the
        /// array it builds.
        /// </summary>
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddDoubleArrayPart(System.IntPtr message, string name,
            double[] value, int count, int number);

        /// <summary>
        /// byteCount is unsigned; the caller casts bytes.Length, which is never negative.
        /// </summary>
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartAddByteArrayPart(System.IntPtr message, string name,
            byte[] bytes, uint byteCount, int number);

        /// <summary>
        /// Serves both PartCount and the pointer walk in GetMessagePartPointers.
        /// </summary>
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern int messagePartGetPartCount(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr messagePartGetPart(System.IntPtr message, int index);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool messagePartGetAsBoolean(System.IntPtr message);

        /// <summary>
        /// Array results come back through the custom marshaler; the cookie string given to it
        /// names the element type, VT_UI1 for bytes here and VT_R8 for doubles below.
        /// </summary>
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(SafeArrayMarshaler), MarshalCookie = "VT_UI1")]
        private static extern byte[] messagePartGetAsByteArray(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern int messagePartGetAsInt32(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern uint messagePartGetAsUInt32(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern long messagePartGetAsInt64(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern ulong messagePartGetAsUInt64(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        private static extern double messagePartGetAsDouble(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(SafeArrayMarshaler), MarshalCookie = "VT_R8")]
        private static extern double[] messagePartGetAsDoubleArray(System.IntPtr message);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string messagePartGetAsString(System.IntPtr message);

        /// <summary>
        /// These three lookups run in native code over this part's direct children and neither read
        /// nor build the Parts list.
        /// </summary>
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool messagePartHasPartByName(System.IntPtr message, string name);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool messagePartHasPartByNumber(System.IntPtr message, int number);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool messagePartHasPartByNameAndNumber(System.IntPtr message, string name, int number);

        /// <summary>
        /// Native handle of this part; UpdateCollection also uses it as identity when it matches
        /// cached wrappers to fresh pointers.
        /// </summary>
        internal System.IntPtr Ptr { get; }

        /// <summary>
        /// Only parent is checked; ptr is stored as given, and every member later passes it
        /// straight to native calls.
        /// </summary>
        internal MessagePart(Message parent, System.IntPtr ptr)
        {
            if (parent == null) throw new System.ArgumentNullException(nameof(parent));
            _parent = parent;
            Ptr = ptr;
        }

        /// <summary>
        /// Name, DataType, Size and Number each call native code on every read and cache nothing,
        /// so a helper filter over Parts makes one native call per part per comparison.
        /// </summary>
        public string Name => messagePartGetName(Ptr);

        /// <summary>
        /// Enum.ToObject accepts any integer, so a native value with no matching DataType member
        /// yields an unnamed enum value rather than an exception.
        /// </summary>
        public DataType DataType => (DataType)System.Enum.ToObject(typeof(DataType), messagePartGetDataType(Ptr));

        public int Size => messagePartGetSize(Ptr);

        // allows you to assign a number to the message part,
        // which makes it possible to have a lot of parts with the same name, but they need numbers instead
        // only supports integer numbers
        public int Number => messagePartGetNumber(Ptr);

        /// <summary>
        /// Reads the count once and then fetches each index from 0 to count minus 1, so a count of
        /// 0 gives an empty list. The list is filled eagerly, which makes the native calls happen
        /// here and not later during enumeration.
        /// </summary>
        private IEnumerable<System.IntPtr> GetMessagePartPointers()
        {
            var nbr = messagePartGetPartCount(Ptr);
            var childMessageParts = new List<System.IntPtr>(nbr);

            for (var i = 0; i < nbr; i++)
            {
                childMessageParts.Add(messagePartGetPart(Ptr, i));
            }

            return childMessageParts;
        }

        // Query for all parts that are direct children of this MessagePart
        public IReadOnlyList<MessagePart> Parts => _parts ??
                                           (_parts =
                                               MessagePartHelper.UpdateCollection(_parent, GetMessagePartPointers(), _cachedParts));

        /// <summary>
        /// Called first by every add so the next Parts read rebuilds from native pointers. When no
        /// list is built it returns early and leaves the older cache in place. Example: Parts gives
        /// [A,B]; one add moves [A,B] into the cache; a second add returns early; the next Parts
        /// read sees four pointers, reuses A and B and wraps the two new ones.
        /// </summary>
        private void InvalidateParts()
        {
            if (_parts == null)
                return;
            _cachedParts = _parts;
            _parts = null;
        }

        /// <summary>
        /// Counted directly in native code, so it reflects adds at once without building or
        /// rebuilding Parts.
        /// </summary>
        public int PartCount => messagePartGetPartCount(Ptr);

        /// <summary>
        /// Every GetParts, GetPart and GetPartEx overload reads Parts, which may first rebuild the
        /// child list, and then filters in managed code through MessagePartHelper.
        /// </summary>
        public IEnumerable<MessagePart> GetParts(string partName)
        {
            return MessagePartHelper.GetParts(Parts, partName);
        }

        //if one has set numbers on message parts, it is possible to find all parts that has a certain number
        public IEnumerable<MessagePart> GetParts(int number)
        {
            return MessagePartHelper.GetParts(Parts, number);
        }

        public IEnumerable<MessagePart> GetParts(string partName, int number)
        {
            return MessagePartHelper.GetParts(Parts, partName, number);
        }

        public MessagePart GetPart(string partName)
        {
            return MessagePartHelper.GetPart(Parts, partName);
        }

        //returns the first message part that has such a number
        public MessagePart GetPart(int number)
        {
            return MessagePartHelper.GetPart(Parts, number);
        }

        public MessagePart GetPart(string partName, int number)
        {
            return MessagePartHelper.GetPart(Parts, partName, number);
        }

        /// <summary>
        /// idx is zero-based among the matching parts only. Example: if the parts at positions 1, 4
        /// and 6 are named "x", GetPartEx("x", 1) returns the one at position 4, while idx 3 or a
        /// negative idx returns null.
        /// </summary>
        public MessagePart GetPartEx(string partName, int idx)
        {
            return MessagePartHelper.GetPartEx(Parts, partName, idx);
        }

        //returns a specific message part of a message that has a specific number
        public MessagePart GetPartEx(int number, int idx)
        {
            return MessagePartHelper.GetPartEx(Parts, number, idx);
        }

        public MessagePart GetPartEx(string partName, int number, int idx)
        {
            return MessagePartHelper.GetPartEx(Parts, partName, number, idx);
        }

        /// <summary>
        /// Each add invalidates the child list first and then wraps the pointer returned by native
        /// code. That returned wrapper is not put in the cache, so a later Parts read creates a
        /// separate wrapper with the same Ptr.
        /// </summary>
        public MessagePart AddEmptyPart(string name, int number = 0)
        {
            InvalidateParts();
            return new MessagePart(_parent, messagePartAddEmptyPart(Ptr, name, number));
        }

        public MessagePart AddPart(string name, string value, int number = 0)
        {
            InvalidateParts();
            return new MessagePart(_parent, messagePartAddStringPart(Ptr, name, value, number));
        }

        public MessagePart AddPart(string name, int value, int number = 0)
        {
            InvalidateParts();
            return new MessagePart(_parent, messagePartAddInt32Part(Ptr, name, value, number));
        }

        public MessagePart AddPart(string name, uint value, int number = 0)
        {
            InvalidateParts();
            return new MessagePart(_parent, messagePartAddUInt32Part(Ptr, name, value, number));
        }

        public MessagePart AddPart(string name, long value, int number = 0)
        {
            InvalidateParts();
            return new MessagePart(_parent, messagePartAddInt64Part(Ptr, name, value, number));
        }

        public MessagePart AddPart(string name, ulong value, int number = 0)
        {
            InvalidateParts();
            return new MessagePart(_parent, messagePartAddUInt64Part(Ptr, name, value, number));
        }

        public MessagePart AddPart(string name, double value, int number = 0)
        {
            InvalidateParts();
            return new MessagePart(_parent, messagePartAddDoublePart(Ptr, name, value, number));
        }

        public MessagePart AddPart(string name, IEnumerable<double> value, int number = 0)
        {
            InvalidateParts();
            // ToArray enumerates the sequence exactly once and fixes its contents, so the array
            // and the count sent with it always agree. Because invalidation runs before this, a
            // throw here still leaves Parts to be rebuilt on its next read.
            var d = value.ToArray();
            return new MessagePart(_parent, messagePartAddDoubleArrayPart(Ptr, name, d, d.Length, number));
        }

        public MessagePart AddPart(string name, bool value, int number = 0)
        {
            InvalidateParts();
            return new MessagePart(_parent, messagePartAddBooleanPart(Ptr, name, value, number));
        }

        public MessagePart AddPart(string name, byte[] bytes, int number = 0)
        {
            InvalidateParts();
            // Length is cast to uint to match the native byte-count parameter.
            return new MessagePart(_parent, messagePartAddByteArrayPart(Ptr, name, bytes, (uint)bytes.Length, number));
        }

        /// <summary>
        /// The typed getters read the value from native code on each call; none of them checks
        /// DataType before asking for a given form.
        /// </summary>
        public bool Boolean()
        {
            return messagePartGetAsBoolean(Ptr);
        }

        public byte[] Data => messagePartGetAsByteArray(Ptr);

        public int Int32()
        {
            return messagePartGetAsInt32(Ptr);
        }

        public uint UInt32()
        {
            return messagePartGetAsUInt32(Ptr);
        }

        public long Long()
        {
            return messagePartGetAsInt64(Ptr);
        }

        public ulong ULong()
        {
            return messagePartGetAsUInt64(Ptr);
        }

        public double Double()
        {
            return messagePartGetAsDouble(Ptr);
        }

        /// <summary>
        /// The double array from native code is returned as IEnumerable&lt;double&gt; without
        /// copying.
        /// </summary>
        public IEnumerable<double> Doubles()
        {
            return messagePartGetAsDoubleArray(Ptr);
        }

        public string String()
        {
            return messagePartGetAsString(Ptr);
        }

        // Searches directly from this MessagePart
        public bool HasPart(string name)
        {
            return messagePartHasPartByName(Ptr, name);
        }

        /// <summary>
        /// Matches on number alone, like GetParts(int), but the answer comes from native code and
        /// not from the Parts list.
        /// </summary>
        public bool HasPart(int number)
        {
            return messagePartHasPartByNumber(Ptr, number);
        }

        public bool HasPart(string name, int number)
        {
            return messagePartHasPartByNameAndNumber(Ptr, name, number);
        }
    }

    // Internal helper class for MessageParts and Messages going to and from unmanaged code.
    internal static class MessagePartHelper
    {
        /// <summary>
        /// Builds a new list in the order of messagePartPtrs. For each pointer it reuses the first
        /// cached wrapper with an equal Ptr, and otherwise creates a wrapper with parent; a null
        /// cache makes every wrapper new. Cached wrappers whose pointers are gone are dropped. The
        /// cache is scanned once per pointer, so the cost grows with both counts. ToList
        /// materializes the result, so repeated reads of Parts return the same objects.
        /// </summary>
        public static IReadOnlyList<MessagePart> UpdateCollection(Message parent, IEnumerable<System.IntPtr> messagePartPtrs, IReadOnlyList<MessagePart> cachedParts)
        {
            if (parent == null)
            {
                throw new System.ArgumentNullException(nameof(parent)); 
            }

            if (messagePartPtrs == null)
            {
                throw new System.ArgumentNullException(nameof(messagePartPtrs));
            }

            return messagePartPtrs.Select(ptr => cachedParts?.FirstOrDefault(part => part.Ptr == ptr) ?? new MessagePart(parent, ptr)).ToList();
        }

        /// <summary>
        /// ToList snapshots the matches at call time, and Name and Number are read from native code
        /// once per part during the scan.
        /// </summary>
        public static IEnumerable<MessagePart> GetParts(IReadOnlyList<MessagePart> parts, string partName) => parts.Where(part => part.Name == partName).ToList();
        public static IEnumerable<MessagePart> GetParts(IReadOnlyList<MessagePart> parts, int number) => parts.Where(part => part.Number == number).ToList();
        public static IEnumerable<MessagePart> GetParts(IReadOnlyList<MessagePart> parts, string partName, int number) => parts.Where(part => part.Name == partName && part.Number == number).ToList();
        /// <summary>
        /// Returns the first match in Parts order, or null when nothing matches.
        /// </summary>
        public static MessagePart GetPart(IReadOnlyList<MessagePart> parts, string partName) => parts.FirstOrDefault(part => part.Name == partName);
        public static MessagePart GetPart(IReadOnlyList<MessagePart> parts, int number) => parts.FirstOrDefault(part => part.Number == number);
        public static MessagePart GetPart(IReadOnlyList<MessagePart> parts, string partName, int number) => parts.FirstOrDefault(part => part.Name == partName && part.Number == number);
        /// <summary>
        /// ElementAtOrDefault returns null for any idx outside the matches, including negative
        /// values.
        /// </summary>
        public static MessagePart GetPartEx(IReadOnlyList<MessagePart> parts, string partName, int idx) => GetParts(parts, partName).ElementAtOrDefault(idx);
        public static MessagePart GetPartEx(IReadOnlyList<MessagePart> parts, int number, int idx) => GetParts(parts, number).ElementAtOrDefault(idx);
        public static MessagePart GetPartEx(IReadOnlyList<MessagePart> parts, string partName, int number, int idx) => GetParts(parts, partName, number).ElementAtOrDefault(idx);
    }
}
