namespace OblaNix.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This exception is thrown if an invalid Ralneren light luminaire was encountered
    /// </summary>
    [Serializable]
    public class InvalidM4DException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidM4DException"/> class.
        /// </summary>
        public InvalidM4DException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidM4DException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected InvalidM4DException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidM4DException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidM4DException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidM4DException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidM4DException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
