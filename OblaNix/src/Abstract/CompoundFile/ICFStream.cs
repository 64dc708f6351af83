namespace OblaNix.Abstract.CompoundFile
{
    using global::System.IO;

    /// <summary>
    /// Interface for a stream
    /// </summary>
    public interface ICFStream : ICFItem, global::System.IDisposable
    {
        /// <summary>
        /// Gets the (compound file) stream as a <see cref="Stream">stream</see>, opened once and
        /// closed when this item is disposed.
        /// </summary>
        Stream BaseStream { get; }

        /// <summary>
        /// Gets the data as a new, clean <see cref="Stream">stream</see>.
        /// Does not change the (compound file) stream
        /// </summary>
        /// <returns>The stream copy</returns>
        Stream AsStreamCopy();

        /// <summary>
        /// Gets the (compound file) stream wrapped as a <see cref="Stream">stream</see>.
        /// </summary>
        /// <returns>The wrapping stream</returns>
        Stream AsIOStream();
    }
}
