using System;
using System.Collections.Generic;
using System.Linq;

namespace Structure.ULDAccessories.ULDModifications
{
    /// <summary>What a combination of accessories changes in a luminaire: the node it refers to and the files that replace its own (e.g. an LDC).</summary>
    [Serializable]
    public class ULDModification
    {
        public int Id { get; set; }

        public int ReferenceNodeId { get; set; }

        public List<int> FileIds { get; set; }

        public ULDModification()
        {
        }

        public ULDModification(Modification modification, Func<IEnumerable<File>, List<int>> fileStorageCallback)
        {
            Id = modification.ID;
            ReferenceNodeId = modification.ReferenceNodeId;
            FileIds = fileStorageCallback(modification.Files.ToList());
        }
    }
}
