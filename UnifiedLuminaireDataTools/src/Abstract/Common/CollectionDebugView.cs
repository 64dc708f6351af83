namespace UnifiedLuminaireDataTools.Abstract.Common
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// Provides a debugger type proxy for displaying the elements of a custom collection in Visual Studio.
    /// </summary>
    /// <typeparam name="T">The element type of the collection.</typeparam>
    internal sealed class CollectionDebugView<T>
    {
        private readonly ICollection<T> _collection;

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionDebugView{T}"/> class.
        /// </summary>
        /// <param name="collection">The collection to display in the debugger.</param>
        /// <exception cref="ArgumentNullException">Thrown when collection is null.</exception>
        public CollectionDebugView(ICollection<T> collection)
        {
            // Fails at construction so Items never reads from a null collection.
            ArgumentNullException.ThrowIfNull(collection);
            _collection = collection;
        }

        /// <summary>
        /// Gets the items of the collection for display in the debugger.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public T[] Items
        {
            get
            {
                // Each read copies into a new array sized from Count, so the debugger sees a
                // snapshot; an empty collection gives an empty array.
                T[] items = new T[this._collection.Count];
                this._collection.CopyTo(items, 0);
                return items;
            }
        }
    }
}
