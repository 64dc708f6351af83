/*
 * Exception type for configuration errors, with the usual three constructors: empty, message only,
 * or message with an inner exception.
 */
using System;

namespace StandardOfflinePlugin.Impl.Validation
{
    public class InvalidConfigException : Exception
    {
        public InvalidConfigException()
        { }

        public InvalidConfigException(string message) : base(message)
        { }

        public InvalidConfigException(string message, Exception inner) : base(message, inner)
        { }
    }
}
