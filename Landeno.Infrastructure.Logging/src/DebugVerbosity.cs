/*
 * Ranks debug detail from Significant to Chatty; VerbosityFilterLogger compares by this order.
 */
namespace Landeno.Infrastructure.Logging
{
    public enum DebugVerbosity
    {
        Significant,
        Normal,
        Chatty
    }
}
