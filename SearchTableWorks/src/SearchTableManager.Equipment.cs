#region Using Directives

using System;
using System.Linq;
using System.Collections.Generic;

using Structure;
using StructureEnums;
using SearchTableWorksEnums;

#endregion

namespace SearchTableWorks
{
    public partial class SearchTableManager: IDisposable
    {
        /// <summary>
        /// Retrieves light sources of the specific photometry.
        /// </summary>
        /// <param name="equipmentId">Identifies the specific photometry to be retrieved.</param>
        /// <param name="langId">Identifies the language for localization of descriptions.</param>
        /// <param name="structDba">Data access object for the structure database.</param>
        /// <returns>List of light sources.</returns>
        public static IList<LampGeometry> GetEquipmentLamps(int equipmentId, int langId, DBA structDba)
        {
            List<LampGeometry> result = new List<LampGeometry>();

            // Light sources are searched on two levels: directly under a top node, and one level
            // deeper inside JEA nodes. Sources nested more deeply are not found.
            foreach (Node top in structDba.GetTopNodes(equipmentId, false))
            {
                foreach (Node sub in structDba.GetSubNodes(top.Id, false))
                {
                    // Only LED_IE nodes with the SourceWithEmittingSurface subtype count; other
                    // subtypes are skipped.
                    if (sub.Type == NodeTypes.LED_IE && sub.SubType == NodeSubTypes.SourceWithEmittingSurface)
                    {
                        // Each match is appended as returned, so the list has one element per
                        // matching node, in traversal order.
                        LampGeometry lamp = structDba.GetLampUsingFileCache(sub.Id, langId, false);

                        result.Add(lamp);
                    }
                    else if (sub.Type == NodeTypes.JEA)
                    {
                        foreach (Node jea in structDba.GetSubNodes(sub.Id, false))
                        {
                            if (jea.Type == NodeTypes.LED_IE && jea.SubType == NodeSubTypes.SourceWithEmittingSurface)
                            {
                                LampGeometry lamp = structDba.GetLampUsingFileCache(jea.Id, langId, false);

                                result.Add(lamp);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieves lightsource modules of the specific photometry.
        /// </summary>
        /// <param name="equipmentId">Identifies the specific photometry to be retrieved.</param>
        /// <param name="langId">Identifies the language for localization of descriptions.</param>
        /// <param name="structDba">Data access object for the structure database.</param>
        /// <returns>List of light source modules.</returns>
        public static List<Module> GetEquipmentModules(int equipmentId, int langId, DBA structDba)
        {
            List<Module> result = new List<Module>();

            foreach (Node top in structDba.GetTopNodes(equipmentId, false))
            {
                foreach (Node sub in structDba.GetSubNodes(top.Id, false))
                {
                    // Unlike the lamp search, modules are taken only directly below top nodes; JEA
                    // nodes are not entered here.
                    if (sub.Type == NodeTypes.LEDMODULE_IE)
                    {
                        Module module = structDba.GetModule(sub.Id, langId, false);

                        result.Add(module);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks if equipment is suitable for absolute photometry search table creation.
        /// </summary>
        /// <param name="equipment">The equipment.</param>
        /// <returns>True if equipment is absolute photometry, false otherwise.</returns>
        private bool IsAbsolutePhotometryEquipment(Equipment equipment)
        {
            IList<LampGeometry> lamps = GetEquipmentLamps(equipment.ID, 0, _dba);

            // Absolute photometry is assumed only when exactly one light source is found; with
            // zero or several sources this returns false whatever their flags. Language 0 is
            // passed because only lamp data is read, not localized text.
            return lamps.Count == 1 && lamps[0].LampData.IsAbsolutePhotometry;
        }

        /// <summary>Returns a list with all data needed for the light source names database. Returns null when the article or the languages are null; throws when NO light emitting surface is found</summary>
        /// <param name="art">The article that has to be processed</param>
        /// <param name="languages">Possible languages</param>
        private List<SearchTableEntry> GetArticleLightSourceNames(Article art, IEnumerable<int> languages)
        {
            // Null input gives null rather than an empty list, so callers have to tell the two
            // apart.
            if (art == null || languages == null)
            {
                return null;
            }

            List<DataItem> dataItems;
            try
            {
                dataItems = ULDEngine.GetDataItems(art);
            }
            catch (Exception)
            {
                // A failure reading the data items is swallowed, and the method then returns an
                // empty list instead of throwing.
                dataItems = new List<DataItem>();
            }

            List<int> handledLEDModules = new List<int>();
            List<SearchTableEntry> entries = new List<SearchTableEntry>();

            SearchTableEntry searchTableEntry;

            foreach (DataItem dataItem in dataItems)
            {
                //Is NoLight?
                if (dataItems.Count == 1 && dataItem.LEOList.Count == 0)
                {
                    // The check only fires when the article has exactly one data item and it has
                    // no light-emitting objects; with several data items, an empty one is skipped
                    // silently.
                    throw new System.Exception("No light emitting surface found.");
                }

                foreach (LEO leo in dataItem.LEOList)
                {
                    //Standard LEDModule or 'normal' lamp
                    if (leo.LampData != null && leo.LampData.Module != null)
                    {
                        Module module = leo.LampData.Module;

                        //Already handled?
                        if (!handledLEDModules.Contains(module.ID))
                        {
                            //Module used in dataitem ?
                            bool usedInDataitem = false;
                            foreach (Information information in module.Infos)
                            {
                                // A module counts as used only if one of its infos is
                                // dial-defined, has information type 36 and holds a positive
                                // numeric value; otherwise no name entry is written for it.
                                if (information.DialDefined == 1 && information.InformationTypeID == 36 && information.NumericContent > 0)
                                {
                                    usedInDataitem = true;
                                    break;
                                }
                            }

                            if (usedInDataitem && module.Name != null)
                            {
                                //Set as handled
                                handledLEDModules.Add(module.ID);

                                //Add for each part the appropiate localized name
                                foreach (int partNameLang in languages)
                                {
                                    searchTableEntry = new SearchTableEntry(art.ID, partNameLang, ProductParts.None, SearchCategories.LightSourceNames);
                                    searchTableEntry.ParentId = module.ID;
                                    // Falls back to the untranslated content when the language has
                                    // no translation, so every language in the list still gets an
                                    // entry.
                                    searchTableEntry.Value = module.Name.Translations.ContainsKey(partNameLang) ? module.Name.Translations[partNameLang] : module.Name.Content;
                                    //Add to list
                                    if (!entries.Contains(searchTableEntry))
                                    {
                                        entries.Add(searchTableEntry);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //Main lamp
                        if (leo.LampData != null && leo.LampData.Lamp != null)
                        {
                            foreach (int partNameLang in languages)
                            {
                                searchTableEntry = new SearchTableEntry(art.ID, partNameLang, ProductParts.None, SearchCategories.LightSourceNames);
                                searchTableEntry.ParentId = leo.LampData.Lamp.ID;
                                searchTableEntry.Value = leo.LampData.Lamp.Name.Translations.ContainsKey(partNameLang) ? leo.LampData.Lamp.Name.Translations[partNameLang] : leo.LampData.Lamp.Name.Content;
                                //Add to list
                                if (!entries.Contains(searchTableEntry))
                                {
                                    entries.Add(searchTableEntry);
                                }
                            }
                        }

                        //Optional lamp
                        foreach (LampData lampData in leo.LampDataOptionals)
                        {
                            LampGeometry lamp = lampData.Lamp;
                            if (lamp != null)
                            {
                                foreach (int partNameLang in languages)
                                {
                                    searchTableEntry = new SearchTableEntry(art.ID, partNameLang, ProductParts.None, SearchCategories.LightSourceNames);
                                    searchTableEntry.ParentId = lamp.ID;
                                    searchTableEntry.Value = lamp.Name.Translations.ContainsKey(partNameLang) ? lamp.Name.Translations[partNameLang] : lamp.Name.Content;
                                    //Add to list
                                    if (!entries.Contains(searchTableEntry))
                                    {
                                        entries.Add(searchTableEntry);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return entries;
        }
    }
}
