/*
 * Supplies the mode tags the text loggers print, taken from each member's name.
 */
namespace Landeno.Infrastructure.Logging
{
    public enum LogLevel
    {
        Fatal,
        Error,
        Warn,
        Info,
        Debug
    }
}
