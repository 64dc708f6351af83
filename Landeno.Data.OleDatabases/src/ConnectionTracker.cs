using System.Collections.Concurrent;
using System;

namespace Landeno.Data.OleDatabases;

/// <summary>
///     Provides a global registry designed to monitor the open and closed
///     status of database files within the application.<br />
///     This registry can be monitored via events to track and visualize
///     opened databases.
/// </summary>
/// <remarks>
///     Provides a global registry of all opened database instances. Allows
///     application to monitor and display opened databases in UI, such as
///     on an indicator LED.
/// </remarks>
public static class ConnectionTracker
{
    /// <summary>
    ///     Thread-safe dictionary that provides a thread-safe registry of
    ///     opened databases by filename.
    /// </summary>
    public static readonly ConcurrentDictionary<string, int> OpenedConnections = new();

    /// <summary>
    ///     Occurs when a database connection is opened, providing information
    ///     about the opened connection.
    /// </summary>
    public static event EventHandler<ConnectionEventArgs>? ConnectionOpened;

    /// <summary>
    ///     Occurs when a database connection is closed, providing information
    ///     about the closed connection.
    /// </summary>
    public static event EventHandler<ConnectionEventArgs>? ConnectionClosed;

    /// <summary>
    /// Decrements the count for the file and never lets it fall below zero. A path not seen before
    /// is added with a count of zero. A closed event is raised even when the count was already
    /// zero. Null or empty paths are ignored without an event.
    /// </summary>
    public static void Close(string filePath)
    {
        if (string.IsNullOrEmpty(filePath)) return;
        // The returned value is the count this call stored. Another thread may change it before
        // the handlers run.
        var currentCount = OpenedConnections.AddOrUpdate(filePath, 0, (_, count) => Math.Max(0, count - 1));
        ConnectionClosed?.Invoke(null, new ConnectionEventArgs(filePath, currentCount));
    }

    /// <summary>
    ///     Invoked when the database connection is opened. This event
    ///     informs subscribers of new opened connections and the number
    ///     of currently active connections for each database file.
    /// </summary>
    public static void Open(string filePath)
    {
        if (string.IsNullOrEmpty(filePath)) return;
        // The first open of a path stores 1. Later opens add one to the stored count. Handlers run
        // on the calling thread with a null sender.
        var currentCount = OpenedConnections.AddOrUpdate(filePath, 1, (_, count) => count + 1);
        ConnectionOpened?.Invoke(null, new ConnectionEventArgs(filePath, currentCount));
    }
}
