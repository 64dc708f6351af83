/*
 * Event data that ConnectionTracker raises when a database file is opened or closed, carrying the
 * path and its updated open count.
 */
namespace Landeno.Data.OleDatabases;

public class ConnectionEventArgs(string filePath, int currentCount)
{
    public string FilePath { get; } = filePath;
    /// <summary>
    /// Count after the change: at least 1 on open, never below 0 on close.
    /// </summary>
    public int CurrentCount { get; } = currentCount;
}
