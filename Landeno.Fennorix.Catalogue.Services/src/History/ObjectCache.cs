using System;
using System.Collections.Generic;
using System.Linq;

namespace Landeno.Fennorix.Catalogue.Services.History
{
    ///<summary>
    ///Defines the caching strategy.
    ///</summary>
    internal enum CacheStrategy
    {
        /// <summary>
        /// First in first out.
        /// </summary>
        FirstInFirstOut = 1,
        /// <summary>
        ///  Last in first out.
        /// </summary>
        LastInFirstOut = 0,
        /// <summary>
        /// Last recent used.
        /// </summary>
        LastRecentUsed = 2,
        /// <summary>
        /// Last frequently used.
        /// </summary>
        LastFrequentlyUsed = 3,
        /// <summary>
        /// Random order.
        /// </summary>
        Random = 4
    }

    ///<summary>
    ///Fast, easy and expandable memory cache. Cache any object for later use.
    ///</summary>
    internal class ObjectCache<T>
    {
        ///<summary>
        ///Cache item. Hold cached object.
        ///</summary>
        [Serializable]
        private class CacheObjectItem
        {
            /// <summary>
            /// Content of object
            /// </summary>
            public T Content { get; set; }

            /// <summary>
            /// Added time to cache
            /// </summary>
            public DateTime Added { get; set; }

            /// <summary>
            /// Last access time.
            /// </summary>
            public DateTime LastAccess { get; set; }

            /// <summary>
            ///  Last frequently usage count.
            /// </summary>
            public long AccessCount { get; set; }

            /// <summary>
            /// Cache key
            /// </summary>
            public string Key { get; set; }
        }

        /// <summary>
        /// Key to item; this is the authoritative set of cached keys.
        /// </summary>
        private Dictionary<string, CacheObjectItem> _content = new Dictionary<string, CacheObjectItem>();
        /// <summary>
        /// Insertion order. FirstInFirstOut and LastInFirstOut evict from its ends, and Random
        /// picks from it.
        /// </summary>
        private IList<string> _keys = new List<string>();
        /// <summary>
        /// Access order. Each Add and GetItem moves the key to the end, so the first entry is the
        /// least recently touched.
        /// </summary>
        private IList<string> _deletionOrder = new List<string>();
        /// <summary>
        /// Never assigned here, so it keeps the default value 0, which is LastInFirstOut.
        /// </summary>
        private CacheStrategy _cacheStrategy;
        /// <summary>
        /// -1 and 0 mean unlimited; only positive values bound the cache.
        /// </summary>
        private long _limit = -1;

        public long Limit
        {
            get
            {
                return _limit;
            }
            set
            {
                _limit = value;
                // Lowering the limit evicts at once until the count fits, e.g. 25 items with a
                // limit of 20 evicts 5.
                if (_limit > 0 && _limit < _content.Count)
                {
                    while (_content.Count > Limit)
                    {
                        RemoveLastUsedItem();
                    }
                }
            }
        }

        ///<summary>
        ///Removes all items in the cache
        ///</summary>
        public void Clear()
        {
            _content.Clear();
            _deletionOrder.Clear();
            _keys.Clear();
        }

        ///<summary>
        ///Caches any object for later use.
        ///</summary>
        ///<param name="key">The key to be used as reference.</param>
        ///<param name="content">Any object that will be cached.</param>
        public void Add(string key, T content)
        {
            // Duplicate keys are ignored; the existing content stays and is not refreshed.
            if (_content.ContainsKey(key)) return;
            var cacheObj = new CacheObjectItem
            {
                Content = content,
                Key = key,
                Added = DateTime.UtcNow
            };

            if (Limit > 0 && _content.Count > Limit) return;

            // Evicts one entry before inserting, so the count stays within the limit.
            if (Limit > 0 && (_content.Count + 1) > Limit)
            {
                RemoveLastUsedItem();
            }

            _content.Add(key, cacheObj);

            // Removed first so that the key appears only once in the access order.
            _deletionOrder.Remove(key);
            _deletionOrder.Add(key);
            _keys.Add(key);
        }

