using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure
{
    /// <summary>
    /// The catalogue caches of DBA: keeps values up to a limit of entries (0: no limit) and, past it,
    /// removes one by the cache strategy.
    /// </summary>
    internal class ObjectCache<TKey, TValue>
    {
        private class Entry
        {
            public TValue Value;
            public long Added;
            public long Used;
            public long Uses;
        }

        private readonly Dictionary<TKey, Entry> _entries = new Dictionary<TKey, Entry>();
        private readonly Random _random = new Random();
        private long _clock;

        public bool TryGet(TKey key, out TValue value)
        {
            lock (_entries)
            {
                if (_entries.TryGetValue(key, out var entry))
                {
                    entry.Used = ++_clock;
                    entry.Uses++;
                    value = entry.Value;
                    return true;
                }

                value = default;
                return false;
            }
        }

        public void Add(TKey key, TValue value, long limit, DBA.CacheStrategy strategy)
        {
            lock (_entries)
            {
                if (limit > 0 && !_entries.ContainsKey(key) && _entries.Count >= limit)
                    _entries.Remove(Victim(strategy));
                _entries[key] = new Entry { Value = value, Added = ++_clock, Used = _clock, Uses = 1 };
            }
        }

        public void Clear()
        {
            lock (_entries)
                _entries.Clear();
        }

        public int Count
        {
            get { lock (_entries) return _entries.Count; }
        }

        private TKey Victim(DBA.CacheStrategy strategy)
        {
            switch (strategy)
            {
                case DBA.CacheStrategy.LastInFirstOut:
                    return _entries.OrderByDescending(e => e.Value.Added).First().Key;
                case DBA.CacheStrategy.LastRecentUsed:
                    return _entries.OrderBy(e => e.Value.Used).First().Key;
                case DBA.CacheStrategy.LastFrequentlyUsed:
                    return _entries.OrderBy(e => e.Value.Uses).ThenBy(e => e.Value.Used).First().Key;
                case DBA.CacheStrategy.Random:
                    return _entries.Keys.ElementAt(_random.Next(_entries.Count));
                default:
                    return _entries.OrderBy(e => e.Value.Added).First().Key;
            }
        }
    }
}
