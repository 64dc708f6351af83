/*
 * Lists five cache strategy values, implicitly numbered 0 to 4 in declaration order.
 */
namespace Landeno.Fennorix.Catalogue.Services.History
{
    public enum CacheStrategy
    {
        FirstInLastOut,
        FirstInFirstOut,
        LastRecentUsed,
        LastFrequentlyUsed,
        Random
    }
}
