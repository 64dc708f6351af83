/*
 * Event data carrying a single line of log text.
 */
using System;

namespace PhotometryExport
{
    public class LogEventArgs : EventArgs
    {
        public string LogLine { get; set; }
    }
}
