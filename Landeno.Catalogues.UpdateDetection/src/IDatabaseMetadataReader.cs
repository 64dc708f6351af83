/*
 * Supplies a database timestamp as a long, which is compared against update indexes.
 */
namespace Landeno.Catalogues.UpdateDetection
{
    public interface IDatabaseMetadataReader
    {
        long GetTimestamp();
    }
}
