using System.Collections.Generic;
using System.Linq;

namespace Structure.ULDAccessories.Shared
{
    public static class StructureTypeMapping
    {
        /// <summary>
        /// The information types of the additional texts of an accessory (free texts 12-21 and 26-36),
        /// in the order the texts are written.
        /// </summary>
        public static readonly List<int> AdditionalTextIds = Enumerable.Range(12, 10).Concat(Enumerable.Range(26, 11)).ToList();
    }
}
