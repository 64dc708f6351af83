using System;
using System.Collections.Generic;
using System.Linq;
using SearchTableWorks.Model;
using Structure;
using StructureEnums;
using SearchTableWorksEnums;

namespace SearchTableWorks.StructureReaders
{
    /// <summary>
    /// reader for conventional euipment (not for frontends or user modules)
    /// </summary>
    public class ConventionalEquipmentReader : IEquipmentReader
    {
        /// <summary>
        /// enhances the parameter <paramref name="entries"/> with search entries from the data in this equipment
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="equipment">the equipment to read from</param>
        /// <param name="art">
        /// the article this equipment is instance in; 
        /// this is redundant but necessary as equipments don't contain it for performance;
        /// make sure the parameters <paramref name="equipment"/> and <paramref name="art"/> match
        /// </param>
        /// <param name="structDba">database interface</param>
        public bool AddEntries(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, ref List<SearchTableEntry> entries, Article art, Equipment equipment, DBA structDba)
        {
            // Stays true for every category handled below; only a category with no case here turns
            // it false, so the caller can tell an unsupported category from one that simply
            // produced no entries.
            var success = true;

            // Entries are keyed by the article id, not the equipment id; the equipment id goes
            // into each entry separately so several equipments of one article stay distinct.
            var articleID = art.ID;
            switch (searchCategory)
            {
                case SearchCategories.Power:
                    AddPower(productPart, searchCategory, langIds, entries, equipment, articleID, structDba);
                    break;

                case SearchCategories.NumberOfLamps:
                    AddNumberOfLamps(productPart, searchCategory, langIds, entries, equipment, articleID);
                    break;

                case SearchCategories.Name:
                    AddName(productPart, searchCategory, langIds, entries, art, equipment, articleID, structDba);
                    break;

                case SearchCategories.LampCountLampName:
                    AddLampCountLampName(productPart, searchCategory, langIds, entries, equipment, articleID, structDba);
                    break;

                case SearchCategories.LampCountLampPower:
                    AddLampCountLampPower(productPart, searchCategory, langIds, entries, equipment, articleID, structDba);
                    break;

                case SearchCategories.LampCountLampNameLampPower:
                    AddLampCountLampNameLampPower(productPart, searchCategory, langIds, entries, equipment, articleID, structDba);
                    break;
                    
                case SearchCategories.Photometry:
                    AddPhotometry(productPart, searchCategory, langIds, entries, art, articleID);
                    break;

                case SearchCategories.LampId:
                    AddLampId(productPart, searchCategory, langIds, entries, art, articleID);
                    break;
                    
                case SearchCategories.ModuleId:
                    AddModuleId(productPart, searchCategory, langIds, entries, art, articleID);
                    break;
                    
                case SearchCategories.LeuchtenID:
                    AddLeoId(productPart, searchCategory, langIds, entries, equipment, art, structDba, articleID);
                    break;

                case SearchCategories.SortNo:
                    AddSortNo(productPart, searchCategory, langIds, entries, equipment, articleID);
                    break;
                    
                case SearchCategories.UseLampPhotometry:
                    AddUseLampPhotometry(productPart, searchCategory, langIds, entries, equipment, articleID);
                    break;
                    
                case SearchCategories.Position:
                    AddPosition(productPart, searchCategory, langIds, entries, equipment, articleID);
                    break;
                    
                // Categories this reader does not handle add nothing and report false, leaving the
                // list untouched.
                default:
                    success = false;
                    break;
            }

            return success;
        }

