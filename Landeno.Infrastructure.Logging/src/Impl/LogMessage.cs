/*
 * Holds one queued entry from AsyncLogger until the consumer callback reads it; Exception may be
 * null.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class LogMessage
    {
        public DateTime Timestamp { get; set; }
        public string LoggerName { get; set; }
        public string Message { get; set; }
        public Exception Exception { get; set; }
        public LogSeverity Severity { get; set; }
    }
}
