namespace OblaNix.Abstract.CompoundFile
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;

    /// <summary>
    /// Represents a storage in an OLE compound structured storage file.
    /// </summary>
    public interface ICFStorage : ICFItem
    {
        /// <summary>
        /// Gets the items of this storage.
        /// </summary>
        IEnumerable<ICFItem> GetItems(bool recursion = false);

        /// <summary>
        /// Visits the entries safely.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="recursion">The recursion.</param>
        void VisitEntriesSafe(Action<ICFItem> action, bool recursion = false);

        /// <summary>
        /// Deletes an item if it exists
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        void DeleteSafely(string itemName);

        /// <summary>
        /// Get or adds an in memory stream to this storage.
        /// </summary>
        /// <param name="itemName">The item name of the stream.</param>
        /// <returns>A <see cref="Stream"/></returns>
        Stream GetOrAddStream(string itemName);

        /// <summary>
        /// Gets or adds a storage .
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        /// <returns>A <see cref="ICFStorage"/></returns>
        ICFStorage GetOrAddStorage(string itemName);

        /// <summary>
        /// Gets a stream with a specified name.
        /// </summary>
        /// <param name="streamName">Name of the stream.</param>
        /// <returns>A <see cref="ICFStream"/></returns>
        ICFStream GetStream(string streamName);

        /// <summary>
        /// Gets the storage from a given name.
        /// </summary>
        /// <param name="storageName">Name of the storage.</param>
        /// <returns>A <see cref="ICFStorage"/></returns>
        ICFStorage GetStorage(string storageName);

        /// <summary>
        /// Checks if a storage exists
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="storage">The storage.</param>
        bool TryGetStorage(string name, out ICFStorage storage);

        /// <summary>
        /// Checks if a stream exists
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="stream">The stream.</param>
        bool TryGetStream(string name, out ICFStream stream);

        /// <summary>
        /// Creates a new, empty storage, replacing an item of the same name.
        /// </summary>
        ICFStorage CreateStorage(string name);

        /// <summary>
        /// Creates a new, empty stream, replacing an item of the same name.
        /// </summary>
        ICFStream CreateStream(string name);

        /// <summary>
        /// Checks whether this storage holds no items.
        /// </summary>
        bool IsEmpty();
    }
}