        private void AddPosition(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId)
        {
            var position = equipment.Position;
            foreach (var langId in langIds)
            {
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, position, equipment.ID));
            }
        }

        private void AddUseLampPhotometry(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId)
        {
            // The flag is stored as a number, 1 for true and 0 for false, so it can be searched
            // like the other numeric values.
            var useLampPhotometry = Convert.ToDouble(equipment.LampCanOverridePhotometry ? 1 : 0);
            foreach (var langId in langIds)
            {
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, useLampPhotometry, equipment.ID));
            }
        }

        private void AddSortNo(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment,  int articleId)
        {
            // The sort number is stored as a double because numeric entries share one value type.
            var sortNo = Convert.ToDouble(equipment.SortNo);
            foreach (var langId in langIds)
            {
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, sortNo, equipment.ID));
            }
        }

        /// <summary>
        /// Walks up the node tree from the equipment to find the node whose id becomes the search
        /// value. First() throws when a lookup returns no parent, so the equipment must sit below
        /// at least two levels of nodes.
        /// </summary>
        private void AddLeoId(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, Article article, DBA structDba, int articleId)
        {
            int leoId;
            
            var equipmentId = equipment.ID;
            
            // LEO ID from plugin: MUST be on parent and grand parent node!
            const NodeTypes nodeTypeFilterForGetLEOIetPlugin1 = NodeTypes.LEG;
            // The first parent of the equipment is the group the walk starts from.
            var nodes = structDba.GetParentNodes(equipmentId, false).ToList();
            var leoGroup = nodes.First().Id;
            // Looks for an ancestor of the group filtered to NodeTypes.LEG; when one exists, its
            // parent is used, otherwise the group's own parent is used.
            var greatNodesIncluded = structDba.GetParentNodes(leoGroup, nodeTypeFilterForGetLEOIetPlugin1, false).ToList();
            var greatNodes = greatNodesIncluded.FirstOrDefault();
            Node leoLf1;
            if (greatNodes != null)
                leoLf1 = structDba.GetParentNodes(greatNodes.Id, false).First();
            else 
                leoLf1 = structDba.GetParentNodes(leoGroup, false).First();
            // The same node id is written for every language, so one equipment gives one entry per
            // language here.
            leoId = leoLf1.Id;
            
            foreach (var langId in langIds)
            {
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, leoId, equipment.ID));
            }
        }

        /// <summary>
        /// adds lamp id's to the search table
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="art">the article</param>
        /// <param name="articleId">the id of the article</param>
        protected virtual void AddLampId(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Article art, int articleId)
        {
            // A failure to load the data items is swallowed and treated as an empty list, so this
            // category then simply adds nothing for the article.
            List<DataItem> dataItems;
            try
            {
                dataItems = ULDEngine.GetDataItems(art);
            }
            catch (Exception)
            {
                dataItems = new List<DataItem>();
            }

            foreach (var dataItem in dataItems)
            {
                foreach (var leo in dataItem.LEOList)
                {
                    // Optional lamps are gathered first and the main lamp last; both take part,
                    // and either may be missing.
                    var lampDatas = new List<LampData>();
                    if (leo.LampDataOptionals != null)
                    {
                        foreach (var lampData in leo.LampDataOptionals)
                        {
                            lampDatas.Add(lampData);
                        }
                    }
                    if (leo.LampData != null)
                    {
                        lampDatas.Add(leo.LampData);
                    }
                    // Lamp data without a lamp is skipped, so only real lamp ids reach the table.
                    foreach (var lampData in lampDatas.Where(lamp => lamp.Lamp != null))
                    {
                        foreach (var langId in langIds)
                        {
                            var lampId = lampData.Lamp.ID;
                            var entry = new SearchTableEntry(articleId, langId, productPart, searchCategory, lampId, lampData.Equip.ID);
                            // The same lamp can appear under several LEOs or data items; the
                            // Contains check keeps one entry per lamp, equipment and language.
                            // This relies on how SearchTableEntry compares for equality.
                            if (!entries.Contains(entry))
                            {
                                entries.Add(entry);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// adda module id's to the search table
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="art">the article</param>
        /// <param name="articleId">the id of the article</param>
        protected virtual void AddModuleId(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Article art, int articleId)
        {
            // Load failures give an empty list and no entries, as in AddLampId.
            List<DataItem> dataItems;
            try
            {
                dataItems = ULDEngine.GetDataItems(art);
            }
            catch (Exception)
            {
                dataItems = new List<DataItem>();
            }

            foreach (var dataItem in dataItems)
            {
                foreach (var leo in dataItem.LEOList)
                {
                    // Unlike AddLampId, only the main lamp data is read, and a LEO without it is
                    // skipped; optional lamps are not looked at.
                    if (leo.LampData != null && leo.LampData.Module != null)
                    {
                        foreach (var langId in langIds)
                        {
                            var entry = new SearchTableEntry(articleId, langId, productPart, searchCategory, leo.LampData.Module.ID, leo.LampData.Equip.ID);
                            if (!entries.Contains(entry))
                            {
                                entries.Add(entry);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// adds photometric entries for the general compatibility feature
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="art">the article</param>
        /// <param name="articleId">the id of the article</param>
        protected virtual void AddPhotometry(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Article art, int articleId)
        {
            // Load failures give an empty list and no entries, as in AddLampId.
            List<DataItem> dataItems;
            try
            {
                dataItems = ULDEngine.GetDataItems(art);
            }
            catch (Exception)
            {
                dataItems = new List<DataItem>();
            }

            foreach (var dataItem in dataItems)
            {
                foreach (var leo in dataItem.LEOList)
                {
                    // Two switches must both be on: the light emitting surface must allow the lamp
                    // to override photometry, and the lamp's equipment must allow it and have a
                    // photometry file.
                    if (leo.LightEmittingSurface.LampCanOverridePhotometry)
                    {
                        var lampDatas = new List<LampData>();
                        if (leo.LampDataOptionals != null)
                        {
                            foreach (var lampData in leo.LampDataOptionals)
                            {
                                lampDatas.Add(lampData);
                            }
                        }
                        if (leo.LampData != null)
                        {
                            lampDatas.Add(leo.LampData);
                        }
                        
                        foreach (var lampData in lampDatas)
                        {
                            if (lampData.Equip != null && lampData.Equip.LampCanOverridePhotometry && lampData.Equip.PhotometryFile != null)
                            {
                                var photometryFileId = lampData.Equip.PhotometryFile.ID;
                                
                                foreach (var langId in langIds)
                                {
                                    var entry = new SearchTableEntry(articleId, langId, productPart, searchCategory, photometryFileId, lampData.Equip.ID);

                                    if (!entries.Contains(entry))
                                    {
                                        entries.Add(entry);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// adds the lamp and its power to ech numberOfLamps x lampType combi
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="equipment">the equipment</param>
        /// <param name="articleId">the id of the article the equipments is part of</param>
        /// <param name="structDba">database interface</param>
        protected virtual void AddLampCountLampNameLampPower(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId, DBA structDba)
        {
            // Power is formatted in the culture of each language so the decimal separator fits;
            // language id 0 falls back to the current culture.
            foreach (var langId in langIds)
            {
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                if (langId != 0)
                {
                    culture = new System.Globalization.CultureInfo(langId);
                }

                // Lamps take precedence; modules are used only when the equipment has no lamps for
                // this language.
                var equipmentLamps = GetEquipmentLamps(equipment.ID, langId, structDba);
                if (equipmentLamps.Count > 0)
                {
                    foreach (var lampGeom in equipmentLamps)
                    {
                        // Example: 2 lamps of 14.456 W in an English culture give the text "2 x
                        // <name> 14.46W" and the value 28.92. The value is the rounded single
                        // power times the lamp count.
                        var entryName = equipment.NoLamps + " x " + lampGeom.GetName(langId) + " " +
                                        Math.Round(lampGeom.LampData.Power, 2).ToString(culture) + "W";
                        entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, 
                            entryName, Math.Round(lampGeom.LampData.Power, 2) * equipment.NoLamps, null, equipment.ID));
                    }
                }
                else
                {
                    var modules = GetEquipmentModules(equipment.ID, langId, structDba);
                    foreach (var module in modules)
                    {
                        var entryName = equipment.NoLamps + " x " + module.GetName(langId) + " " + 
                                        Math.Round(module.TotalLoad, 2).ToString(culture) + "W";
                        entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, 
                            entryName, Math.Round(module.TotalLoad, 2) * equipment.NoLamps, null, equipment.ID));
                    }
                }
            }
        }
        
        /// <summary>
        /// adds the lamp power to ech numberOfLamps x lampType combi
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="equipment">the equipment</param>
        /// <param name="articleId">the id of the article the equipments is part of</param>
        /// <param name="structDba">database interface</param>
        private static void AddLampCountLampPower(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId, DBA structDba)
        {
            // The same as AddLampCountLampNameLampPower but without the name. Note the space
            // before "W" here, e.g. "2 x 14.46 W".
            foreach (var langId in langIds)
            {
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                if (langId != 0)
                {
                    culture = new System.Globalization.CultureInfo(langId);
                }

                var equipmentLamps = GetEquipmentLamps(equipment.ID, langId, structDba);
                if (equipmentLamps.Count > 0)
                {
                    foreach (var lampGeom in equipmentLamps)
                    {
                        entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, 
                            equipment.NoLamps + " x " + Math.Round(lampGeom.LampData.Power, 2).ToString(culture) + " W",
                            Math.Round(lampGeom.LampData.Power, 2) * equipment.NoLamps, null, equipment.ID));
                    }
                }
                else
                {
                    var modules = GetEquipmentModules(equipment.ID, langId, structDba);
                    foreach (var module in modules)
                    {
                        entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, 
                            equipment.NoLamps + " x " + Math.Round(module.TotalLoad, 2).ToString(culture) + " W", 
                            Math.Round(module.TotalLoad, 2) * equipment.NoLamps, null, equipment.ID));
                    }
                }
            }
        }
        
        /// <summary>
        /// adds the lamp names to each numberOfLamps x lampType combi
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="equipment">the equipment</param>
        /// <param name="articleId">the id of the article the equipments is part of</param>
        /// <param name="structDba">database interface</param>
        protected virtual void AddLampCountLampName(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId, DBA structDba)
        {
            // The text is the lamp count and the name, e.g. "2 x <name>"; no numeric value is
            // stored.
            foreach (var langId in langIds)
            {
                var equipmentLamps = GetEquipmentLamps(equipment.ID, langId, structDba);
                if (equipmentLamps.Count > 0)
                {
                    foreach (var lampGeom in equipmentLamps)
                    {
                        entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, 
                            equipment.NoLamps + " x " + lampGeom.GetName(langId), equipment.ID));
                    }
                }
                else
                {
                    var modules = GetEquipmentModules(equipment.ID, langId, structDba);
                    foreach (var module in modules)
                    {
                        entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, 
                            equipment.NoLamps + " x " + module.GetName(langId), equipment.ID));
                    }
                }
            }
        }

        /// <summary>
        /// adds the lamp or the module name to the entries
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="art">the article</param>
        /// <param name="equipment">the equipment</param>
        /// <param name="articleId">the id of the article the equipments is part of</param>
        /// <param name="structDba">database interface</param>
        protected virtual void AddName(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Article art, Equipment equipment, int articleId, DBA structDba)
        {
            // Lamps take precedence over modules, as in the other lamp categories; each gives one
            // entry per language with its localised name.
            foreach (var langId in langIds)
            {
                var equipmentLamps = GetEquipmentLamps(equipment.ID, langId, structDba);
                if (equipmentLamps.Count > 0)
                {
                    foreach (var lampGeom in equipmentLamps)
                    {
                        entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, 
                            lampGeom.GetName(langId), equipment.ID));
                    }
                }
                else
                {
                    var modules = GetEquipmentModules(equipment.ID, langId, structDba);
                    foreach (var module in modules)
                    {
                        entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, 
                            module.GetName(langId), equipment.ID));
                    }
                }
            }
        }
        
        /// <summary>
        /// adds the number of lamps
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="equipment">the equipment</param>
        /// <param name="articleId">the id of the article the equipments is part of</param>
        protected virtual void AddNumberOfLamps(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId)
        {
            foreach (var langId in langIds)
            {
                // The lamp count is stored as is, without rounding.
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, equipment.NoLamps, equipment.ID));
            }
        }
        
        /// <summary>
        /// adds the total power of the equipment
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="equipment">the equipment</param>
        /// <param name="articleId">the id of the article the equipments is part of</param>
        /// <param name="structDba">database interface</param>
        protected virtual void AddPower(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, List<SearchTableEntry> entries, Equipment equipment, int articleId, DBA structDba)
        {
            foreach (var langId in langIds)
            {
                // The total load is rounded to two decimals; per-lamp power does not enter into
                // it.
                entries.Add(new SearchTableEntry(articleId, langId, productPart, searchCategory, Math.Round(equipment.TotalLoad, 2), equipment.ID));
            }
        }

        /// <summary>
        /// looks up the lamp geometry of the equipment
        /// </summary>
        /// <param name="equipmentId">the equipment</param>
        /// <param name="langId">the language</param>
        /// <param name="structDba">database interface</param>
        /// <returns>a list of located lamps</returns>
        protected static IList<LampGeometry> GetEquipmentLamps(int equipmentId, int langId, DBA structDba)
        {
            // Lookups are delegated so derived readers share the same lamp and module logic.
            return SearchTableManager.GetEquipmentLamps(equipmentId, langId, structDba);
        }

        /// <summary>
        /// looks up the list if installed modules (not for frontends and user modules)
        /// </summary>
        /// <param name="equipmentId">the equipment</param>
        /// <param name="langId">the language</param>
        /// <param name="structDba">database interface</param>
        /// <returns>a list of located modules</returns>
        protected static List<Module> GetEquipmentModules(int equipmentId, int langId, DBA structDba)
        {
            return SearchTableManager.GetEquipmentModules(equipmentId, langId, structDba);
        }
    }
}
