/*
 * Keeps a key-value cache guarded by a lock on its dictionary, stamping each insert with a rising
 * counter so Add can evict the earliest-added entry at the limit; TryGet does not renew stamps.
 */
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// The catalogue caches of DBA: keeps values up to a limit of entries (0: no limit) and, past it,
    /// removes the oldest.
    /// </summary>
    internal class ObjectCache<TKey, TValue>
    {
        private class Entry
        {
            public TValue Value;
            public long Added;
        }

        private readonly Dictionary<TKey, Entry> _entries = new Dictionary<TKey, Entry>();
        private long _clock;

        public bool TryGet(TKey key, out TValue value)
        {
            lock (_entries)
            {
                if (_entries.TryGetValue(key, out var entry))
                {
                    value = entry.Value;
                    return true;
                }

                value = default;
                return false;
            }
        }

        public void Add(TKey key, TValue value, long limit)
        {
            lock (_entries)
            {
                // Evicts only for a new key at a positive limit: with limit 2 holding A(1) and
                // B(2), adding C removes A. Replacing an existing key evicts nothing but restamps
                // it.
                if (limit > 0 && !_entries.ContainsKey(key) && _entries.Count >= limit)
                    _entries.Remove(_entries.OrderBy(e => e.Value.Added).First().Key);
                _entries[key] = new Entry { Value = value, Added = ++_clock };
            }
        }
    }
}
