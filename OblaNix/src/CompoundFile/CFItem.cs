namespace OblaNix.CompoundFile
{
    using System;
    using OblaNix.Abstract.CompoundFile;

    /// <summary>
    /// Represents an item in an OLE Compound Structured Storage file
    /// </summary>
    public abstract class CFItem : ICFItem
    {
        /// <summary>
        /// The wrapped item
        /// </summary>
        private readonly OpenMcdf.CFItem _inner;

        /// <summary>
        /// Gets the name
        /// </summary>
        public string Name => _inner.Name;

        /// <summary>
        /// Gets or sets the Class Id of this <see cref="CFItem" />
        /// </summary>
        public Guid Clsid
        {
            // The wrapper holds no state of its own, so the Clsid is read and written straight on
            // the OpenMcdf item.
            get => _inner.CLSID;
            set => _inner.CLSID = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CFItem" /> class.
        /// </summary>
        /// <param name="inner">The inner item to be wrapped</param>
        public CFItem(OpenMcdf.CFItem inner) => _inner = inner;

        /// <summary>
        /// Gets this item as a stream, or <c>null</c> if it is a storage
        /// </summary>
        public ICFStream AsStream => this as ICFStream;

        /// <summary>
        /// Gets this item as a storage, or <c>null</c> if it is a stream
        /// </summary>
        public ICFStorage AsStorage => this as ICFStorage;
    }
}
