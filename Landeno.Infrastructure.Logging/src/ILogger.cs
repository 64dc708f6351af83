/*
 * Defines the logging contract as five levels from Debug to Fatal. Each level takes a plain
 * message, and the "f" variants take a composite format string with arguments. Every level except
 * Info also has overloads that take an exception, alone or with a message. Only Debug has
 * overloads carrying a DebugVerbosity: the text loggers ignore it, and VerbosityFilterLogger uses
 * it to drop detailed messages.
 */
using System;

namespace Landeno.Infrastructure.Logging
{
    public interface ILogger
    {
        string Name { get; }

        void Debug(string msg);

        void Debug(Exception ex);
        void Debug(Exception ex, string msg);

        void Debugf(string format, params object[] items);
        void Debugf(Exception ex, string format, params object[] items);

        /// <summary>
        /// The verbosity says how detailed the message is; whether it is dropped is left to the
        /// implementation.
        /// </summary>
        void Debug(DebugVerbosity verbosity, string msg);

        void Debug(DebugVerbosity verbosity, Exception ex);
        void Debug(DebugVerbosity verbosity, Exception ex, string msg);

        void Debugf(DebugVerbosity verbosity, string format, params object[] items);
        void Debugf(DebugVerbosity verbosity, Exception ex, string format,
            params object[] items);

        void Info(string msg);
        void Infof(string format, params object[] items);

        void Warn(string msg);
        void Warnf(string format, params object[] items);

        void Warn(Exception ex, string msg);
        void Warnf(Exception ex, string format, params object[] items);

        void Error(string msg);
        void Error(Exception ex);
        void Error(Exception ex, string msg);
        void Errorf(string format, params object[] items);
        void Errorf(Exception ex, string format, params object[] items);

        void Fatal(string msg);
        void Fatal(Exception ex);
        void Fatal(Exception ex, string msg);
        void Fatalf(string format, params object[] items);
        void Fatalf(Exception ex, string format, params object[] items);
    }
}
