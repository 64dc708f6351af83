/*
 * Turns the module data of an article into search table entries for one category per call.
 * AddEntries picks a private Add method by category. Each Add method loads the article's data
 * items, visits every LEO in them and hands it to a matching Write method. The Write method builds
 * one entry per language and appends it only when the list holds no equal entry yet. Every entry
 * carries the article id and uses the module id, not an equipment id, as its owner. The class
 * keeps no state of its own, and the caller's list is the only thing changed.
 */
using System.Collections.Generic;
using StructureEnums;
using SearchTableWorks.Model;
using SearchTableWorksEnums;
using Structure;
using System;
using System.Linq;

namespace SearchTableWorks.StructureReaders
{
    /// <summary>
    /// Reader for the module data of an article. Data items are loaded from the article again for
    /// every category, and failures give no entries.
    /// </summary>
    public class ModuleReader
    {
        /// <summary>
        /// enhances the parameter <paramref name="entries"/> with search entries from the data in this module
        /// </summary>
        /// <param name="productPart">the structure part</param>
        /// <param name="searchCategory">the category of the entries</param>
        /// <param name="langIds">the languages</param>
        /// <param name="entries">the collection to enhance</param>
        /// <param name="article">the article</param>
        public bool AddEntries(ProductParts productPart, SearchCategories searchCategory,
            IEnumerable<int> langIds, ref List<SearchTableEntry> entries, Article article, DBA structDba)
        {
            // Only the default case clears this flag, so a handled category that finds no modules
            // still returns true.
            var success = true;

            // Only categories with a case here are handled; any other one returns false and adds
            // nothing.
            switch (searchCategory)
            {
                // Name, Power and Photometry share category values with the equipment reader, but
                // here they read module data, not equipment data.
                case SearchCategories.Name:
                    AddName(productPart, searchCategory, langIds, entries, article);
                    break;

                case SearchCategories.Power:
                    AddPower(productPart, searchCategory, langIds, entries, article);
                    break;

                // Photometry is served by AddLdc, so the value is the LDC id of the module's
                // photometric geometry, not a photometry file id.
                case SearchCategories.Photometry:
                    AddLdc(productPart, searchCategory, langIds, entries, article);
                    break;

                // RangeX, RangeY and CutOffShape all read the first photometric geometry of the
                // module and differ only in which property becomes the value.
                case SearchCategories.RangeX:
                    AddSizeX(productPart, searchCategory, langIds, entries, article);
                    break;

                case SearchCategories.RangeY:
                    AddSizeY(productPart, searchCategory, langIds, entries, article);
                    break;

                case SearchCategories.CutOffShape:
                    AddShape(productPart, searchCategory, langIds, entries, article);
                    break;

                // One entry per channel and language: a module with three channels, read for two
                // languages, gives six entries.
                case SearchCategories.ChannelId:
                    AddChannelId(productPart, searchCategory, langIds, entries, article);
                    break;

                default:
                    success = false;
                    break;
            }

            // The list passed by ref is only appended to and never replaced, so the caller keeps
            // the same list instance.
            return success;
        }

        private void AddChannelId(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            // Each Add method has this same shape; whether a LEO yields anything is decided
            // entirely in its Write method.
            foreach (var dataItem in GetDataItems(article))
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteChannelIdEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteChannelIdEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            // Each channel of the module gives one entry per language. The module id, not an
            // equipment id, goes into the entry's last field.
            if (leo.LampData != null && leo.LampData.Module != null) {
                foreach (var channel in leo.LampData.Module.Channels) {
                    foreach (var langId in langIds)
                    {
                        // Example: article 10, module 5 and channel 7 with languages 1 and 2 give
                        // two entries, both with value 7 and owner 5, one for each language.
                        var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, channel.ID, leo.LampData.Module.ID);

                        // Two LEOs that point to the same module build equal entries here, so this
                        // check keeps only the first of them.
                        if (!entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }
                }
            }
        }

        private void AddSizeX(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            foreach (var dataItem in GetDataItems(article))
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteSizeXEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteSizeXEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            // Only the first photometric geometry of the module is used; modules without one give
            // no size entry.
            var module = leo.LampData.Module;
            // First cannot throw, because Any has already found a match, and the cast holds
            // because First returns only an element that passed the PhotometricGeometry test.
            if (module != null && module.Geometries.Any(g => g is PhotometricGeometry)) {
                var geometry = (PhotometricGeometry)module.Geometries.First(g => g is PhotometricGeometry);
                foreach (var langId in langIds)
                {
                    // The size is stored as a double so that range searches can compare it.
                    var searchTableValue = Convert.ToDouble(geometry.SizeX);
                    // The value does not depend on the language, so every language gets the same
                    // size number.
                    var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, searchTableValue, module.ID);

                    if (!entries.Contains(entry))
                    {
                        entries.Add(entry);
                    }
                }
            }
        }

