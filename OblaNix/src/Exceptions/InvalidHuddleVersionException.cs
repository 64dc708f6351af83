namespace OblaNix.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This exception is thrown if a Huddle geometry has an invalid header
    /// </summary>
    /// <seealso cref="Exception" />
    [Serializable]
    public class InvalidHuddleVersionException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidHuddleVersionException"/> class.
        /// </summary>
        public InvalidHuddleVersionException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidHuddleVersionException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected InvalidHuddleVersionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidHuddleVersionException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidHuddleVersionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidHuddleVersionException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidHuddleVersionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
