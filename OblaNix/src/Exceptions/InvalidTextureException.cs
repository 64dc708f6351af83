namespace OblaNix.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This exception is thrown if an invalid texture was encountered
    /// </summary>
    /// <seealso cref="Exception" />
    [Serializable]
    public class InvalidTextureException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTextureException"/> class.
        /// </summary>
        public InvalidTextureException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTextureException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected InvalidTextureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTextureException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public InvalidTextureException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTextureException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidTextureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
