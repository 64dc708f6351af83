/*
 * Starts one background task that drains a shared queue and hands each entry to the supplied
 * callback, one at a time in arrival order. Every logger it creates shares that queue and gets
 * LogSeverity.Debug as its threshold, so callers never wait for the callback.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Landeno.Infrastructure.Logging.Impl
{
    internal class AsyncLoggerFactory : ILoggerFactory
    {
        private readonly BlockingCollection<LogMessage> _pendingLogs;

        public AsyncLoggerFactory(Action<LogMessage> callback)
        {
            _pendingLogs = new BlockingCollection<LogMessage>();
            var t = new Task(() =>
            {
                foreach (var log in _pendingLogs.GetConsumingEnumerable())
                {
                    try
                    {
                        // This task makes the only calls the factory issues to the callback, so
                        // the callback is not run concurrently from here.
                        callback.Invoke(log);
                    }
                    catch (Exception)
                    {
                        // A failed write drops only this message; the consumer keeps draining the queue.
                    }
                }
            });
            t.Start();
        }

        public ILogger CreateForType<T>()
        {
            return Create(typeof(T).Name);
        }

        public ILogger Create(string name)
        {
            return new AsyncLogger(name, LogSeverity.Debug, _pendingLogs);
        }
    }
}
