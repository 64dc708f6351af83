using Structure;
using System.Collections.Generic;

namespace SearchTableWorks.StructureReaders
{
    /// <summary>
    /// Extends SearchTableWorks Importer which reads a specific kind of Structure Equipment
    /// </summary>
    public interface IEquipmentReader
    {
        /// <summary>
        /// Search Table entries for inclusion
        /// </summary>
        bool AddEntries(
            SearchTableWorksEnums.ProductParts productPart,
            SearchTableWorksEnums.SearchCategories searchCategory,
            IEnumerable<int> langIds,
            ref List<SearchTableEntry> entries,
            Article art,
            Equipment equipment,
            DBA structDba);
    }
}
