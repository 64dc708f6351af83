/*
 * Builds search table entries for equipment with absolute photometry, replacing three hooks of
 * ConventionalEquipmentReader. Power comes from the equipment's total load rounded to two
 * decimals. Lamp names come from the single lamp such equipment must hold, which
 * GetAbsoluteDummyLamp fetches and checks. Every hook adds one entry per requested language,
 * tagged with the article ID and the equipment ID.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Landeno.Data.OleDatabases;
using SearchTableWorks.Model;
using Structure;
using StructureEnums;
using SearchTableWorksEnums;
using Convert = System.Convert;

namespace SearchTableWorks.StructureReaders
{
    using System;
    using System.Collections.Generic;
    using Structure;
    using SearchTableWorksEnums;
    using SearchTableWorks.Model;

    public class AbsolutePhotometryEquipmentReader : ConventionalEquipmentReader
    {
        protected override void AddPower(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId, DBA structDba)
        {
            foreach (int langId in langIds)
            {
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, Math.Round(equipment.TotalLoad, 2), equipment.ID));
            }
        }

        protected override void AddLampCountLampName(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId, DBA structDba)
        {
            // The lamp is fetched once before the loop, so an invalid lamp setup throws before any
            // entry for this equipment is added.
            var absoluteDummyLamp = GetAbsoluteDummyLamp(equipment, structDba);
            foreach (int langId in langIds)
            {
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, absoluteDummyLamp.GetName(langId), equipment.ID));
            }
        }

        protected override void AddLampCountLampNameLampPower(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId, DBA structDba)
        {
            var absoluteDummyLamp = GetAbsoluteDummyLamp(equipment, structDba);
            foreach (int langId in langIds)
            {
                // For lamp name "L" and a load of 35.456, this gives "L 35.46W"; the number is
                // formatted with the current culture.
                string content = absoluteDummyLamp.GetName(langId) + ' ' + Math.Round(equipment.TotalLoad, 2).ToString() + 'W';
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, content, equipment.ID));
            }
        }

        private LampGeometry GetAbsoluteDummyLamp(Equipment equipment, DBA structDba)
        {
            var lamps = GetEquipmentLamps(equipment.ID, 0, structDba);
            // Zero lamps and several lamps are both rejected; exactly one lamp is accepted.
            if (lamps.Count != 1)
            {
                throw new Exception("Invalid lamp count in absolute photometry equipment.");
            }
            var absoluteDummyLamp = lamps[0];
            if (!absoluteDummyLamp.LampData.IsAbsolutePhotometry)
            {
                throw new Exception("Absolute photometry equipment contains no suitable lamp.");
            }
            return absoluteDummyLamp;
        }
    }
}
