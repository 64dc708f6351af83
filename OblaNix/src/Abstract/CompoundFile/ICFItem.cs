namespace OblaNix.Abstract.CompoundFile
{
    using global::System;

    /// <summary>
    /// Represents an element in a structured storage physical file
    /// </summary>
    public interface ICFItem
    {
        /// <summary>
        /// Gets the name of this <see cref="ICFItem"/>
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the Class Id of this <see cref="ICFItem"/>
        /// </summary>
        Guid Clsid { get; set; }

        /// <summary>
        /// Gets this item as a stream, or <c>null</c> if it is a storage
        /// </summary>
        ICFStream AsStream { get; }

        /// <summary>
        /// Gets this item as a storage, or <c>null</c> if it is a stream
        /// </summary>
        ICFStorage AsStorage { get; }
    }
}
