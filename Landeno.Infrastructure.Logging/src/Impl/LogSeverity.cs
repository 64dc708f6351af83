/*
 * Ranks log severity in ascending order, from Debug up to Fatal.
 */
namespace Landeno.Infrastructure.Logging.Impl
{
    public enum LogSeverity
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }
}
