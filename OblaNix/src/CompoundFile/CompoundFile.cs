namespace OblaNix.CompoundFile
{
    using System.IO;
    using OblaNix.Abstract.CompoundFile;
    using OpenMcdf;

    /// <summary>
    /// Represents an in memory OLE structured storage
    /// </summary>
    public class CompoundFile : ICompoundFile
    {
        /// <summary>
        /// The wrapped root
        /// </summary>
        private readonly OpenMcdf.CompoundFile _inner;

        /// <summary>
        /// Gets the root storage.
        /// </summary>
        /// <value>
        /// The root storage.
        /// </value>
        public ICFStorage RootStorage { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompoundFile"/> class.
        /// </summary>
        public CompoundFile()
        {
            _inner = new OpenMcdf.CompoundFile();
            // RootStorage is set in every constructor, so it is never null after construction.
            this.LoadRoot();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompoundFile"/> class.
        /// </summary>
        /// <param name="cfsVersion">The CFS version.</param>
        /// <param name="configFlags">The configuration flags.</param>
        public CompoundFile(CFSVersion cfsVersion, CFSConfiguration configFlags)
        {
            _inner = new OpenMcdf.CompoundFile(cfsVersion, configFlags);
            this.LoadRoot();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompoundFile"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public CompoundFile(string fileName)
        {
            _inner = new OpenMcdf.CompoundFile(fileName);
            this.LoadRoot();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompoundFile"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="updateMode">The update mode.</param>
        /// <param name="configParameters">The configuration parameters.</param>
        public CompoundFile(
            string fileName,
            CFSUpdateMode updateMode,
            CFSConfiguration configParameters)
        {
            _inner = new OpenMcdf.CompoundFile(fileName, updateMode, configParameters);
            this.LoadRoot();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompoundFile"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <param name="updateMode">The update mode.</param>
        /// <param name="configParameters">The configuration parameters.</param>
        public CompoundFile(Stream stream, CFSUpdateMode updateMode, CFSConfiguration configParameters)
        {
            _inner = new OpenMcdf.CompoundFile(stream, updateMode, configParameters);
            this.LoadRoot();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompoundFile"/> class.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public CompoundFile(Stream stream)
        {
            _inner = new OpenMcdf.CompoundFile(stream);
            this.LoadRoot();
        }

        /// <summary>
        /// Commits all changes to this compound file
        /// </summary>
        public void Commit() => _inner.Commit();

        /// <summary>
        /// Commits all changes to this compound file
        /// </summary>
        /// <param name="releaseMemory">
        /// Determines whether the unmanaged buffer should be released 
        /// after being rewritten or kept as a cache for next operations.
        /// </param>
        public void Commit(bool releaseMemory) => _inner.Commit(releaseMemory);

        /// <summary>
        /// Saves the compound file to disk
        /// </summary>
        /// <param name="fileName">The name of the file</param>
        public void Save(string fileName) => _inner.Save(fileName);

        /// <summary>
        /// Saves the compound file to a stream
        /// </summary>
        /// <param name="stream">The stream</param>
        public void Save(Stream stream) => _inner.Save(stream);

        /// <summary>
        /// The file that <see cref="Save()"/> writes to
        /// </summary>
        private string _targetFileName;

        /// <summary>
        /// The stream that <see cref="Save()"/> writes to
        /// </summary>
        private Stream _targetStream;

        /// <summary>
        /// Opens a compound file from disk
        /// </summary>
        public static CompoundFile OpenFile(string fileName) => new CompoundFile(fileName);

        /// <summary>
        /// Opens a compound file from a stream
        /// </summary>
        public static CompoundFile OpenStream(Stream stream) => new CompoundFile(stream);

        /// <summary>
        /// Creates an empty compound file that <see cref="Save()"/> writes to the stream
        /// </summary>
        public static CompoundFile Create(Stream stream, Version version) =>
            new CompoundFile(ToCfsVersion(version), CFSConfiguration.Default) { _targetStream = stream };

        /// <summary>
        /// Creates an empty compound file that <see cref="Save()"/> writes to the file
        /// </summary>
        public static CompoundFile Create(string fileName, Version version) =>
            new CompoundFile(ToCfsVersion(version), CFSConfiguration.Default) { _targetFileName = fileName };

        /// <summary>
        /// Saves the compound file to the stream or file it was created for
        /// </summary>
        public void Save()
        {
            if (_targetStream != null)
            {
                Save(_targetStream);
            }
            else
            {
                Save(_targetFileName);
            }
        }

        private static CFSVersion ToCfsVersion(Version version) => version == Version.V4 ? CFSVersion.Ver_4 : CFSVersion.Ver_3;

        /// <summary>
        /// Loads the root.
        /// </summary>
        private void LoadRoot()
        {
            // RootStorage wraps the OpenMcdf root once; the same wrapper is returned on every
            // access.
            RootStorage = new CFStorage(_inner.RootStorage);
        }

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing,
		/// or resetting unmanaged resources.
		/// </summary>
		public void Dispose() => _inner?.Dispose();
    }
}
