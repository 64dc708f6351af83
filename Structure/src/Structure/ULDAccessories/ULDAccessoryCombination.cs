using System;
using System.Collections.Generic;

namespace Structure.ULDAccessories
{
    /// <summary>A combination of accessories that can be chosen together (ids of ULDAccessory).</summary>
    [Serializable]
    public class ULDAccessoryCombination
    {
        public int Id { get; set; }

        public List<int> AccessoryIds { get; set; } = new List<int>();
    }
}