        ///<summary>
        ///Caches any object for later use.
        ///</summary>
        ///<param name="key">The key to be used as reference.</param>
        ///<param name="content">Any object that will be cached.</param>
        public void Add(int key, T content)
        {
            // Int keys share the string key space: Add(5, x) and Add("5", x) address the same
            // entry.
            Add(key.ToString(), content);
        }

        ///<summary>
        ///Internal housekeeping function. This function removes last used item from the Cache according to cache strategy.To code your own strategy you just pick the last item from the collection. This method is only called when the max cache size has been reached and it is time to free up some space.
        ///</summary>
        private void RemoveLastUsedItem()
        {
            if (_cacheStrategy == CacheStrategy.LastRecentUsed)
            {
                string item = null;
                if (_deletionOrder.Any())
                {
                    item = _deletionOrder.First();
                }

                if (string.IsNullOrEmpty(item))
                {
                    Remove(item);
                }
            }
            // Least frequently used: picks the smallest AccessCount, and on ties the first key
            // enumerated. New items start at 0.
            if (_cacheStrategy == CacheStrategy.LastFrequentlyUsed)
            {
                string item = null;
                var frequency = long.MaxValue;
                foreach (var key in _content.Keys)
                {
                    if (_content[key].AccessCount < frequency)
                    {
                        item = key;
                        frequency = _content[key].AccessCount;
                    }
                }

                if (!string.IsNullOrEmpty(item))
                {
                    Remove(item);
                }
            }


            // The oldest inserted key goes first.
            if (_cacheStrategy == CacheStrategy.FirstInFirstOut && _keys.Count > 0)
            {
                _deletionOrder.Remove(_keys.First());
                Remove(_keys.First());
            }


            // The newest inserted key goes first. With a limit of 20, adding a 21st item evicts
            // the 20th.
            if (_cacheStrategy == CacheStrategy.LastInFirstOut && _keys.Count > 0)
            {
                _deletionOrder.Remove(_keys.Last());
                Remove(_keys.Last());
            }


            if (_cacheStrategy == CacheStrategy.Random)
            {
                var ran = new Random(DateTime.Now.Millisecond);
                this.Remove(_keys[ran.Next(_keys.Count)]);
            }
        }

        ///<summary>
        ///Removes specific item from the cache by it's key
        ///</summary>
        ///<param name="key"> Unique key to identify the cache.</param>
        public void Remove(string key)
        {
            // Removing an absent key leaves all three collections unchanged.
            _content.Remove(key);
            _deletionOrder.Remove(key);
            _keys.Remove(key);
        }

        ///<summary>
        ///Returns cached content.
        ///</summary>
        ///<param name="key"> Unique key to identify the cache.</param>
        public object GetItem(string key)
        {
            // Throws KeyNotFoundException for a missing key, so check ContainsKey first. Each read
            // updates the recency and count that eviction uses.
            _content[key].LastAccess = DateTime.UtcNow;
            _deletionOrder.Remove(key);
            _deletionOrder.Add(key);

            _content[key].AccessCount = _content[key].AccessCount + 1;
            return _content[key].Content;
        }

        ///<summary>
        ///Returns cached content.
        ///</summary>
        public object GetItem(int ikey)
        {
            var key = ikey.ToString();
            return GetItem(key);
        }

        ///<summary>
        ///Checks if item with specific key exists in the cache.
        ///</summary>
        ///<param name="key"> Unique key to identify the cache.</param>
        public bool ContainsKey(string key)
        {
            return _content.ContainsKey(key);
        }

        ///<summary>
        ///Checks if item with specific key exists in the cache.
        ///</summary>
        public bool ContainsKey(int ikey)
        {
            var key = ikey.ToString();
            return _content.ContainsKey(key);
        }

        ///<summary>
        ///Gets count of currently cached items.
        ///</summary>
        public int ItemCount
        {
            get { return _content.Count; }
        }
    }
}
