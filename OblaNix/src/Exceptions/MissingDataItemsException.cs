namespace OblaNix.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This exception is thrown if a M4D has no data-items at the end
    /// </summary>
    /// <seealso cref="Exception" />
    [Serializable]
    public class MissingDataItemsException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MissingDataItemsException"/> class.
        /// </summary>
        public MissingDataItemsException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingDataItemsException"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected MissingDataItemsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingDataItemsException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public MissingDataItemsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MissingDataItemsException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public MissingDataItemsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
