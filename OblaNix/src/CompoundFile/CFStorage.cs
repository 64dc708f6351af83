namespace OblaNix.CompoundFile
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using OblaNix.Abstract.CompoundFile;
    using OblaNix.Constants;
    using OpenMcdf.Extensions;

    /// <summary>
    /// Represents an in memory OLE compound structured storage
    /// </summary>
    public class CFStorage : CFItem, ICFStorage
    {
        /// <summary>
        /// The wrapped item
        /// </summary>
        private readonly OpenMcdf.CFStorage _inner;

        /// <summary>
        /// Initializes a new instance of the <see cref="CFStorage"/> class.
        /// </summary>
        /// <param name="inner">The inner item to be wrapped</param>
        public CFStorage(OpenMcdf.CFStorage inner)
            : base(inner) => _inner = inner;

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="recursion">The recursion.</param>
        /// <returns>A list of <see cref="ICFItem" />.</returns>
        public IEnumerable<ICFItem> GetItems(bool recursion = false)
        {
            // Each visit creates new wrapper objects, so the set never merges duplicates by
            // reference and only keeps the order the entries were visited in.
            var items = new HashSet<ICFItem>();
            _inner.VisitEntries(item => this.AddToList(item, items), recursion);
            return items;
        }

		/// <summary>
		/// Visiting entries is needed to modify the structure of the compound 
		/// file (adding/removing items or recursively visiting entries).
		/// This method copies item references in a list and
		/// allows to update items without breaking iterations. 
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="recursion">The recursion.</param>
		public void VisitEntriesSafe(Action<ICFItem> action, bool recursion = false)
		{
			// Wrappers are collected before any action runs, so the action can add or delete
			// entries without changing the OpenMcdf tree during its own traversal.
			var items = new HashSet<ICFItem>();
			_inner.VisitEntries(item => this.AddToList(item, items), recursion);

			foreach (var item in items)
			{
				action(item);
			}
		}

        /// <summary>
        /// Adds an item to a list
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="items">A hashset that contains all items</param>
        /// <exception cref="NotImplementedException">Thrown if an unexpected object is encountered</exception>
        private void AddToList(OpenMcdf.CFItem item, HashSet<ICFItem> items)
        {
            if (item.IsStorage)
            {
                items.Add(new CFStorage(item as OpenMcdf.CFStorage));
            }
            else if (item.IsStream)
            {
                items.Add(new CFStream(item as OpenMcdf.CFStream));
            }
            else
            {
                // Only storages and streams are expected; any other entry kind stops the whole
                // visit.
                throw new NotImplementedException(ConstantValues.CFWrapperIncompleteMessage);
            }
        }

        /// <summary>
        /// Deletes an item if it exists
        /// </summary>
        /// <param name="itemName">The name of the item</param>
        public void DeleteSafely(string itemName)
        {
            // Checking first avoids the exception that Delete raises for a missing name; a missing
            // item is silently ignored.
            if (_inner.TryGetStorage(itemName, out _) || _inner.TryGetStream(itemName, out _))
            {
                _inner.Delete(itemName);
            }
        }

        /// <summary>
        /// Gets or adds a stream
        /// </summary>
        /// <param name="itemName">The name of the item</param>
        public Stream GetOrAddStream(string itemName)
        {
            if (!_inner.TryGetStream(itemName, out var inner))
            {
                inner = _inner.AddStream(itemName);
            }

            // The returned Stream writes straight into the compound file stream, unlike
            // CFStream.AsStreamCopy.
            return inner.AsIOStream();
        }

        /// <summary>
        /// Gets or adds a storage
        /// </summary>
        /// <param name="itemName">The name of the item</param>
        public ICFStorage GetOrAddStorage(string itemName)
        {
            if (!_inner.TryGetStorage(itemName, out var inner))
            {
                inner = _inner.AddStorage(itemName);
            }

            return new CFStorage(inner);
        }

        /// <summary>
        /// Gets a stream from a given name
        /// </summary>
        /// <param name="streamName">The name of the stream</param>
        public ICFStream GetStream(string streamName) => new CFStream(_inner.GetStream(streamName));

        /// <summary>
        /// Gets a storage from a given name
        /// </summary>
        /// <param name="storageName">The name of the storage</param>
        public ICFStorage GetStorage(string storageName) => new CFStorage(_inner.GetStorage(storageName));

        /// <summary>
        /// Checks if a storage exists
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="storage">The result</param>
        public bool TryGetStorage(string name, out ICFStorage storage)
        {
            var res = _inner.TryGetStorage(name, out var inner);
            // The wrapper is built even when the lookup fails, so callers must check the return
            // value before using storage.
            storage = new CFStorage(inner);
            return res;
        }

        /// <summary>
        /// Checks if a stream exists
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="stream">The result</param>
        public bool TryGetStream(string name, out ICFStream stream)
        {
            var res = _inner.TryGetStream(name, out var inner);
            // The wrapper is built even when the lookup fails, so callers must check the return
            // value before using stream.
            stream = new CFStream(inner);
            return res;
        }

        /// <summary>
        /// Creates a new, empty storage, replacing an item of the same name.
        /// </summary>
        public ICFStorage CreateStorage(string name)
        {
            DeleteSafely(name);
            return new CFStorage(_inner.AddStorage(name));
        }

        /// <summary>
        /// Creates a new, empty stream, replacing an item of the same name.
        /// </summary>
        public ICFStream CreateStream(string name)
        {
            DeleteSafely(name);
            return new CFStream(_inner.AddStream(name));
        }

        /// <summary>
        /// Checks whether this storage holds no items.
        /// </summary>
        public bool IsEmpty() => !GetItems().Any();
    }
}
