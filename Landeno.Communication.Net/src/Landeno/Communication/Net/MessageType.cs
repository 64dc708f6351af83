/*
 * Identifies a message kind by an integer id. When built from an id, it reads the kind's name and
 * whether it has a reply from the native library once and keeps them. Equality and hashing use
 * only the id.
 */
using System;
using System.Runtime.InteropServices;

namespace Landeno.Communication.Net
{
    public struct MessageType
    {
        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool messageTypeHasReply(int typeId);

        [DllImport("Dial.Communication.dll", CharSet = CharSet.Unicode, SetLastError = true,
            CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.BStr)]
        private static extern string messageTypeName(int typeId);

        /// <summary>
        /// Makes two native calls at construction. A default struct skips them and has Id 0,
        /// HasReply false and Name null.
        /// </summary>
        internal MessageType(int id)
        {
            Id = id;
            HasReply = messageTypeHasReply(id);
            Name = messageTypeName(id);
        }

        public MessageType(MessageType other)
        {
            Id = other.Id;
            HasReply = other.HasReply;
            Name = other.Name;
        }

        public bool HasReply { get; }

        [Obsolete("Use Id")]
        public int ID => Id;

        public int Id { get; }

        public string Name { get; }

        /// <summary>
        /// Only Id is compared, so two values with Id 5 are equal even when Name or HasReply
        /// differ; GetHashCode returns Id to stay consistent with this.
        /// </summary>
        public static bool operator ==(MessageType m0, MessageType m1)
        {
            return m0.Id == m1.Id;
        }

        public static bool operator !=(MessageType m0, MessageType m1)
        {
            return !(m0 == m1);
        }

        public bool Equals(MessageType other)
        {
            return Id == other.Id;
        }

        /// <summary>
        /// Null and boxed values of any other type give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is MessageType)
            {
                var other = (MessageType)obj;
                return Equals(other);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}
