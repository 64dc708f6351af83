/*
 * Carries two settable string properties for case dimensions; setting one never updates the other.
 */
namespace Landeno.PlugInComponents.Model
{
    public class LuminaireCase
    {
        public string DimensionsInMeters { get; set; }

        public string DimensionsInMilliMeters { get; set; }
    }
}
