/*
 * Exception type carrying only a message and an optional inner exception, with the standard set of
 * constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Structure.ULDAccessories
{
    public class UldUserdefinedPropertyAccessoryException : Exception
    {
        public UldUserdefinedPropertyAccessoryException()
        {
        }

        public UldUserdefinedPropertyAccessoryException(string message) : base(message)
        {
        }

        public UldUserdefinedPropertyAccessoryException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data when it is deserialized through
        /// SerializationInfo.
        /// </summary>
        protected UldUserdefinedPropertyAccessoryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
