/*
 * Classifies an update as database, catalogue, or none.
 */
namespace Landeno.Catalogues.UpdateDetection;

public enum UpdateType
{
    Database,
    Catalogue,
    None
}
