/*
 * Single static, thread-safe map from integer keys to parameterless callbacks, shared across the
 * process.
 */
using System;
using System.Collections.Concurrent;

namespace Structure.ULDAccessories
{
    public static class LazyULDAccessories
    {
        public static readonly ConcurrentDictionary<int, Action > CallBacks = new ConcurrentDictionary<int, Action>();
    }
}
