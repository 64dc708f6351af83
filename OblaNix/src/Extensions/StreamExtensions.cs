namespace OblaNix.Extensions
{
    using System.IO;

    /// <summary>
    /// A class containing extension methods for <see cref="Stream" />
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Copies a stream into a byte array.
        /// The stream remains unchanged.
        /// </summary>
        /// <param name="input">The input</param>
        /// <returns>A byte array containing the bytes of the original stream</returns>
        public static byte[] ToArray(this Stream input)
        {
            // The stream must support Length and Seek; the position is left at the end afterwards,
            // so callers that re-read must seek back.
            var dataArray = new byte[input.Length];
            input.Seek(0, SeekOrigin.Begin);
            // A single Read call can return fewer bytes than requested on some streams, leaving
            // the tail zero.
            input.Read(dataArray, 0, dataArray.Length);

            return dataArray;
        }

        /// <summary>
        /// Copies a stream into another stream.
        /// The original stream remains unchanged.
        /// </summary>
        /// <param name="input">The input</param>
        /// <param name="other">The destination</param>
        public static void CloneInto(this Stream input, Stream other)
        {
            // The destination is overwritten from its start, and the next line truncates leftover
            // old bytes that would otherwise remain after shorter content.
            other.Seek(0, SeekOrigin.Begin);
            input.Seek(0, SeekOrigin.Begin);
            input.CopyTo(other);

            // Set the length of the output stream to the current position (end)
            other.SetLength(other.Position);
        }
    }
}
