using Structure;
using StructureEnums;
using Landeno.Infrastructure.Logging;
using SearchTableWorksEnums;
using SearchTableWorksModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SearchTableWorks
{
    /// <summary>
    /// A manager class to create a project's search table to be used for SPRINT
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    public partial class SearchTableManager : IDisposable
    {
        #region privates
        /// <summary>
        /// Gets the total load of a lamp.
        /// </summary>
        /// <param name="lamp">Current lamp</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">
        /// lamp
        /// or
        /// dba
        /// </exception>
        /// <exception cref="InvalidDataException">
        /// Lamp object for absolute photometries must not be re-used.
        /// or
        /// Malformed equipment structure found: No parent geometric combination for equipment found.
        /// or
        /// Malformed equipment structure found: Insufficient geometry count in equipment structure.
        /// </exception>
        private double GetEquipmentTotalLoad(LampGeometry lamp)
        {
            if (lamp == null)
            {
                throw new ArgumentNullException(nameof(lamp));
            }

            if (_dba == null)
            {
                throw new ArgumentNullException("dba");
            }

            // The lamp must have exactly two top nodes. One of them has to be the geometric
            // combination, so a lamp that sits under more parents is rejected.
            var nodes = _dba.GetTopNodes(lamp.ID, false);

            if (nodes.Count != 2)
            {
                throw new InvalidDataException("Lamp object for absolute photometries must not be re-used.");
            }

            // If the first node is not the combination, the second one is taken. The check below
            // still rejects the case where neither node is.
            var combinationNode = nodes[0].Type == NodeTypes.GeometricCombination ? nodes[0] : nodes[1];

            if (combinationNode.Type != NodeTypes.GeometricCombination)
            {
                throw new InvalidDataException(
                    "Malformed equipment structure found: No parent geometric combination for equipment found.");
            }

            var subNodes = _dba.GetSubNodes(combinationNode.Id, false);

            // The combination must hold exactly two geometries, the lamp and its reflector, so the
            // other node can be picked out without a search.
            if (subNodes.Count != 2)
            {
                throw new InvalidDataException(
                    "Malformed equipment structure found: Insufficient geometry count in equipment structure.");
            }

            // Whichever sub-node is not the lamp is the reflector. If neither id matches the lamp,
            // subNodes[0] is taken.
            var reflectorNodeId = subNodes[0].Id == lamp.ID ? subNodes[1].Id : subNodes[0].Id;

            var reflectorGeometry = _dba.GetEquipmentGeometry(reflectorNodeId, 0, false);

            // The total load is read from the reflector's geometry, not from the lamp itself.
            return reflectorGeometry.TotalLoad;
        }

        /// <summary>
        /// Creates a group search entry with LampId set
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="part">The product part.</param>
        /// <param name="searchCategory">The searchCategory.</param>
        /// <param name="langIds">The language ids.</param>
        /// <param name="articleId">The article id.</param>
        /// <param name="lampId">The lamp id.</param>
        /// <param name="entries">The entries.</param>
        private void AddGroupEntryLampId(Group group, ProductParts part, SearchCategories searchCategory, IEnumerable<int> langIds, int articleId, int lampId, ref List<SearchTableEntry> entries)
        {
            // The method does nothing for any category other than GeometryLamp.
            if (searchCategory == SearchCategories.GeometryLamp)
            {
                SearchTableEntry entry;
                foreach (var lang in langIds)
                {
                    // The lamp id is passed as int? so that the valueRelatedDependency overload is
                    // chosen. Because of this the entry keeps lampId, not group.ID, as its related
                    // dependency.
                    entry = new SearchTableEntry(articleId, lang, part, searchCategory, (int?)lampId, group.ID);

                    // Entries are compared by value through SearchTableEntry.Equals. This lookup
                    // is linear in the list, so each language adds a scan over all existing
                    // entries.
                    if (!entries.Contains(entry))
                    {
                        entries.Add(entry);
                    }                    
                }
            }
        }
        #endregion
    }
}
