/*
 * Two plain settable holders, each pairing an integer CombiId with one Structure object: an
 * Accessory or a Modification.
 */
using Structure;

namespace SearchTableWorks.Model
{
    public class AccessoryAndCombiId
    {
        public int CombiId { get; set; }
        public Accessory Accessory { get; set; }
    }

    public class ModificationAndCombiId
    {
        public int CombiId { get; set; }
        public Modification Modification { get; set; }
    }

}
