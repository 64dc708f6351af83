/*
 * Backs the undo and redo history with two keyed ObjectCache instances, one per direction. Each
 * cache is addressed by a running integer index that acts as a stack pointer: adding
 * pre-increments the index and stores the item under it, and taking removes the entry under it and
 * steps the index down. Clearing a cache also resets its index to zero, so keys start again at 1.
 */
namespace Landeno.Fennorix.Catalogue.Services.History
{
    /// <summary>
    /// ObjectCache-Technologie
    /// in den UndoZyklus eingebettet
    /// </summary>
    public class ObjectCacheHolder : ObjectCacheHolder<IUndoable>
    {
    }

    public class ObjectCacheHolder<T> : IHolder<T> where T : IUndoable
    {
        private readonly ObjectCache<T> _undoCache = new ObjectCache<T>();
        private readonly ObjectCache<T> _redoCache = new ObjectCache<T>();
        private int _undoIndex;
        private int _redoIndex;

        public ObjectCacheHolder()
        {
            // Each cache keeps at most 20 entries. Beyond that, ObjectCache evicts by its own
            // strategy field, which this holder never sets.
            _undoCache.Limit = 20;
            _redoCache.Limit = 20;
        }

        public void ClearUndoCache()
        {
            _undoCache.Clear();
            _undoIndex = 0;
        }

        public void ClearRedoCache()
        {
            _redoCache.Clear();
            _redoIndex = 0;
        }

        public void AddToUndoCache(T item)
        {
            _undoCache.Add(++_undoIndex, item);
        }

        public void AddToRedoCache(T item)
        {
            _redoCache.Add(++_redoIndex, item);
        }

        public T GetFromUndoCache()
        {
            // Discards the entry at the top index and returns the one below it, which stays
            // cached. With keys 1 to 3, key 3 is removed, the index becomes 2 and key 2 is
            // returned.
            _undoCache.Remove(_undoIndex.ToString());
            return (T) _undoCache.GetItem(--_undoIndex);
        }

        public T GetFromRedoCache()
        {
            var item = (T) _redoCache.GetItem(_redoIndex);
            _redoCache.Remove(_redoIndex--.ToString());
            return item;
        }

        public int RedoCacheCount()
        {
            return _redoIndex;
        }

        public int UndoCacheCount()
        {
            // Index minus one, so the lowest stored entry is never counted. An empty cache gives
            // -1.
            return _undoIndex - 1;
        }
    }
}
