/*
 * Appends log entries to a text file through a background queue: an inner AsyncLoggerFactory
 * supplies the loggers, and its single consumer calls WriteToFile for each entry, one at a time.
 */
using System;
using System.Globalization;
using System.IO;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class AsyncLoggerTextFactory : ILoggerFactory
    {
        private readonly AsyncLoggerFactory _factory;
        private readonly string _logFilePath;

        public AsyncLoggerTextFactory(string logFilePath)
        {
            _logFilePath = logFilePath;
            _factory = new AsyncLoggerFactory(WriteToFile);
        }

        public void WriteToFile(LogMessage message)
        {
            // Opening in append mode per entry closes and flushes each line at once; an open or
            // write failure is caught by the consumer loop, which drops that entry.
            using (var outR = new StreamWriter(_logFilePath, true))
            {
                outR.WriteLine("{0}:{1}:{2}:{3}:{4}", message.Timestamp.ToString(CultureInfo.InvariantCulture), message.LoggerName,
                    message.Severity, message.Message, message.Exception);
            }
        }

        public ILogger CreateForType<T>()
        {
            return _factory.CreateForType<T>();
        }

        public ILogger Create(string name)
        {
            return _factory.Create(name);
        }
    }
}
