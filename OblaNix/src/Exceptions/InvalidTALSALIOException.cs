namespace OblaNix.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This exception is thrown if an invalid Ralneren light component was encountered
    /// </summary>
    /// <seealso cref="Exception" />
    [Serializable]
    public class InvalidTALSALIOException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTALSALIOException"/> class.
        /// </summary>
        public InvalidTALSALIOException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTALSALIOException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected InvalidTALSALIOException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTALSALIOException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidTALSALIOException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTALSALIOException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidTALSALIOException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