        private void AddSizeY(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            foreach (var dataItem in GetDataItems(article))
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteSizeYEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteSizeYEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            var module = leo.LampData.Module;
            if (module != null &&
                module.Geometries.Any(g => g is PhotometricGeometry))
            {
                // The geometry is chosen the same way as in WriteSizeXEntry; only the SizeY
                // property is read.
                var geometry = (PhotometricGeometry)module.Geometries.First(g => g is PhotometricGeometry);
                foreach (var langId in langIds)
                {
                    var searchTableValue = Convert.ToDouble(geometry.SizeY);
                    var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, searchTableValue, module.ID);

                    if (!entries.Contains(entry))
                    {
                        entries.Add(entry);
                    }
                }
            }
        }

        private void AddShape(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            foreach (var dataItem in GetDataItems(article))
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteShapeEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteShapeEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            var module = leo.LampData.Module;
            if (module != null &&
                module.Geometries.Any(g => g is PhotometricGeometry))
            {
                // The first photometric geometry decides the shape even when the module has
                // several of them.
                var geometry = (PhotometricGeometry)module.Geometries.First(g => g is PhotometricGeometry);
                foreach (var langId in langIds)
                {
                    // The 2D shape is stored as its numeric value.
                    var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, Convert.ToDouble(geometry.Shape2D), module.ID);
                    if (!entries.Contains(entry))
                    {
                        entries.Add(entry);
                    }
                }
            }
        }

        private void AddLdc(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            foreach (var dataItem in GetDataItems(article))
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteLdcEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteLdcEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            var module = leo.LampData.Module;
            if (module != null &&
                module.Geometries.Any(g => g is PhotometricGeometry))
            {
                var geometry = (PhotometricGeometry)module.Geometries.First(g => g is PhotometricGeometry);
                // Zero stands for no LDC; only positive ids are written.
                var ldcId = 0;
                if (geometry.LDC != null)
                {
                    ldcId = geometry.LDC.ID;
                }

                // Example: an LDC with id 42 gives one entry per language with value 42 and the
                // module id as owner; a geometry without an LDC adds nothing.
                if (ldcId > 0)
                {
                    foreach (var langId in langIds)
                    {
                        var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, ldcId, module.ID);
                        if (!entries.Contains(entry))
                        {
                            entries.Add(entry);
                        }
                    }
                }
            }
        }

        private void AddName(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            foreach (var dataItem in GetDataItems(article))
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WriteNameEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WriteNameEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            var module = leo.LampData.Module;
            // Names need only a module, not a photometric geometry, and GetName(langId) can give
            // each language its own text.
            if (module != null)
            {
                foreach (var langId in langIds)
                {
                    var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, module.GetName(langId), module.ID);
                    if (!entries.Contains(entry))
                    {
                        entries.Add(entry);
                    }
                }
            }
        }

        private void AddPower(ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            foreach (var dataItem in GetDataItems(article))
            {
                foreach (var leo in dataItem.LEOList)
                {
                    WritePowerEntry(leo, productPart, searchCategory, langIds, entries, article);
                }
            }
        }

        private void WritePowerEntry(LEO leo, ProductParts productPart, SearchCategories searchCategory, IEnumerable<int> langIds, List<SearchTableEntry> entries, Article article)
        {
            var module = leo.LampData.Module;
            // Like the name, power needs only a module. Two LEOs on one module with a TotalLoad of
            // 14.456 give a single entry of 14.456 per language.
            if (module != null)
            {
                foreach (var langId in langIds)
                {
                    // Unlike the equipment power, the module load is stored without rounding.
                    var entry = new SearchTableEntry(article.ID, langId, productPart, searchCategory, module.TotalLoad, module.ID);
                    if (!entries.Contains(entry))
                    {
                        entries.Add(entry);
                    }
                }
            }
        }

        /// <summary>
        /// load list of data items for leds
        /// </summary>
        private List<DataItem> GetDataItems(Article article)
        {
            // Any load failure is treated as an empty list, so a broken article gives no module
            // entries instead of stopping the run.
            List<DataItem> dataItems;
            try
            {
                // The catch covers any exception from this load, so a failing article shows up
                // only as missing module entries, never as an error for the caller.
                dataItems = ULDEngine.GetDataItems(article);
            }
            catch (Exception)
            {
                dataItems = new List<DataItem>();
            }

            return dataItems;
        }
    }
}
