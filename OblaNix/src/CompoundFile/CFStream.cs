namespace OblaNix.CompoundFile
{
    using System.IO;
    using OblaNix.Abstract.CompoundFile;
    using OblaNix.Extensions;
    using OpenMcdf.Extensions;

    /// <summary>
    /// Represents an in memory OLE Compound Structure Stream
    /// </summary>
    public class CFStream : CFItem, ICFStream
    {
        /// <summary>
        /// The wrapped item
        /// </summary>
        private readonly OpenMcdf.CFStream _inner;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFStream"/> class.
        /// </summary>
        /// <param name="inner">The inner item to be wrapped</param>
        public CFStream(OpenMcdf.CFStream inner)
            : base(inner) => _inner = inner;

        /// <summary>
        /// Gets the data as a new, clean <see cref="Stream">stream</see>.
        /// Does not change the (compound file) stream
        /// </summary>
        /// <returns>The stream copy</returns>
        public Stream AsStreamCopy()
        {
            using (var inputStream = _inner.AsIOStream())
            {                
                // The bytes are copied into a detached MemoryStream, so later writes to it never
                // reach the compound file.
                return new MemoryStream(inputStream.ToArray());
            }
        }

        /// <summary>
        /// Gets the (compound file) stream wrapped as a <see cref="Stream">stream</see>.
        /// </summary>
        /// <returns>The wrapping stream</returns>
        public Stream AsIOStream() => _inner.AsIOStream();

        /// <summary>
        /// The stream opened by <see cref="BaseStream"/>
        /// </summary>
        private Stream _baseStream;

        /// <summary>
        /// Gets the (compound file) stream, opened once and closed by <see cref="Dispose"/>.
        /// </summary>
        public Stream BaseStream => _baseStream ??= _inner.AsIOStream();

        /// <summary>
        /// Closes the stream opened by <see cref="BaseStream"/>.
        /// </summary>
        public void Dispose() => _baseStream?.Dispose();
    }
}
