/*
 * Turns the channels of an article's lamp modules into search table entries for five search
 * categories. AddEntries dispatches on the category and reports whether it handled it. Each
 * handler fetches the article's data items, walks every LEO in them and hands each LEO to a
 * writer. The writer emits one entry per channel of the LEO's module and per language, carrying
 * the article ID, language, product part, category, a category-specific value and the channel ID.
 * Writers skip entries already in the list, so a module reached through several LEOs or data items
 * adds each entry only once.
 */
using System;
using System.Collections.Generic;
using SearchTableWorks.Model;
using SearchTableWorksEnums;
using Structure;

namespace SearchTableWorks.StructureReaders
{
    public class ChannelReader
    {
        /// <summary>
        /// The entries list is only appended to, never replaced, so the caller's list holds the new
        /// entries when this returns. For a category outside the five cases, false is returned and
        /// the list is left untouched.
        /// </summary>
        public bool AddEntries(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, ref List<SearchTableEntry> entries, Article article, DBA structDba)
        {
            var wasHandled = true;
            switch (searchCategory)
            {
                case SearchCategories.LampId:
                    AddLampId(productPart, searchCategory, langIds, entries, article);
                    break;
                case SearchCategories.Name:
                    AddName(productPart, searchCategory, langIds, entries, article);
                    break;
                case SearchCategories.DisplayName:
                    AddDisplayName(productPart, searchCategory, langIds, entries, article);
                    break;
                case SearchCategories.NrLamps:
                    AddNrLamps(productPart, searchCategory, langIds, entries, article);
                    break;
                case SearchCategories.Ldc:
                    AddLdc(productPart, searchCategory, langIds, entries, article);
                    break;
                default:
                    wasHandled = false;
                    break;
            }

            return wasHandled;
        }

        private void AddLampId(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries,
            Article article)
        {
            List<DataItem> dataItemList = GetDataItems(article);

            // An empty list comes either from an article without data items or from a lookup that
            // threw; both leave the entries unchanged.
            if (dataItemList.Count == 0)
            {
                return;
            }

            foreach (var dataItem in dataItemList)
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteLampIdEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteLampIdEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds,
            List<SearchTableEntry> entries, Article article)
        {
            // LEOs whose lamp data has no module add nothing; only module channels produce entries
            // in this class.
            if (leo.LampData.Module != null)
            {
                // Channels are walked in the module's order, with langIds in its own order inside
                // each channel, which sets the order in which entries are appended.
                foreach (var channel in leo.LampData.Module.Channels)
                {
                    foreach (var langId in langIds)
                    {
                        // For example, a module with two channels and languages {0, 1} yields four
                        // entries, one per channel and language, each valued with that channel's
                        // lamp ID.
                        var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, channel.Lamp.ID, channel.ID);
                        // Contains scans the whole list using SearchTableEntry's equality, so each
                        // check costs time in proportion to the entries already gathered.
                        if (!entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }
                }
            }
        }

        private void AddName(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries,
            Article article)
        {
            List<DataItem> dataItemList = GetDataItems(article);

            if (dataItemList.Count == 0)
            {
                return;
            }

            foreach (var dataItem in dataItemList)
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteNameEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteNameEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds,
            List<SearchTableEntry> entries, Article article)
        {
            if (leo.LampData.Module != null)
            {
                foreach (var channel in leo.LampData.Module.Channels)
                {
                    foreach (var langId in langIds)
                    {
                        // The internal name does not depend on the language, so the same text is
                        // stored once for each language ID.
                        var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, channel.InternalName, channel.ID);
                        if (!entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }
                }
            }
        }

        private void AddDisplayName(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries,
            Article article)
        {
            List<DataItem> dataItemList = GetDataItems(article);

            if (dataItemList.Count == 0)
            {
                return;
            }

            foreach (var dataItem in dataItemList)
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteDisplayNameEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteDisplayNameEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds,
            List<SearchTableEntry> entries, Article article)
        {
            if (leo.LampData.Module != null)
            {
                foreach (var channel in leo.LampData.Module.Channels)
                {
                    foreach (var langId in langIds)
                    {
                        // Unlike the internal name, the display name is looked up per language, so
                        // each language's entry can hold different text.
                        var displayName = channel.GetDisplayName(langId);
                        var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, displayName, channel.ID);
                        if (!entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }
                }
            }
        }

        private void AddNrLamps(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries,
            Article article)
        {
            List<DataItem> dataItemList = GetDataItems(article);

            if (dataItemList.Count == 0)
            {
                return;
            }

            foreach (var dataItem in dataItemList)
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteNrLampsEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteNrLampsEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds,
            List<SearchTableEntry> entries, Article article)
        {
            if (leo.LampData.Module != null)
            {
                foreach (var channel in leo.LampData.Module.Channels)
                {
                    foreach (var langId in langIds)
                    {
                        // The count comes from the channel's equipment, not from the module, and
                        // is converted to double before the entry is built.
                        var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, System.Convert.ToDouble(channel.Equipment.NoLamps), channel.ID);
                        if (!entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }
                }
            }
        }

        private void AddLdc(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            List<DataItem> dataItemList = GetDataItems(article);

            if (dataItemList.Count == 0)
            {
                return;
            }

            foreach (var dataItem in dataItemList)
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteLdcEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteLdcEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds,
            List<SearchTableEntry> entries, Article article)
        {
            if (leo.LampData.Module != null)
            {
                foreach (var channel in leo.LampData.Module.Channels)
                {
                    // Zero stands for no photometry file: a channel whose equipment has none, or
                    // whose file ID is not positive, adds no entry in any language.
                    int photometryFileId = 0;
                    if (channel.Equipment.PhotometryFile != null)
                    {
                        // The ID is read only after the null check, because a channel's equipment
                        // may carry no photometry file.
                        photometryFileId = channel.Equipment.PhotometryFile.ID;
                    }

                    if (photometryFileId > 0)
                    {
                        foreach (var langId in langIds)
                        {
                            // For example, two channels using photometry file 12 with one language
                            // give two entries, each with value 12 and its own channel ID.
                            var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, photometryFileId, channel.ID);
                            if (!entries.Contains(entry))
                            {
                                entries.Add(entry);
                            }
                        }
                    }
                }
            }
        }

        private List<DataItem> GetDataItems(Article article)
        {
            try
            {
                // Any exception from ULDEngine.GetDataItems is caught and turned into an empty
                // list, so an article whose items cannot be read yields no channel entries instead
                // of stopping the caller.
                return ULDEngine.GetDataItems(article);
            }
            catch (Exception)
            {
                return new List<DataItem>();
            }
        }
    }
}
