namespace OblaNix.Abstract.CompoundFile
{
    using global::System;
    using global::System.IO;

    /// <summary>
    /// Interface for an OLE Compound file.
    /// Represents an in memory OLE compound file storage
    /// </summary>
    public interface ICompoundFile : IDisposable
    {
        /// <summary>
        /// Commits all changes to this compound file
        /// </summary>
        void Commit();

        /// <summary>
        /// Commits all changes to this compound file
        /// </summary>
        /// <param name="releaseMemory">
        /// Determines whether the unmanaged buffer should be released 
        /// after being rewritten or kept as a cache for next operations.
        /// </param>
        void Commit(bool releaseMemory);

        /// <summary>
        /// Saves the compound file to disk
        /// </summary>
        /// <param name="fileName">The name of the file</param>
        void Save(string fileName);

        /// <summary>
        /// Saves the compound file to a stream
        /// </summary>
        /// <param name="stream">The stream</param>
        void Save(Stream stream);

        /// <summary>
        /// Gets the root storage.
        /// </summary>
        /// <value>
        /// The root storage.
        /// </value>
        ICFStorage RootStorage { get; }
    }
}
