namespace OblaNix.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This exception is thrown if an image could not be read.
    /// </summary>
    [Serializable]
    public class InvalidImageException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageException"/> class.
        /// </summary>
        public InvalidImageException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected InvalidImageException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidImageException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidImageException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
