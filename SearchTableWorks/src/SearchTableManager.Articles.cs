/*
 * Turns one luminaire article into search-table rows and inserts them, either through the main
 * database access or through one access per language. Rows from every requested (part, category)
 * pair are gathered into one list first and written together after a Distinct, so gathering and
 * inserting are two separate phases. A failure in one pair or one insert is logged through
 * AddErrorToList and the rest carries on. Pairs that no branch recognises go into
 * _unimplementedCombinations. Lamp geometry read through _dba is kept in _lampCache, which this
 * method both reads and fills, so later articles on the same manager reuse it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Landeno.Data.OleDatabases;
using Landeno.PhotometrySuite.Analytics.DataInterface;
using Landeno.PhotometrySuite.Analytics.Public;
using Landeno.PhotometrySuite.Core.Public;
using Landeno.PhotometrySuite.Import;
using SearchTableWorks.DataAccess;
using SearchTableWorks.LumSearchInfo;
using SearchTableWorks.Model;
using SearchTableWorks.StructureReaders;
using SearchTableWorks.Translation;
using SearchTableWorks.WriteOutIdStrategies;
using SearchTableWorksEnums;
using Structure;
using Structure.LumSearchDataAccess.DataStructure;
using ModuleReader = SearchTableWorks.StructureReaders.ModuleReader;

namespace SearchTableWorks
{
    public partial class SearchTableManager : IDisposable
    {
        /// <summary>
        /// Builds every search-table row for one article, for each requested (part, category) pair
        /// and each language in langIds, then inserts the rows. A failure in one pair or one row is
        /// recorded through AddErrorToList and does not stop the others. Only an exception outside
        /// those inner handlers gives GeneralError.
        /// </summary>
        private NonQueryResult WriteArticleInSearchTable(Article art, List<int> langIds,
            IEnumerable<KeyValuePair<ProductParts, SearchCategories>> infosToUse, bool nagMode)
        {
            // Both collections are enumerated many times below, so null is rejected up front
            // rather than failing inside a category.
            if (langIds == null)
                throw new ArgumentNullException("langIds");
            // Both checks sit outside the try, so a null list reaches the caller as
            // ArgumentNullException rather than as a result code. The article itself is not
            // checked. A null art passes the connection tests, then fails at art.ID inside the
            // try, where the bare catch turns it into GeneralError. Empty lists are accepted: an
            // empty infosToUse builds no rows, and an empty langIds makes every language loop a
            // no-op while the per-article queries before the pair loop still run.
            if (infosToUse == null)
                throw new ArgumentNullException("infosToUse");

            // Stays NoEntryWritten when a connection is not open, so the caller can tell that
            // nothing was attempted.
            var res = NonQueryResult.NoEntryWritten;

            // This method opens no transaction, and each row is its own insert command. The
            // connection tests come first, so a closed connection returns before any query runs.
            // An empty _langDepAccesses passes the Any test, because Any over no items is false.
            // In per-language mode every insert would then fail its dictionary lookup and be
            // logged as a row error. Accessories and modifications are queried before the pair
            // loop, so if either query throws, the bare catch returns GeneralError and nothing is
            // written for this article.
            try
            {
                // In per-language mode every language database must be open. A single closed one
                // skips the whole article, because its rows would otherwise go to only part of the
                // languages.
                if (_useSearchTablesDxbs)
                    if (_langDepAccesses.Values.Any(x => x.State != ConnectionState.Open))
                        return res;
                // The main OLE DB connection is checked even in per-language mode, so it must be
                // open in both modes.
                if (_oleDatabaseAccess.State != ConnectionState.Open)
                    return res;

                // Every row carries the article id as its first key, even rows that describe an
                // accessory, lamp or mounting. The owning object's id goes in a later argument.
                var articleId = art.ID;

                //Get accessories and combiIds for the article
                var accAndCombiIds = GetCombisWithAccessoriesForLuminaire(articleId);
                // Fetched once per article, before the loop, because the Accessory and
                // Modification parts reuse these lists for every category.
                var combiIds = accAndCombiIds.Select(acc => acc.CombiId).ToList();

                //Get modifications and their combiIds
                var combiIdsWithMods = GetCombisWithModificationsForLuminaire(articleId, combiIds);

                // Each case that recognises its category leaves this true. The default branches
                // reset it, so the pair is logged as unimplemented.
                var infoWritten = false;
                // Rows from all categories are collected here and written in one pass at the end.
                // A failing category therefore leaves the rows of earlier categories in place.
                var entries = new List<SearchTableEntry>();
                // Categories run in the order infosToUse yields them. The only effect of that
                // order is the order of insertion.
                foreach (var info in infosToUse)
                {
                    // Set before the switch, so a category that throws still counts as
                    // implemented. Its failure is reported as an entry error instead.
                    infoWritten = true;
                    // The per-pair try keeps one bad category, for example a photometry file that
                    // will not parse, from discarding the rows already gathered for other
                    // categories.
                    try
                    {
                        // Typed as object because the same SearchTableEntry constructor receives
                        // strings, ints and doubles depending on the category.
                        object value;
                        // Shared by every case that asks ULDEngine for data items. Each of those
                        // cases assigns it before reading it, so no list from an earlier pair
                        // reaches a later one. C# definite assignment would reject a read before
                        // the first assignment in any case. Keeping it outside the switch means
                        // one name serves all photometry branches, and each branch decides for
                        // itself whether a ULDEngine failure is swallowed or ends the category.
                        List<DataItem> dataItemList;
                        // The outer switch has no default branch. A ProductParts value not listed
                        // below adds no rows and leaves infoWritten true, so such a pair is
                        // neither written nor recorded in _unimplementedCombinations. A pair is
                        // reported as unimplemented only through the inner defaults, the Region
                        // else branch, or a reader whose AddEntries returns false. When adding a
                        // new part, give it a case here, or its categories will disappear without
                        // any trace in the log.
                        switch (info.Key)
                        {
                            // Luminaire-level data. Most cases write one row per language, keyed
                            // to the article itself.
                            case ProductParts.Luminaire:
                                // Each Luminaire case reads fields of art or calls helpers of this
                                // manager, and appends entries for the languages in langIds. With
                                // an empty langIds list, the cases whose work sits outside the
                                // language loop still run it, for example the numeric lookups and
                                // the data-item queries, but add nothing. A category with no case
                                // here reaches the default at the end of this switch and is
                                // recorded as unimplemented.
                                switch (info.Value)
                                {
                                    // Example: langIds {1, 2} builds two entries, each keyed by
                                    // articleId with articleId as owner, holding the names GetName
                                    // returns for language 1 and for language 2. Row order follows
                                    // the order of langIds, and nothing in this case sorts or
                                    // filters the languages.
                                    case SearchCategories.CategoryMasterLight:
                                        // GetName is asked per language, so each language row
                                        // holds its own translation.
                                        foreach (var langId in langIds)
                                        {
                                            // If GetName throws for one language, the per-pair
                                            // catch ends this category. The entries already built
                                            // for earlier languages stay in the list and are still
                                            // inserted. The same holds for every case below that
                                            // fails part of the way through its loops, so a logged
                                            // category error does not mean that no row of that
                                            // category was written.
                                            value = art.GetName(langId);
                                            // The six-argument constructor takes article id,
                                            // language, part, category, value and owner id, in
                                            // that order. Here the owner is the article itself.
                                            // Cases for mountings, surfaces, regions, accessories
                                            // and modifications pass their own ids in the last
                                            // position instead.
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            // Contains and the Distinct before the insert both
                                            // rely on SearchTableEntry equality, so an entry equal
                                            // to one built by an earlier category is skipped here
                                            // too. List.Contains walks the whole list on each
                                            // call, so the check runs against every row gathered
                                            // so far for this article.
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.DateIdentifier:
                                        foreach (var langId in langIds)
                                        {
                                            // The article number is read per language as well,
                                            // even though it is stored under DateIdentifier.
                                            value = art.GetNumber(langId);
                                            // The value comes from GetNumber for each language,
                                            // while the key and the owner stay articleId. Only
                                            // LangId and the returned number tell these entries
                                            // apart, so two languages with the same number still
                                            // get their own entries.
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.LuminaireImage:
                                        // -1 stands for "no picture". The value does not depend on
                                        // language, so it is computed once outside the loop.
                                        value = art.Picture != null ? art.Picture.ID : -1;
                                        foreach (var langId in langIds)
                                        {
                                            // The same boxed int goes into the entry of every
                                            // language. A -1 is built and kept like any other
                                            // value. This differs from the LuminairePicture case
                                            // further down, where an entry survives only if its
                                            // helper reports success, so a missing file there
                                            // writes no row.
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.ExplanationText:
                                        foreach (var langId in langIds)
                                        {
                                            // GetDescription supplies the text for each language,
                                            // with articleId as owner. The MainText case below has
                                            // the same shape but calls GetAdvertisementText, so
                                            // the two categories hold different texts of the same
                                            // article.
                                            value = art.GetDescription(langId);
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // Only the first language-dependent info of the SpecialChars
                                    // type is used. The inner break leaves the scan after it. The
                                    // stored value is that info's id, not its text.
                                    case SearchCategories.Keywords:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // InformationTypeID is held as a number, so the enum
                                            // member is cast to int for the comparison. Unlike the
                                            // text-block cases further down, this case does not
                                            // test DialDefined, so the first SpecialChars info
                                            // counts whatever its DialDefined value is.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.SpecialChars)
                                            {
                                                value = langDepInfo.ID;
                                                foreach (var langId in langIds)
                                                {
                                                    // Every language gets the same id as its value.
                                                    // Example: a SpecialChars info with ID 42 and
                                                    // langIds {1, 2} build two entries, both with value
                                                    // 42 and with articleId as owner. The info's text
                                                    // itself is not written by this case.
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                // This break ends the LangDepInfos scan, not the
                                                // switch. Any further SpecialChars infos are
                                                // ignored.
                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.MainText:
                                        foreach (var langId in langIds)
                                        {
                                            // GetAdvertisementText is asked for each language.
                                            // Nothing in this case filters empty text. Dropping
                                            // empty values is left to the IsNullOrEmpty test in
                                            // the insert loop, so an entry with empty text can
                                            // still sit in the list until write time.
                                            value = art.GetAdvertisementText(langId);
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // Rows are written for the main mounting and for each optional
                                    // mounting. Each row is keyed by the mounting's own id, so the
                                    // alternatives stay distinct per language.
                                    case SearchCategories.MountingType:
                                        foreach (var langId in langIds)
                                        {
                                            // Either mounting node may be absent. In that case
                                            // only the rows of the other node are produced.
                                            if (art.MountingNode != null)
                                            {
                                                // Example: a main node with ID 10 and optionals with
                                                // IDs 11 and 12, with langIds {1, 2}, build six
                                                // entries: three owner ids times two languages. Each
                                                // value comes from GetValueFromMountingNode for that
                                                // node and language, so the same node can carry
                                                // different text per language.
                                                value = GetValueFromMountingNode(art.MountingNode, langId);
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, art.MountingNode.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }

                                            if (art.MountingOptionalsNode != null)
                                            {
                                                // Mountings is enumerated again for every language.
                                                // An empty list adds nothing. A null Mountings would
                                                // throw in the foreach and end the category in the
                                                // per-pair catch, and any entries already built for
                                                // the main node would stay in the list.
                                                foreach (var mount in art.MountingOptionalsNode.Mountings)
                                                {
                                                    value = GetValueFromMountingNode(mount, langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, mount.ID);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Same layout as MountingType, but it stores the raw mounting
                                    // type instead of its translated name. The value is repeated
                                    // for every language.
                                    case SearchCategories.RalnerenMountingTypeName:
                                        foreach (var langId in langIds)
                                        {
                                            if (art.MountingNode != null)
                                            {
                                                // MountingType is boxed as read, with no
                                                // translation, so all languages receive the same
                                                // value and only LangId tells those entries apart.
                                                // Owner ids follow the same node-by-node rule as
                                                // MountingType, main node first and then each
                                                // optional.
                                                value = art.MountingNode.MountingType;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, art.MountingNode.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }

                                            if (art.MountingOptionalsNode != null)
                                            {
                                                foreach (var mount in art.MountingOptionalsNode.Mountings)
                                                {
                                                    value = mount.MountingType;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, mount.ID);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // The main node and every optional mounting each contribute
                                    // their default distance under their own id.
                                    case SearchCategories.RalnerenMountingTypeDistance:
                                        foreach (var langId in langIds)
                                        {
                                            if (art.MountingNode != null)
                                            {
                                                // The MountingHeight category further down reads
                                                // DefaultDistance as well. Here every mounting
                                                // contributes, whatever its RalnerenMountingType,
                                                // whereas that category keeps suspended mountings
                                                // only. Both categories may therefore hold the same
                                                // number under different category names.
                                                value = art.MountingNode.DefaultDistance;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, art.MountingNode.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }

                                            if (art.MountingOptionalsNode != null)
                                            {
                                                foreach (var mount in art.MountingOptionalsNode.Mountings)
                                                {
                                                    value = mount.DefaultDistance;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, mount.ID);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Uses MountingHeight, whereas the MountingHeight category
                                    // further down uses DefaultDistance of suspended mountings
                                    // only.
                                    case SearchCategories.RalnerenMountingTypeHeight:
                                        foreach (var langId in langIds)
                                        {
                                            if (art.MountingNode != null)
                                            {
                                                // Example: a main node with ID 10 whose
                                                // MountingHeight is 2.5, and no optionals node,
                                                // builds one entry per language with value 2.5 and
                                                // owner 10. With an optionals node, each mounting in
                                                // it adds its own height under its own ID.
                                                value = art.MountingNode.MountingHeight;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, art.MountingNode.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }

                                            if (art.MountingOptionalsNode != null)
                                            {
                                                foreach (var mount in art.MountingOptionalsNode.Mountings)
                                                {
                                                    value = mount.MountingHeight;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, mount.ID);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Every design category whose subtype matches produces one row
                                    // per language. The value is capitalised, and DxID and ID are
                                    // passed as extra keys.
                                    case SearchCategories.DesignCategoryDesigner:
                                        foreach (var designCategory in art.DesignCategories)
                                        {
                                            // NodeSubType is compared with the Developer member.
                                            // Design categories of any other subtype are passed
                                            // over here, and one of the cases below may pick them
                                            // up instead. A category carries one subtype, so it
                                            // matches at most one of these design cases.
                                            if (designCategory.NodeSubType == (int) StructureEnums.DesignCategoryType.Developer)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    // GetName is turned into a string before
                                                    // FirstLetterToUpper, so the returned value must not
                                                    // be null for any language in langIds.
                                                    value = FirstLetterToUpper(designCategory.GetName(langId).ToString());
                                                    // This overload passes null as the owner id and
                                                    // identifies the row by the design category's DxID
                                                    // and ID instead.
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value.ToString(), null, designCategory.DxID, designCategory.ID);
                                                    if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // The following design-category cases differ only in the
                                    // subtype they filter on. The value handling matches
                                    // DesignCategoryDesigner.
                                    case SearchCategories.DesignCategoryProductCategory:
                                        foreach (var designCategory in art.DesignCategories)
                                        {
                                            // Example: two design categories of subtype
                                            // Product_Category with langIds {1, 2} build four
                                            // entries, two per design category. Each entry carries
                                            // that category's DxID and ID, so entries for the two
                                            // categories stay apart even when their names match.
                                            if (designCategory.NodeSubType == (int) StructureEnums.DesignCategoryType.Product_Category)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = FirstLetterToUpper(designCategory.GetName(langId).ToString());
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value.ToString(), null, designCategory.DxID, designCategory.ID);
                                                    if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.DesignCategoryInstallation:
                                        foreach (var designCategory in art.DesignCategories)
                                        {
                                            // Rows follow the order of art.DesignCategories and
                                            // then the order of langIds. Changing either order
                                            // changes only the order of insertion, since the
                                            // duplicate check and Distinct do not depend on
                                            // position.
                                            if (designCategory.NodeSubType == (int) StructureEnums.DesignCategoryType.Installation)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = FirstLetterToUpper(designCategory.GetName(langId).ToString());
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value.ToString(), null, designCategory.DxID, designCategory.ID);
                                                    if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.DesignCategoryLightDesign:
                                        foreach (var designCategory in art.DesignCategories)
                                        {
                                            // FirstLetterToUpper receives the string form of the
                                            // name. All design-category cases share that helper,
                                            // so the way it treats the remaining letters applies
                                            // to every subtype alike.
                                            if (designCategory.NodeSubType == (int) StructureEnums.DesignCategoryType.Light_Design)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = FirstLetterToUpper(designCategory.GetName(langId).ToString());
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value.ToString(), null, designCategory.DxID, designCategory.ID);
                                                    if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.DesignCategoryMarket:
                                        foreach (var designCategory in art.DesignCategories)
                                        {
                                            if (designCategory.NodeSubType == (int) StructureEnums.DesignCategoryType.Market)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = FirstLetterToUpper(designCategory.GetName(langId).ToString());
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value.ToString(), null, designCategory.DxID, designCategory.ID);
                                                    if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.DesignCategoryProtectionClass:
                                        foreach (var designCategory in art.DesignCategories)
                                        {
                                            // An article with no design category of this subtype
                                            // adds nothing here. infoWritten stays true, so the
                                            // pair still counts as implemented and is not logged
                                            // in _unimplementedCombinations.
                                            if (designCategory.NodeSubType == (int) StructureEnums.DesignCategoryType.Protection_Class)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = FirstLetterToUpper(designCategory.GetName(langId).ToString());
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value.ToString(), null, designCategory.DxID, designCategory.ID);
                                                    if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.DesignCategorySystemCategory:
                                        foreach (var designCategory in art.DesignCategories)
                                        {
                                            if (designCategory.NodeSubType == (int) StructureEnums.DesignCategoryType.System_Category)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = FirstLetterToUpper(designCategory.GetName(langId).ToString());
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value.ToString(), null, designCategory.DxID, designCategory.ID);
                                                    if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Only infos marked DialDefined == 1 count, and only the first
                                    // match is used. The text is taken per language from that one
                                    // info.
                                    case SearchCategories.IntOptic:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // DialDefined is part of the match. An IntOptic info
                                            // with a DialDefined other than 1 is passed over and
                                            // the scan goes on, so a later IntOptic info with
                                            // DialDefined 1 can still be the one used.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.IntOptic && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    // GetContent is called here with the language only.
                                                    // AdditionalTextEntries is the one case that also
                                                    // passes true. The text may differ per language
                                                    // while the info stays the same, and the owner stays
                                                    // articleId.
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                // Leaves the info scan after the first match, so a
                                                // second info of the same type never produces rows.
                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.ExtOptic:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // Example: infos [ExtOptic with DialDefined 0,
                                            // ExtOptic with DialDefined 1, ExtOptic with
                                            // DialDefined 1] use the second info only. The first
                                            // fails the DialDefined test, and the third is never
                                            // reached because of the inner break.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.ExtOptic && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    // The text blocks from here to PDFText4 follow the same
                                    // first-match, DialDefined-only rule. Only the information
                                    // type differs.
                                    case SearchCategories.LightSource:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // Each of these text blocks is independent. Requesting
                                            // both LightSource and Part2Luminaire runs two
                                            // separate scans of art.LangDepInfos, one per pair,
                                            // and each scan stops at its own first match.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.LightSource && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part2Luminaire:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // When no info matches, the category adds nothing and
                                            // infoWritten stays true. A missing text is therefore
                                            // not reported as an unimplemented pair and leaves no
                                            // trace in the error list.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part2Luminaire && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part3Compliance:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // The case label comes from SearchCategories and the
                                            // tested value from StructureEnums.InfoTypes. These
                                            // are two separate enums whose members share a name
                                            // here, and this case is the only link between them.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part3Compliance && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part4Glare:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // The content of the matched info becomes the value
                                            // for each language, with articleId as owner. Nothing
                                            // ties the row to the info's own ID, unlike Keywords,
                                            // which stores that ID as its value.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part4Glare && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part5Maintenance:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // Rows land in entries in the order of infosToUse, and
                                            // within this category in the order of langIds. The
                                            // Distinct before the insert keeps the first
                                            // occurrence of each entry, so insertion follows the
                                            // same order.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part5Maintenance && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part6Control:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part6Control && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part8Installation:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part8Installation && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part9DesignMarketing:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part9DesignMarketing && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part10SafetyInformation:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part10SafetyInformation && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part11EscapeRoll:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part11EscapeRoll && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part13EnergyEfficiencyCharts:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // This case stores text only. The
                                            // EnergyEfficiencyPicture case further down stores a
                                            // file id from slot "Pic4", so both categories
                                            // together cover text and picture.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part13EnergyEfficiencyCharts && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part16LogisticDataPallets:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // There are two logistic blocks. Part16 matches
                                            // Part16LogisticDataPallets, and Part17 matches
                                            // Part17LogisticalDataGeneral. Each keeps only its
                                            // first DialDefined match.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part16LogisticDataPallets && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part17LogisticDataGeneral:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // The category identifier reads LogisticData and the
                                            // info type reads LogisticalData. This case is the
                                            // only place in the method that maps one to the other.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part17LogisticalDataGeneral && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part18AirFlow:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part18AirFlow && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.PDFText1:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // PDFText1 matches InfoTypes.PdfText, which carries no
                                            // number. PDFText2 to PDFText4 match PdfText2 to
                                            // PdfText4 in order, so the numbering is shifted only
                                            // for the first one.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.PdfText && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.PDFText2:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.PdfText2 && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.PDFText3:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.PdfText3 && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.PDFText4:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // These text blocks store text only. The LuminairePdf
                                            // and PDF2 to PDF10 cases below store file ids from
                                            // the slots "PDF1" to "PDF10" instead. The two groups
                                            // share names but read different parts of the article.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.PdfText4 && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    // Additional texts share one information type and are told
                                    // apart by TypeName. The match on "text21" is exact and
                                    // case-sensitive.
                                    case SearchCategories.AdditionalText21:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // All three conditions must hold: the AdditionalText
                                            // type, TypeName exactly "text21", and DialDefined 1.
                                            // A TypeName "text021" fails here, yet
                                            // AdditionalTextEntries would parse it to 21 and
                                            // include it there.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text21" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText22:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // When both AdditionalText22 and AdditionalTextEntries
                                            // are requested, the same content is gathered twice.
                                            // Here it goes under category AdditionalText22 taken
                                            // from info.Value. There it goes under the string
                                            // "AdditionalText22", built from the number and passed
                                            // through another constructor.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text22" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText23:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // This case requires InformationTypeID to be
                                            // AdditionalText, unlike AdditionalTextEntries. An
                                            // info of another type named "text23" is ignored here
                                            // but accepted there, as long as its DialDefined is 1.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text23" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText24:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // Here GetContent is called without the true flag that
                                            // AdditionalTextEntries passes. The two categories
                                            // therefore call GetContent differently for the same
                                            // info.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text24" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText25:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // Only the first info named "text25" with DialDefined
                                            // 1 is used. A second info with the same name adds
                                            // nothing here, whereas AdditionalTextEntries does not
                                            // stop at a match and would write both.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text25" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText26:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text26" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText27:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text27" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText28:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text28" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText29:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // Cases text21 to text30 each scan art.LangDepInfos
                                            // again, so requesting all ten makes ten passes over
                                            // the same list. Each pass ends at its first match.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text29" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    case SearchCategories.AdditionalText30:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // text30 is the last name with a case of its own.
                                            // text31 and above reach the search table only through
                                            // AdditionalTextEntries, where the category string is
                                            // built from the number.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.AdditionalText && langDepInfo.TypeName == "text30" && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    // Covers every additional text above 20 in one pass. The
                                    // category name is built from the number, so the column keeps
                                    // no enum value. Example: TypeName "text34" gives category
                                    // "AdditionalText34".
                                    case SearchCategories.AdditionalTextEntries:
                                        // Unlike the numbered cases, this scan does not stop at a
                                        // match, so every qualifying info adds rows. DialDefined
                                        // is tested first, so only infos with DialDefined 1 reach
                                        // Contains. A null TypeName on such an info throws there
                                        // and ends the category, keeping the rows already built.
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // This matches any TypeName that contains "text" and
                                            // is not limited to AdditionalText infos. Whatever
                                            // remains after removing "text" must be an integer,
                                            // otherwise Convert throws and the whole category is
                                            // logged as an error.
                                            if (langDepInfo.DialDefined == 1 && langDepInfo.TypeName.Contains("text"))
                                            {
                                                // Replace removes every occurrence of "text", not
                                                // only the prefix.
                                                var nr = Convert.ToInt32(langDepInfo.TypeName.Replace("text", string.Empty));
                                                // Numbers up to 20 are skipped here. Texts 21 to 30
                                                // also have their own categories, so those appear
                                                // both under their own category and here.
                                                if (nr > 20)
                                                    foreach (var langId in langIds)
                                                    {
                                                        // The extra true argument to GetContent is used only
                                                        // in this case.
                                                        value = langDepInfo.GetContent(langId, true);
                                                        // Example: TypeName "text25" becomes "25" after
                                                        // Replace, nr 25 passes the test, and every language
                                                        // gets an entry with category "AdditionalText25".
                                                        // TypeName "text7" gives 7 and adds nothing. Two
                                                        // infos that both parse to 25 each build their own
                                                        // entries.
                                                        var category = string.Format("AdditionalText{0}", nr);
                                                        // This overload takes the category as a string in
                                                        // place of info.Value, so the entry carries the
                                                        // built name. The article remains the owner, as in
                                                        // the fixed cases 21 to 30.
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, category, value, articleId);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }
                                            }
                                        }

                                        break;
                                    // The row starts with value -1 and is kept only if
                                    // AddBasicAdditionalFileIdToEntry reports success. The file
                                    // slot name "Pic1" selects which attached file is used.
                                    case SearchCategories.LuminairePicture:
                                        foreach (var langId in langIds)
                                        {
                                            // A new entry is built for each language and handed to
                                            // the helper, so the helper runs once per language and
                                            // decides for each entry whether it is kept. With
                                            // langIds {1, 2} the helper is therefore called twice
                                            // for "Pic1".
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            // ref lets the helper replace the value on the entry.
                                            // An entry for which the helper returns false is
                                            // dropped, so a missing file writes no row.
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic1", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.ImplantingDiagram:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            // The slot string passed to the helper, here "Pic2",
                                            // is what selects the attached file. The category only
                                            // names the column. Slot and category are paired
                                            // solely by this case.
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic2", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    // The following picture, PDF and file cases differ only in the
                                    // slot name passed to the helper.
                                    case SearchCategories.IesDiagram24Pictures:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic3", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.EnergyEfficiencyPicture:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            // Slot "Pic4" belongs to EnergyEfficiencyPicture. An
                                            // entry kept here holds whatever value the helper
                                            // placed on it through ref, in place of the starting
                                            // -1.
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic4", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.Picture5:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic5", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.Picture6:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic6", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.Picture7:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic7", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.Picture8:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic8", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.Picture9:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic9", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.Picture10:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "Pic10", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    // PDF slots are named "PDF1" to "PDF10", and the first one is
                                    // indexed under LuminairePdf.
                                    case SearchCategories.LuminairePdf:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF1", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF2:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF2", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF3:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF3", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF4:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF4", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF5:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF5", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF6:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF6", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF7:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF7", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF8:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF8", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF9:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF9", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.PDF10:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "PDF10", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    // Generic file slots "File1" to "File10" use the same
                                    // add-if-found rule.
                                    case SearchCategories.File1:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            // File slots follow the picture and PDF pattern. Each
                                            // of these thirty file cases builds at most one entry
                                            // per language, because the slot is fixed and a
                                            // rejected entry is dropped.
                                            if (AddBasicAdditionalFileIdToEntry(art, "File1", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File2:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File2", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File3:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File3", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File4:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File4", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File5:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File5", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File6:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File6", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File7:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File7", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File8:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File8", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File9:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File9", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    case SearchCategories.File10:
                                        foreach (var langId in langIds)
                                        {
                                            var sectLe = new SearchTableEntry(articleId, langId, info.Key, info.Value, -1, articleId);
                                            if (AddBasicAdditionalFileIdToEntry(art, "File10", ref sectLe))
                                                if (!entries.Contains(sectLe))
                                                    entries.Add(sectLe);
                                        }

                                        break;
                                    // The numeric content does not depend on the language, yet it
                                    // is recomputed for each one. Moving it out of the loop does
                                    // not change the rows.
                                    case SearchCategories.StartingCurrentPeak:
                                        foreach (var langId in langIds)
                                        {
                                            value = GetInfoNumericContent(art, StructureEnums.InfoTypes.StartingCurPeak);
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // These yes/no attributes are read once by replication id and
                                    // repeated for every language. The number is stored as
                                    // returned, so absent data writes whatever
                                    // GetNumericLumSearchInfo returns for it.
                                    case SearchCategories.DaliAddressableLight:
                                        // The id string is passed unchanged to
                                        // GetNumericLumSearchInfo together with the article id.
                                        // The cases in this group differ only in that string and
                                        // in the category, so a new yes/no attribute needs a case
                                        // with its own id.
                                        value = GetNumericLumSearchInfo(articleId, "4ff360bf30b2442ea7046b50ac672eb3");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.DimmingAbility:
                                        // The value is read once, before the language loop. A
                                        // throw here ends the category before any entry is built,
                                        // so no partial rows remain for it.
                                        value = GetNumericLumSearchInfo(articleId, "f541a542d25944b695e494d970e1c7d9");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.StrobofreeLight:
                                        value = GetNumericLumSearchInfo(articleId, "3e76e2c678d54090ad506d147a37df5e");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.Glare:
                                        // The value is whatever number GetNumericLumSearchInfo
                                        // returns, written unchanged. Only the flag groups further
                                        // down compare that number with 1.
                                        value = GetNumericLumSearchInfo(articleId, "9e40b171b6f840afa4bb35c3de401aa3");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.Insect:
                                        value = GetNumericLumSearchInfo(articleId, "9225018f1d1c4fe5a352ab044ac238b4");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.Impulse:
                                        value = GetNumericLumSearchInfo(articleId, "dd7908ca5f714df3b04c6162d0763493");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.RgpFree:
                                        value = GetNumericLumSearchInfo(articleId, "bfcd2378611740b2a7de12a959a7ca12");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.NoInterferenceWithPacemakers:
                                        value = GetNumericLumSearchInfo(articleId, "be09dd5320f844dfb5101c5bf80cba43");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // For a group of attributes, every id whose numeric value is
                                    // exactly 1 adds its translated attribute name per language.
                                    // The rows therefore hold the labels of the flags that are
                                    // set, not the flags themselves.
                                    case SearchCategories.AdaptationToVdtRequirement:
                                        var lumIds = new List<string>
                                                     {
                                                         "b38c0f3eec0544f9a8cc386df35f6b5d",
                                                         "9aee703b0f71476ba190062c63379cc1",
                                                         "fd7262962632487bbd2ca41dc0de9136",
                                                         "fc2c0b50017a451eb31e1c2fba234768",
                                                         "b2159f3ac2ec47aea0c3700f0a6ae0a7",
                                                         "cbebb93f9ad442b7a7eef01f3d64aa1b",
                                                         "b7f1d4098dcf4c0cb8d751c8f833b3c7",
                                                         "07c9bfb451c143f6b532066212efff7e",
                                                         "2de9f19b40ef46fb968904809920bb7e",
                                                         "f9079d131fc44979836328abf26cfad3",
                                                         "5d5a3b8d99e548db83ada9b9a4247703",
                                                         "e5122065a2234e3ebb0179ed498b25a1",
                                                         "c8046b0836c14473a505f058b89e557f",
                                                         "bc922d2625b249f4a07c78d3e8e8eb67",
                                                         "f0de929c4446496aa5b552cd9f99a303",
                                                         "bba1f43a547b463bb80d64894a771dec",
                                                         "a97690b11ed445208d74205642dc539a",
                                                         "84416be7152442e798b4a3e34f3cd1de",
                                                         "ffad0e112ba94313b9006afd11985ae3",
                                                         "1ef01ac649e64445adaf3ce7f4901491"
                                                     };
                                        // Rows from different ids differ only in value, so several
                                        // set flags give several rows per language.
                                        foreach (var lumId in lumIds)
                                        {
                                            // Each id costs one lookup, so this group makes twenty
                                            // lookups per article whether or not any label is
                                            // written. The list is rebuilt each time this case
                                            // runs.
                                            var res2 = GetNumericLumSearchInfo(articleId, lumId);
                                            // Only exactly 1 adds rows. 0, 2 or any other number
                                            // adds nothing for that id. Example: if the third and
                                            // seventh ids return 1, each language gets two entries
                                            // holding those ids' labels, the third first.
                                            if (res2 == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    // GetLumSearchAttributeTranslation is keyed by the
                                                    // id and the language, not by the article. Every
                                                    // article with the flag set therefore gets the same
                                                    // label text for a given language.
                                                    value = GetLumSearchAttributeTranslation(lumId, langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Same flag-to-label rule as the VDT group, for three ids.
                                    case SearchCategories.LedLifetime:
                                        var ledIds = new List<string>();
                                        ledIds.Add("cae1b5c98cb7423987ef56381dad6594");
                                        ledIds.Add("cbb9e44d8323432fb2a97a301b87fb3d");
                                        ledIds.Add("ba3726697673493998c1b5150f558739");
                                        // Three lookups per article. For each id that returns 1,
                                        // one label per language is written, so the case adds
                                        // between zero and three entries per language.
                                        foreach (var lumId in ledIds)
                                        {
                                            var res2 = GetNumericLumSearchInfo(articleId, lumId);
                                            if (res2 == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = GetLumSearchAttributeTranslation(lumId, langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Same flag-to-label rule.
                                    case SearchCategories.UseInHumidAreas:
                                        var emissionRateHumidIds = new List<string>
                                                           {
                                                               "453205218e9e470186fc0a48db280635",
                                                               "e73cc7cfc23f4a4d9453eb7d083f12dd",
                                                               "bbf300b82cea4f5ab3132f4c20abc17c",
                                                               "4fa6f3d4d6b74624b087de0118e6c4cc",
                                                               "d338ca19d4a645fba2ba51d265ef3f4b",
                                                               "c448b6ab742f4bbdbba2cbe9a0ea0479",
                                                               "de397c405274483c90b9e1a700c7d523",
                                                               "896b188f719349fca14db46cc6e401ec",
                                                               "bdc31198d0794102b86fe24a7977f8ed",
                                                               "7a648c0ddea54fe69382c228b56af36a",
                                                               "209da9564d744b5b84b191d94fdc05c5",
                                                               "fb195b5013914073ad77cf030b963b79",
                                                               "ae296d7cedc0422db3b3ebf9b2d70e6e",
                                                               "5117ac9506564f4ab9b3414c81a46731",
                                                               "f47a6091b9194be9ba88b264eea2a185",
                                                               "f08840208070491c97744759ce162925",
                                                               "7be655be1987461d8b3f5489c1dc083a",
                                                               "d2540fe953204327a4c3e156d3e0e2fb"
                                                           };
                                        // Eighteen ids, each looked up once per article and in
                                        // list order. Labels of set flags are written in that
                                        // order, one entry per language each.
                                        foreach (var lumId in emissionRateHumidIds)
                                        {
                                            var res2 = GetNumericLumSearchInfo(articleId, lumId);
                                            if (res2 == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = GetLumSearchAttributeTranslation(lumId, langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Same flag-to-label rule.
                                    case SearchCategories.UseInHazardousAreas:
                                        var emissionRateHazard = new List<string>
                                                           {
                                                               "b9b02d4dcc1f4087a1ec346b3c4564d1",
                                                               "fc805290528240928c80945145f5a311",
                                                               "50b32ef746224a7cb3aeec3c40d2ca36",
                                                               "1c0eb426f1c14eb1b913cc3e6396a994",
                                                               "4918ae051d834d058303e0695f230f7b",
                                                               "45002de761ac4f24a7ce4730c18cc0e1",
                                                               "9290785b4cb741b7a9bf6bdff9fd8bcf",
                                                               "add13cf7f6e14fc8aa54bca2a5e76640",
                                                               "445b890c4d914749bb9b452fd81059df",
                                                               "53ad0fecc9dc48b885e10894f941835e",
                                                               "0263d5dbaf4342fe8084c70fc457f5cd",
                                                               "6a3af60a028949a3a5fd9dddb3ccdd55",
                                                               "bbe8c9e72bef4adbb3f65d1007825fe1",
                                                               "370c0e6975424bc2b1e3ebad74b4b8e9",
                                                               "d3341efc42824c0c9c4e224b96a6085c",
                                                               "9520994cf6d04c4b8ac70a35751ce780",
                                                               "6a5d14290d324a23b7044e50306b64ce",
                                                               "168e7b1136844633a4c21a47bc49e423",
                                                               "96a592ed5b194ac3a2e5b39f7be3112a"
                                                           };
                                        // Nineteen ids. The rule is the same as for the humid-area
                                        // group: an exact 1 writes the id's translated label for
                                        // every language.
                                        foreach (var lumId in emissionRateHazard)
                                        {
                                            var res2 = GetNumericLumSearchInfo(articleId, lumId);
                                            if (res2 == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = GetLumSearchAttributeTranslation(lumId, langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Same flag-to-label rule.
                                    case SearchCategories.SpecialFeatures:
                                        var specialFeatureIds = new List<string>
                                                           {
                                                               "2bf62ba5e54742f2a3a5fa6ac0c31e27",
                                                               "3970d550fd56434dbb1312823c426884",
                                                               "4b7b4e6ddb444e57b5dafc532e117158",
                                                               "324bc4e1ec7c4457b1e0676b84bc047b",
                                                               "920fa2303cdb4b48a2a525b925c0112a",
                                                               "b5c706e5c7e34841b5478fdba568eceb",
                                                               "bcd083334f454c77b8e9bd7ab95524b0",
                                                               "7cbc1606dd8240a98db9838d9db85b3e",
                                                               "e59d39dc7e184c37a373bf2523d6357b",
                                                               "b5d2ba75c2604276934c9abe80877d36",
                                                               "f5d315061ac14431883638125a3deadd"
                                                           };
                                        // Eleven ids. Several set flags give several entries per
                                        // language, which differ only in value.
                                        foreach (var lumId in specialFeatureIds)
                                        {
                                            var res2 = GetNumericLumSearchInfo(articleId, lumId);
                                            if (res2 == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = GetLumSearchAttributeTranslation(lumId, langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // One row per sketch and per language, holding the sketch id.
                                    case SearchCategories.ManufacturerSketches:
                                        // GetAllSketches is read from art.LUMSearchManufFeatures.
                                        // A null property throws here and ends the category before
                                        // any entry is built.
                                        var gliderSketches = art.LUMSearchManufFeatures.GetAllSketches();
                                        foreach (var gliderSketch in gliderSketches)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                value = gliderSketch.ID;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                // This Add has no Contains test, so equal entries
                                                // may gather here. The Distinct before the insert
                                                // collapses them, so each one is written once.
                                                entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    // If ULDEngine cannot build data items, the exception is
                                    // swallowed and the category produces no rows. A single data
                                    // item without any light emitting object is reported as an
                                    // error instead.
                                    case SearchCategories.FNumber:
                                        try
                                        {
                                            // Each photometry case asks ULDEngine again. An
                                            // article that requests FNumber, SizeLamp and
                                            // ReferenceLdc therefore makes three GetDataItems
                                            // calls, each possibly failing on its own.
                                            dataItemList = ULDEngine.GetDataItems(art);
                                        }
                                        catch (Exception)
                                        {
                                            dataItemList = new List<DataItem>();
                                        }

                                        // The throw requires exactly one data item and fires on
                                        // its first iteration, before that item adds anything. The
                                        // failed category therefore leaves entries untouched, and
                                        // only the error entry with language -1 records it.
                                        foreach (var dataItem in dataItemList)
                                        {
                                            // The check applies only when there is exactly one
                                            // data item. With several items, an empty one is
                                            // skipped silently.
                                            if (dataItemList.Count == 1 && dataItem.LEOList.Count == 0)
                                                throw new Exception("No light emitting surface found.");

                                            // Non-emergency surfaces sort before emergency ones,
                                            // because false orders before true, so their rows are
                                            // added first.
                                            foreach (var leo in dataItem.LEOList.OrderBy(leo => leo.LightEmittingSurface.Emergency))
                                                WriteLdcEntry(leo, articleId, langIds, info.Key, info.Value, entries);

                                        }

                                        break;
                                    // The socket text of each surface is stored under the
                                    // surface's id. A null socket or the literal "---" adds no
                                    // row.
                                    case SearchCategories.SizeLamp:
                                        try
                                        {
                                            dataItemList = ULDEngine.GetDataItems(art);
                                        }
                                        catch (Exception)
                                        {
                                            dataItemList = new List<DataItem>();
                                        }

                                        foreach (var dataItem in dataItemList)
                                        {
                                            if (dataItemList.Count == 1 && dataItem.LEOList.Count == 0)
                                                throw new Exception("No light emitting surface found.");

                                            foreach (var leo in dataItem.LEOList.OrderBy(leo => leo.LightEmittingSurface.Emergency))
                                            {
                                                // Equals is called on Content, so a socket whose
                                                // Content is null throws here and ends the category.
                                                // Example: two surfaces with sockets "E27" and "---"
                                                // write rows only for the first.
                                                if (leo.LightEmittingSurface.Socket != null && !leo.LightEmittingSurface.Socket.Content.Equals("---"))
                                                {
                                                    value = leo.LightEmittingSurface.Socket.Content;
                                                    foreach (var langId in langIds)
                                                    {
                                                        // The owner is the surface id, so two surfaces with
                                                        // the same socket text still give separate entries.
                                                        // Surfaces are visited non-emergency first, as in
                                                        // FNumber.
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value,
                                                            leo.LightEmittingSurface.ID);
                                                        if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    // The light distribution type is translated per language and
                                    // keyed by surface id.
                                    case SearchCategories.ReferenceLdc:
                                        try
                                        {
                                            dataItemList = ULDEngine.GetDataItems(art);
                                        }
                                        catch (Exception)
                                        {
                                            dataItemList = new List<DataItem>();
                                        }

                                        foreach (var dataItem in dataItemList)
                                        {
                                            if (dataItemList.Count == 1 && dataItem.LEOList.Count == 0)
                                                throw new Exception("No light emitting surface found.");

                                            foreach (var leo in dataItem.LEOList.OrderBy(leo => leo.LightEmittingSurface.Emergency))
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    // GetLumDistFromId turns the surface's LumDistType
                                                    // into text for the language. Unlike SizeLamp there
                                                    // is no filter, so every surface adds one entry per
                                                    // language.
                                                    value = GetLumDistFromId(leo.LightEmittingSurface.LumDistType, langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, leo.LightEmittingSurface.ID);
                                                    if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // The helper builds complete entries. A null result means
                                    // nothing is added, with no duplicate check.
                                    case SearchCategories.LightEmittingObjName:
                                        // GetArticleLightSourceNames receives the whole langIds
                                        // list and returns finished entries, so the language loop
                                        // happens inside that helper. Its entries skip the
                                        // Contains test, and duplicates among them are removed
                                        // only by the Distinct before the insert.
                                        var sourceNames = GetArticleLightSourceNames(art, langIds);
                                        if (sourceNames != null)
                                            entries.AddRange(sourceNames);
                                        break;
                                    case SearchCategories.ProductType:
                                        // The product type id is stored as a double so that the
                                        // value lands in the numeric column.
                                        value = (double) art.ProductTypeID;
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // Exit signs write the name of every type id from
                                    // ExitsignsRightArrow up to, but not including,
                                    // ExitsignsLeftArrow. Other articles write only their own type
                                    // name. Empty names are skipped.
                                    case SearchCategories.LDProductType:
                                        foreach (var langId in langIds)
                                        {
                                            // This test sits inside the language loop, although
                                            // the product type does not depend on language. The
                                            // same branch is taken for every language.
                                            if (art.ProductTypeID == (int) ProductType.ExitSigns)
                                            {
                                                // The upper bound is exclusive, so
                                                // ExitsignsLeftArrow itself never gets a name row.
                                                for (var i = (int) ExitSign.ExitsignsRightArrow; i < (int) ExitSign.ExitsignsLeftArrow; i++)
                                                {
                                                    // GetLazyProductTypeNames is called for every id in
                                                    // the range for every language. With R ids and L
                                                    // languages that is R × L lookups.
                                                    value = GetLazyProductTypeNames(i, langId);
                                                    // value.ToString() throws if the helper returns
                                                    // null, which ends the category with the rows built
                                                    // so far kept.
                                                    if (!string.IsNullOrEmpty(value.ToString()))
                                                    {
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // For products other than exit signs, only
                                                // ProductTypeID itself is looked up, giving at most
                                                // one entry per language.
                                                value = GetLazyProductTypeNames(art.ProductTypeID, langId);
                                                if (!string.IsNullOrEmpty(value.ToString()))
                                                {
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    /////////////////////////////
                                    //////  Messdaten  //////////
                                    ///////////////////////
                                    case SearchCategories.NumberLamps:
                                        //Calculate and write the lamp number which is equal to the optional default lamps
                                        var dataItems = ULDEngine.GetDataItems(art);
                                        // Unlike most photometry cases, GetDataItems is not
                                        // wrapped here. An exception from ULDEngine ends the
                                        // category in the per-pair catch instead of writing 0. An
                                        // object with neither lamp data nor optionals adds nothing
                                        // to the count.
                                        var dNumLamps = 0d;
                                        foreach (var item in dataItems)
                                        {
                                            // For each light emitting object, the fixed lamp data
                                            // counts if present. Otherwise the first optional lamp
                                            // data counts after sorting. Example: fixed 2 lamps
                                            // plus optionals sorted with 3 first gives 5.
                                            foreach (var leo in item.LEOList)
                                                if (leo.LampData != null)
                                                    dNumLamps += leo.LampData.Equip.NoLamps;
                                                else if (leo.LampDataOptionals != null && leo.LampDataOptionals.Count > 0)
                                                {
                                                    // Sorting changes the shared LampDataOptionals list
                                                    // in place, so later users of this object see the
                                                    // sorted order.
                                                    leo.LampDataOptionals.Sort();
                                                    // Sort without a comparer uses the default
                                                    // comparison of the element type. That comparison
                                                    // decides which optional lands at index 0 and so
                                                    // whose NoLamps counts.
                                                    dNumLamps += leo.LampDataOptionals[0].Equip.NoLamps;
                                                }
                                        }

                                        foreach (var langId in langIds)
                                        {
                                            // dNumLamps is passed as a double, and every language
                                            // gets the same number. An article whose objects have
                                            // no lamp data writes 0.
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, dNumLamps, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // Counts light emitting objects over all data items. Example:
                                    // items with 2 and 1 objects give 3.
                                    case SearchCategories.NumberLightEmittingSurfaces:
                                        var dNumActiveLampGroups = 0d;

                                        // Not wrapped in a try, unlike FNumber, so a ULDEngine
                                        // failure ends this category with no entry.
                                        foreach (var dataItem in ULDEngine.GetDataItems(art))
                                            dNumActiveLampGroups += dataItem.LEOList.Count;

                                        foreach (var langId in langIds)
                                        {
                                            // The count is a double. An article with no data items
                                            // writes 0 for every language, subject only to the
                                            // IsNullOrEmpty test at insert time.
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, dNumActiveLampGroups, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;

                                    case SearchCategories.EanNumber:
                                        // Ean is taken as stored and repeated for every language,
                                        // with articleId as owner.
                                        value = art.Ean;
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.DefaultLamps:
                                        foreach (var langDepInfo in art.LangDepInfos)
                                        {
                                            // DefaultLamps reads Lamps infos from LangDepInfos
                                            // with the first-match, DialDefined rule. The
                                            // NumberLamps count above is computed from data items,
                                            // not from this text.
                                            if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Lamps && langDepInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = langDepInfo.GetContent(langId);
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }

                                                break;
                                            }
                                        }

                                        break;
                                    // This and the following range descriptions come from
                                    // art.Infos, not LangDepInfos. The same content goes to every
                                    // language, and every matching info adds rows because there is
                                    // no break.
                                    case SearchCategories.WattageRangeDescription:
                                        foreach (var articleInfo in art.Infos)
                                        {
                                            if (articleInfo.InformationTypeID == (int) StructureEnums.InfoTypes.WattageRange && articleInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    // Example: two WattageRange infos with DialDefined 1
                                                    // and langIds {1, 2} build four entries, two values
                                                    // times two languages, all with articleId as owner.
                                                    value = articleInfo.Content;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.LightFluxRangeDescription:
                                        foreach (var articleInfo in art.Infos)
                                        {
                                            if (articleInfo.InformationTypeID == (int) StructureEnums.InfoTypes.EmittedLuminatingFluxRange && articleInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = articleInfo.Content;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.TaDescription:
                                        foreach (var articleInfo in art.Infos)
                                        {
                                            if (articleInfo.InformationTypeID == (int) StructureEnums.InfoTypes.TaRange && articleInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    value = articleInfo.Content;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.ColourTemperatureRangeDescription:
                                        foreach (var articleInfo in art.Infos)
                                        {
                                            if (articleInfo.InformationTypeID == (int) StructureEnums.InfoTypes.ColorTemperatureRange && articleInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    // The info type is spelled ColorTemperatureRange and
                                                    // the category ColourTemperatureRangeDescription.
                                                    // This case maps one to the other.
                                                    value = articleInfo.Content;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.LifetimeDescription:
                                        foreach (var articleInfo in art.Infos)
                                        {
                                            if (articleInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Lifetime && articleInfo.DialDefined == 1)
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    // Lifetime infos come from art.Infos. They are
                                                    // separate from the flag group read by LedLifetime,
                                                    // so the two categories can hold unrelated values.
                                                    value = articleInfo.Content;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Each of the two attribute ids adds its translated label when
                                    // its numeric value is 1. Either, both or neither may apply.
                                    case SearchCategories.DimmablePicture:
                                        // The same id is used twice, once for the numeric check
                                        // and once for the label. Changing one string without the
                                        // other would write a label for a flag that was not
                                        // checked.
                                        if (GetNumericLumSearchInfo(articleId, "3f40cfa7af9f4936b27a40564274b147") == 1)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                value = GetLumSearchAttributeTranslation("3f40cfa7af9f4936b27a40564274b147", langId);
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        // Example: if only the second id returns 1, each language
                                        // gets one entry holding that id's label. If both return
                                        // 1, each language gets two entries.
                                        if (GetNumericLumSearchInfo(articleId, "5bf21f198ec345fca1f33d50aa4ca686") == 1)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                value = GetLumSearchAttributeTranslation("5bf21f198ec345fca1f33d50aa4ca686", langId);
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.TronicLampChecked:
                                        // Unlike the flag groups, the raw number is written
                                        // whatever it is, subject only to the IsNullOrEmpty test
                                        // at insert time.
                                        value = GetNumericLumSearchInfo(articleId, "a60bf1254d68400a82312aa2e1ede98e");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.TronicSuitedForCompactFluorescentLamps:
                                        value = GetNumericLumSearchInfo(articleId, "397a6ef79465444682917d1d46e9e461");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.SafeTimeLeadingPhase:
                                        value = GetNumericLumSearchInfo(articleId, "3f19dad2bda3472ca9aeb6698e1b85ec");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.SpotBeamAdjustment:
                                        value = GetNumericLumSearchInfo(articleId, "76bca149646049c7915e700e4ac843d6");
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // Only suspended mountings count, and the value is the default
                                    // distance. Non-suspended main and optional mountings write
                                    // nothing.
                                    case SearchCategories.MountingHeight:
                                        // The main node and each optional are tested on their own.
                                        // A main mounting that is not suspended does not stop rows
                                        // for suspended optionals.
                                        if (art.MountingNode != null && art.MountingNode.RalnerenMountingType == (int) DxfExtTypeMounting.SuspendedMountedLightingFixture)
                                        {
                                            value = art.MountingNode.DefaultDistance;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, art.MountingNode.ID); //Mounting -> can be derived
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        if (art.MountingOptionalsNode != null)
                                            foreach (var modification in art.MountingOptionalsNode.Mountings)
                                            {
                                                // Each suspended optional writes its own
                                                // DefaultDistance under its own ID, so several
                                                // suspended optionals give several entries per
                                                // language.
                                                if (modification.RalnerenMountingType == (int) DxfExtTypeMounting.SuspendedMountedLightingFixture)
                                                {
                                                    value = modification.DefaultDistance;
                                                    foreach (var langId in langIds)
                                                    {
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, modification.ID); //Mounting -> can be derived
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }
                                                }
                                            }

                                        break;
                                    // The info's content is stored unchanged and repeated for
                                    // every language. A missing info writes no row.
                                    case SearchCategories.InstallationLdc:
                                        // GetInfoFromArticle returns one info of the requested
                                        // type, or null. With null this case adds nothing and the
                                        // pair still counts as implemented.
                                        var info1 = GetInfoFromArticle(art, StructureEnums.InfoTypes.LdcFluxInstallation);
                                        if (info1 != null)
                                        {
                                            value = info1.Content;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.OutdoorReflectorQuality:
                                        // Content is written as read for every language.
                                        // Reflector-quality texts are not looked up per language
                                        // in any of these cases.
                                        var info2 = GetInfoFromArticle(art, StructureEnums.InfoTypes.OutdoorReflectorQuality);
                                        if (info2 != null)
                                        {
                                            value = info2.Content;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.IndoorReflectorQuality:
                                        var info3 = GetInfoFromArticle(art, StructureEnums.InfoTypes.IndoorReflectorQuality);
                                        if (info3 != null)
                                        {
                                            value = info3.Content;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.RoadReflectorQuality:
                                        var info5 = GetInfoFromArticle(art, StructureEnums.InfoTypes.RoadReflectorQuality);
                                        if (info5 != null)
                                        {
                                            value = info5.Content;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.Status:
                                        // Status is cast to double before boxing, so its value
                                        // enters the entry as a double, like ProductType.
                                        value = (double) art.Status;
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // DateTime.ToString uses the current culture, so the stored
                                    // text depends on the machine running the export.
                                    case SearchCategories.LastModified:
                                        var date = art.LastModified;
                                        value = date.ToString();
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.LightEmittingSurfaces:
                                        try
                                        {
                                            dataItemList = ULDEngine.GetDataItems(art);
                                        }
                                        catch (Exception)
                                        {
                                            dataItemList = new List<DataItem>();
                                        }

                                        foreach (var dataItem in dataItemList)
                                        {
                                            if (dataItemList.Count == 1 && dataItem.LEOList.Count == 0)
                                                throw new Exception("No light emitting surface found.");

                                            // WriteLorEntry adds the entries of each object
                                            // itself, visiting objects in the same Emergency order
                                            // as FNumber.
                                            foreach (var leo in dataItem.LEOList.OrderBy(leo => leo.LightEmittingSurface.Emergency))
                                                WriteLorEntry(leo, articleId, langIds, info.Key, info.Value, entries);
                                        }

                                        break;
                                    // A UGR value is written only when the article has exactly one
                                    // light emitting object in total and that object's
                                    // distribution type is 1.
                                    case SearchCategories.NumberOfIndoorOutdoorLes:
                                        try
                                        {
                                            dataItemList = ULDEngine.GetDataItems(art);
                                        }
                                        catch (Exception)
                                        {
                                            dataItemList = new List<DataItem>();
                                        }

                                        // Counts every light emitting object across all data
                                        // items, whatever its LumDistType. This total is what the
                                        // single-object test below checks.
                                        int numIndoorOutdoorLes = 0;
                                        LEO uldLeo = null;
                                        foreach (var dataItem in dataItemList)
                                        {
                                            if (dataItemList.Count == 1 && dataItem.LEOList.Count == 0)
                                                throw new Exception("No light emitting surface found.");

                                            foreach (var leo in dataItem.LEOList.OrderBy(leo => leo.LightEmittingSurface.Emergency))
                                            {
                                                // If several objects had type 1 the last one would
                                                // win, but the count check below then rejects the
                                                // article anyway.
                                                if (leo.LightEmittingSurface.LumDistType == 1)
                                                    uldLeo = leo;
                                                numIndoorOutdoorLes++;
                                            }
                                        }

                                        // Example: one data item with one object of LumDistType 1
                                        // passes. Two objects fail the count test and write
                                        // nothing, even if only one of them has type 1.
                                        if (numIndoorOutdoorLes == 1 && uldLeo != null)
                                        {
                                            var table = default(IUgrTableResults);
                                            // A null LDC on the surface throws at ldcRef.ID and
                                            // ends the category before any file is read.
                                            var ldcRef = uldLeo.LightEmittingSurface.LDC;
                                            // The photometry file is loaded by the LDC id, parsed
                                            // and passed to the UGR calculator. The stream is
                                            // disposed before the table is read, so the results
                                            // must not depend on it.
                                            using (var stream = new MemoryStream(_dba.GetFile(ldcRef.ID, true).BinaryContent))
                                            {
                                                // GetFile is called with the LDC id and true. A null
                                                // BinaryContent makes the MemoryStream constructor
                                                // throw ArgumentNullException, which ends the
                                                // category.
                                                var imp = Landeno.PhotometrySuite.Import.Module.CreatePhotometryParser(LorReturnMode.Ignore);
                                                var doc = imp.Parse(stream, false);
                                                // The calculator arguments are 0.25
                                                // spacing-to-height ratio, then 0 and 2 as passed.
                                                // The table then answers the lookup below.
                                                table = Landeno.PhotometrySuite.Analytics.Module.CreateUgrCalculator(doc, UgrShr.Shr025, 0d, 2d).GetUgrTableResults();
                                            }

                                            // A single reference cell is read: reflectances
                                            // 0.7/0.5/0.2, room 4H by 6H, viewed across the
                                            // luminaire.
                                            var ugrDb = table.GetUgrValue(Reflection.Rho705020, RoomSizeX.H4, RoomSizeY.H6, ViewDirection.AcrossToLuminaire);
                                            // WriteUgrEntry receives the surface id, so the single
                                            // qualifying surface owns the UGR row.
                                            WriteUgrEntry(articleId, langIds, ugrDb, entries, uldLeo.LightEmittingSurface.ID);
                                        }

                                        break;
                                    // Both categories share one computation: the sum over all
                                    // objects of lamp count times lamp flux, scaled by the LOR,
                                    // then rounded to a whole number. Example: 2 × 1000 lm × 0.8 =
                                    // 1600.
                                    case SearchCategories.NominalPower:
                                    case SearchCategories.PhysicalPower:
                                        try
                                        {
                                            dataItemList = ULDEngine.GetDataItems(art);
                                        }
                                        catch (Exception)
                                        {
                                            dataItemList = new List<DataItem>();
                                        }

                                        // A sum over all objects of every data item. An object
                                        // with no usable lamp source adds 0 after scaling.
                                        double predefinedOutputSourcePower = 0.0;
                                        foreach (var dataItem in dataItemList)
                                        {
                                            if (dataItemList.Count == 1 && dataItem.LEOList.Count == 0)
                                                throw new Exception("No light emitting surface found.");

                                            foreach (var leo in dataItem.LEOList)
                                            {
                                                double leoOutputSourcePower = 0.0;
                                                // The sources are tried in order: fixed lamp data
                                                // with a lamp, then the optional lamp data, then
                                                // module channels. The first available source is
                                                // used.
                                                if (leo.LampData != null && leo.LampData.Lamp != null)
                                                    leoOutputSourcePower = leo.LampData.Equip.NoLamps * leo.LampData.Lamp.LampData.Flux;
                                                else if (leo.LampDataOptionals.Any())
                                                {
                                                    // Takes the optional marked as default if one
                                                    // exists, otherwise the first optional.
                                                    var defaultLampData = leo.LampDataOptionals.First();
                                                    // Example: optionals [A, B with IsDefault, C] pick
                                                    // B. With no IsDefault at all, A is used.
                                                    if (leo.LampDataOptionals.Any(ld => ld.Equip.IsDefault))
                                                        defaultLampData = leo.LampDataOptionals.First(ld => ld.Equip.IsDefault);

                                                    if (defaultLampData != null)
                                                    {
                                                        var luminaireFlux = defaultLampData.Lamp.LampData.Flux;
                                                        // When the default equipment names a standard lamp,
                                                        // that lamp's flux replaces the default's flux. If
                                                        // the named lamp is not among the optionals, the
                                                        // first optional's flux is used.
                                                        if (defaultLampData.Equip.StandardLampID > -1)
                                                        {
                                                            // Example: default B has NoLamps 2 and
                                                            // StandardLampID 7. If C's lamp has ID 7 and flux
                                                            // 1200, the object gives 2 × 1200 = 2400 before
                                                            // GetLor. If no optional has lamp ID 7, A's flux is
                                                            // used instead.
                                                            if (leo.LampDataOptionals.Any(la => la.Lamp.ID == defaultLampData.Equip.StandardLampID))
                                                            {
                                                                luminaireFlux = leo.LampDataOptionals.First(la => la.Lamp.ID == defaultLampData.Equip.StandardLampID).Lamp.LampData.Flux;
                                                            }
                                                            else
                                                            {
                                                                luminaireFlux = leo.LampDataOptionals.First().Lamp.LampData.Flux;
                                                            }
                                                        }

                                                        // The lamp count always comes from the default
                                                        // equipment, even when the flux comes from another
                                                        // optional.
                                                        leoOutputSourcePower = defaultLampData.Equip.NoLamps * luminaireFlux;
                                                    }
                                                }
                                                else if (leo.LampData != null && leo.LampData.Module != null && leo.LampData.Module.Channels.Count != 0)
                                                    leoOutputSourcePower = leo.LampData.Module.Channels.Sum(c => c.Lamp.LampData.Flux * c.Equipment.NoLamps);

                                                // GetLor is applied per object, so objects with
                                                // different LDCs are each scaled by their own ratio.
                                                leoOutputSourcePower *= GetLor(leo.LightEmittingSurface.LDC);
                                                // Modules are reached only when LampData has no Lamp
                                                // and LampDataOptionals is empty. A null
                                                // LampDataOptionals throws at Any before that and
                                                // ends the category. Example: channels of 2 × 800 lm
                                                // and 1 × 500 lm give 2100 before GetLor.
                                                predefinedOutputSourcePower += leoOutputSourcePower;
                                            }
                                        }

                                        // Math.Round uses banker's rounding by default. 1600.5
                                        // therefore becomes 1600, not 1601.
                                        value = Math.Round(predefinedOutputSourcePower);
                                        // NominalPower and PhysicalPower reach this loop with the
                                        // same number. Only info.Value, the category on the entry,
                                        // differs.
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // Same source order as the flux sum, but it adds TotalLoad and
                                    // is not rounded. For modules, the module's TotalLoad is used
                                    // when positive. Otherwise the sum of channel lamp power times
                                    // lamp count is used.
                                    case SearchCategories.NominalPowerLe:
                                        try
                                        {
                                            dataItemList = ULDEngine.GetDataItems(art);
                                        }
                                        catch (Exception)
                                        {
                                            dataItemList = new List<DataItem>();
                                        }

                                        double nominalPower = 0.0;
                                        foreach (var dataItem in dataItemList)
                                        {
                                            if (dataItemList.Count == 1 && dataItem.LEOList.Count == 0)
                                                throw new Exception("No light emitting surface found.");

                                            foreach (var leo in dataItem.LEOList)
                                            {
                                                double power = 0.0;
                                                // For fixed lamp data, Equip.TotalLoad is taken as
                                                // it is, without multiplying by NoLamps as the flux
                                                // sum does.
                                                if (leo.LampData != null && leo.LampData.Lamp != null)
                                                    power = leo.LampData.Equip.TotalLoad;
                                                else if (leo.LampDataOptionals.Any())
                                                {
                                                    var defaultLampData = leo.LampDataOptionals.First();
                                                    if (leo.LampDataOptionals.Any(ld => ld.Equip.IsDefault))
                                                        defaultLampData = leo.LampDataOptionals.First(ld => ld.Equip.IsDefault);

                                                    if (defaultLampData != null)
                                                    {
                                                        power = defaultLampData.Equip.TotalLoad;
                                                        // Example: a default optional with TotalLoad 28 and
                                                        // StandardLampID 5. If another optional's lamp has
                                                        // ID 5 and TotalLoad 36, 36 is used. If none has ID
                                                        // 5, the first optional's TotalLoad replaces the 28.
                                                        if (defaultLampData.Equip.StandardLampID > -1)
                                                        {
                                                            if (leo.LampDataOptionals.Any(la => la.Lamp.ID == defaultLampData.Equip.StandardLampID))
                                                            {
                                                                power = leo.LampDataOptionals.First(la => la.Lamp.ID == defaultLampData.Equip.StandardLampID).Equip.TotalLoad;
                                                            }
                                                            else
                                                            {
                                                                power = leo.LampDataOptionals.First().Equip.TotalLoad;
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (leo.LampData?.Module != null)
                                                {
                                                    // Example: TotalLoad 0 with channels of 2 × 10 W and
                                                    // 1 × 5 W gives 25. TotalLoad 30 gives 30 whatever
                                                    // the channels hold.
                                                    if (leo.LampData.Module.TotalLoad > 0)
                                                        power = leo.LampData.Module.TotalLoad;
                                                    else if (leo.LampData.Module.Channels != null && leo.LampData.Module.Channels.Count > 0)
                                                        power = leo.LampData.Module.Channels.Sum(c => c.Lamp.LampData.Power * c.Equipment.NoLamps);
                                                }

                                                nominalPower += power;
                                            }
                                        }

                                        // Not rounded, so a fractional sum is written as computed,
                                        // unlike the flux sum above.
                                        value = nominalPower;
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.WattageRange:
                                        // Both range categories read the same attribute.
                                        // WattageRange takes its Min, LightFluxRange takes its
                                        // Max.
                                        var query2 = _dba.LumsearchDataAccess.GetAttributesByArticleId(articleId).Where(x => x.ReplicationId == "9a4dae654495496782fe518ef399203f");
                                        // Where is deferred, so the lookup runs at FirstOrDefault,
                                        // and only the first attribute with that id is read.
                                        value = query2.Select(x => (RangeValue) x.Data).FirstOrDefault().Min;

                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            // There is no Contains test before Add. Equal entries
                                            // are merged by the Distinct before the insert.
                                            entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.LightFluxRange:
                                        var query3 = _dba.LumsearchDataAccess.GetAttributesByArticleId(articleId).Where(x => x.ReplicationId == "9a4dae654495496782fe518ef399203f");
                                        value = query3.Select(x => (RangeValue) x.Data).FirstOrDefault().Max;

                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.NumberLightSources:
                                        // Counts data items, not light emitting objects. Example:
                                        // one item with three objects gives 1.
                                        double numDataItems = ULDEngine.GetDataItems(art).Count;
                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, numDataItems, articleId);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // The dimensions are rounded to millimetre precision in metres
                                    // and written as "YxXxZ", with Y first. Values of zero or
                                    // below become 0.001, so the text never shows 0.
                                    case SearchCategories.DimensionsLength:
                                        var dims = art.GetFirstDataItemWithLeoDimensionsInMeter();
                                        // Example: X 0.6004, Y 1.2 and Z 0.08 round to 0.6, 1.2
                                        // and 0.08. With a dot as decimal separator the text is
                                        // "1.2x0.6x0.08".
                                        dims.X = Math.Round(dims.X, 3);
                                        dims.Y = Math.Round(dims.Y, 3);
                                        dims.Z = Math.Round(dims.Z, 3);
                                        // The floor is applied after rounding, so a size that
                                        // rounds to 0 also becomes 0.001.
                                        if (dims.X <= 0)
                                            dims.X = 0.001;
                                        if (dims.Y <= 0)
                                            dims.Y = 0.001;
                                        if (dims.Z <= 0)
                                            dims.Z = 0.001;

                                        // Interpolation uses the current culture, so the decimal
                                        // separator may be a comma, for example "1,2x0,3x0,1".
                                        value = $"{dims.Y}x{dims.X}x{dims.Z}";

                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    case SearchCategories.DimensionsMm:
                                        // The same dimensions in whole millimetres. Zero or
                                        // negative sizes become 1. Example: 1.2345 m gives 1235.
                                        var dimsMm = art.GetFirstDataItemWithLeoDimensionsInMeter() * 1000;
                                        // Example: 0.6 m becomes 600. 0.0004 m becomes 0.4, rounds
                                        // to 0, and is then raised to 1.
                                        dimsMm.X = Math.Round(dimsMm.X, 0);
                                        dimsMm.Y = Math.Round(dimsMm.Y, 0);
                                        dimsMm.Z = Math.Round(dimsMm.Z, 0);
                                        if (dimsMm.X <= 0)
                                            dimsMm.X = 1;
                                        if (dimsMm.Y <= 0)
                                            dimsMm.Y = 1;
                                        if (dimsMm.Z <= 0)
                                            dimsMm.Z = 1;

                                        // Once the values are whole, the millimetre text has no
                                        // decimal separator, so it does not depend on culture the
                                        // way DimensionsLength does.
                                        value = $"{dimsMm.Y}x{dimsMm.X}x{dimsMm.Z}";

                                        foreach (var langId in langIds)
                                        {
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                            if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }

                                        break;
                                    // The content is split on ';', and each part, empty parts
                                    // included, becomes a separate row per language.
                                    case SearchCategories.SpecialAccessoryTool:
                                        var info4 = GetInfoFromArticle(art, StructureEnums.InfoTypes.SpecialAccessoryTool);
                                        if (info4 != null && !string.IsNullOrEmpty(info4.Content))
                                        {
                                            // Example: "a;b;c" gives three values, each written
                                            // for every language with articleId as owner. No
                                            // trimming is done, so " b" keeps its leading space.
                                            var values = info4.Content.Split(';');
                                            // Split always returns at least one element, so this
                                            // test is always true.
                                            if (values.Any())
                                                foreach (var val in values)
                                                {
                                                    value = val;
                                                    foreach (var langId in langIds)
                                                    {
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, articleId);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }
                                                }
                                        }

                                        break;
                                    default:
                                        infoWritten = false;
                                        break;
                                }

                                break;
                            // One pass per data item. Each item's geometry values are keyed by its
                            // geometry id, so several items give several rows.
                            case ProductParts.Geometry:
                                // GetDataItems is not wrapped here, so a ULDEngine failure ends
                                // the Geometry category in the per-pair catch.
                                foreach (var dataItem in ULDEngine.GetDataItems(art))
                                {
                                    // A category not handled here clears infoWritten inside the
                                    // item loop. With no data items at all, infoWritten stays
                                    // true.
                                    switch (info.Value)
                                    {
                                        case SearchCategories.Colour:
                                            // Color is cast to double. The owner is the data
                                            // item's Geo.ID, so two data items give two entries
                                            // per language.
                                            value = (double) dataItem.Geo.Color;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, dataItem.Geo.ID);
                                                if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }

                                            break;
                                        case SearchCategories.Length:
                                            // Length reads SizeX, Width reads SizeY and Height
                                            // reads SizeZ of the data item's geometry.
                                            value = dataItem.Geo.SizeX;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, dataItem.Geo.ID);
                                                if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }

                                            break;
                                        case SearchCategories.Width:
                                            value = dataItem.Geo.SizeY;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, dataItem.Geo.ID);
                                                if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }

                                            break;
                                        case SearchCategories.Height:
                                            value = dataItem.Geo.SizeZ;
                                            foreach (var langId in langIds)
                                            {
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, dataItem.Geo.ID);
                                                if (!entries.Contains(searchTableEntry) && !entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }

                                            break;
                                        default:
                                            infoWritten = false;
                                            break;
                                    }
                                }

                                break;
                            // Surface attributes are keyed by the first parent node of the
                            // surface, not by the surface id. GetParentNodes must return at least
                            // one node, otherwise First throws and the whole category is logged.
                            case ProductParts.LightEmittingSurface:
                                switch (info.Value)
                                {
                                    case SearchCategories.Emergency:
                                        foreach (var dataItem in ULDEngine.GetDataItems(art))
                                        {
                                            foreach (var leo in dataItem.LEOList)
                                            {
                                                // Emergency stores LampCanOverridePhotometry.
                                                // Emergency2 stores the surface's Emergency flag.
                                                value = Convert.ToDouble(leo.LightEmittingSurface.LampCanOverridePhotometry ? 1 : 0);
                                                // GetParentNodes is called once for each surface in
                                                // each category, so Emergency, Length, Width and the
                                                // others each query the parents again.
                                                int lampDocId = _dba.GetParentNodes(leo.LightEmittingSurface.ID).First().Id;
                                                foreach (var langId in langIds)
                                                {
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, lampDocId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    // Unlike the Luminaire FNumber case, objects are not ordered
                                    // by Emergency and there is no single-item check. Every object
                                    // of every data item goes to WriteLdcEntry.
                                    case SearchCategories.FNumber:
                                        foreach (var dataItem in ULDEngine.GetDataItems(art))
                                        {
                                            foreach (var leo in dataItem.LEOList)
                                                WriteLdcEntry(leo, articleId, langIds, info.Key, info.Value, entries);
                                        }

                                        break;
                                    case SearchCategories.Length:
                                        foreach (var dataItem in ULDEngine.GetDataItems(art))
                                        {
                                            foreach (var leo in dataItem.LEOList)
                                            {
                                                // SizeX is converted to double. Surfaces under the
                                                // same parent node build entries with the same
                                                // owner, which differ only in value.
                                                value = Convert.ToDouble(leo.LightEmittingSurface.SizeX);
                                                int lampDocId = _dba.GetParentNodes(leo.LightEmittingSurface.ID).First().Id;
                                                foreach (var langId in langIds)
                                                {
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, lampDocId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Width:
                                        foreach (var dataItem in ULDEngine.GetDataItems(art))
                                        {
                                            foreach (var leo in dataItem.LEOList)
                                            {
                                                value = Convert.ToDouble(leo.LightEmittingSurface.SizeY);
                                                int lampDocId = _dba.GetParentNodes(leo.LightEmittingSurface.ID).First().Id;
                                                foreach (var langId in langIds)
                                                {
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, lampDocId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Height:
                                        foreach (var dataItem in ULDEngine.GetDataItems(art))
                                        {
                                            foreach (var leo in dataItem.LEOList)
                                            {
                                                value = Convert.ToDouble(leo.LightEmittingSurface.SizeZ);
                                                int lampDocId = _dba.GetParentNodes(leo.LightEmittingSurface.ID).First().Id;
                                                foreach (var langId in langIds)
                                                {
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, lampDocId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.GwstCategory:
                                        foreach (var dataItem in ULDEngine.GetDataItems(art))
                                        {
                                            foreach (var leo in dataItem.LEOList)
                                            {
                                                // Shape2D is converted to a double and stored as the
                                                // GwstCategory value.
                                                value = Convert.ToDouble(leo.LightEmittingSurface.Shape2D);
                                                int lampDocId = _dba.GetParentNodes(leo.LightEmittingSurface.ID).First().Id;
                                                foreach (var langId in langIds)
                                                {
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, lampDocId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Emergency2:
                                        foreach (var dataItem in ULDEngine.GetDataItems(art))
                                        {
                                            foreach (var leo in dataItem.LEOList)
                                            {
                                                value = Convert.ToDouble(leo.LightEmittingSurface.Emergency ? 1 : 0);
                                                int lampDocId = _dba.GetParentNodes(leo.LightEmittingSurface.ID).First().Id;
                                                foreach (var langId in langIds)
                                                {
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, lampDocId);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }
                                        }

                                        break;
                                    default:
                                        infoWritten = false;
                                        break;
                                }

                                break;
                            // All these parts read groups from the lamp nodes of the article.
                            // Lamps are cached in _lampCache across articles, so a lamp file is
                            // loaded only once per manager.
                            case ProductParts.Lamp:
                            case ProductParts.Laternenparameter:
                            case ProductParts.LampData:
                            case ProductParts.Leistungsmesswert:
                            case ProductParts.Vorschaltsgeraet:
                            case ProductParts.Wirkungsgrad:
                            case ProductParts.Aufnahmedaten:
                            case ProductParts.Messdaten:
                            case ProductParts.Abstrahlungsdaten:
                            case ProductParts.ASD:
                                // Each lamp part listed here scans all lamp nodes again for every
                                // requested category. After the first load, each pass is served
                                // from the cache.
                                foreach (var lampId in _dba.SearchLampNodes(articleId))
                                {
                                    LampGeometry lampGeo;
                                    if (_lampCache.ContainsKey(lampId))
                                    {
                                        // The cast to LampGeometry throws if the cached object is
                                        // of another type, and that ends the category.
                                        lampGeo = (LampGeometry) _lampCache[lampId];
                                    }
                                    else
                                    {
                                        // A lamp is fetched and added to the cache together, so
                                        // ContainsKey and Add can never collide while this runs on
                                        // one thread.
                                        lampGeo = _dba.GetLampUsingFileCache(lampId, 0);
                                        _lampCache.Add(lampId, lampGeo);
                                    }

                                    // GetGroupIndex picks which groups of the lamp belong to this
                                    // part. Each group adds a lamp-keyed row and a plain row.
                                    foreach (var groupIndex in GetGroupIndex(lampGeo, info.Key))
                                    {
                                        // groupIndex indexes lampGeo.Groups directly. An index
                                        // outside the list throws and ends the category.
                                        var group = lampGeo.Groups[groupIndex];
                                        AddGroupEntryLampId(group, info.Key, info.Value, langIds, articleId, lampGeo.ID, ref entries);
                                        AddGroupEntry(group, info.Key, info.Value, langIds, articleId, ref entries);
                                    }
                                }

                                break;
                            case ProductParts.LampInLuminaireLampData:
                                // Starts from the lamp nodes and adds the lamps of module
                                // channels. A lamp found both ways is processed twice. Duplicate
                                // rows are removed only by the final Distinct.
                                var allLampIds = _dba.SearchLampNodes(articleId);

                                //Add all lamp of modules to the list
                                dataItemList = ULDEngine.GetDataItems(art);

                                // AddRange changes the list that SearchLampNodes returned. A
                                // module whose Channels is null throws inside SelectMany and ends
                                // the category before any lamp is written.
                                allLampIds.AddRange(dataItemList
                                    .SelectMany(dataItem => dataItem.LEOList)
                                    .Where(leo => leo.LampData != null && leo.LampData.Module != null)
                                    .Select(leo => leo.LampData.Module.Channels)
                                    .SelectMany(channels => channels.Select(channel => channel.Lamp.ID)));

                                // Ids are processed in list order: lamp nodes first, then channel
                                // lamps in data-item order.
                                foreach (var lampId in allLampIds)
                                {
                                    LampGeometry lampGeo;
                                    if (_lampCache.ContainsKey(lampId))
                                    {
                                        lampGeo = (LampGeometry) _lampCache[lampId];
                                    }
                                    else
                                    {
                                        lampGeo = _dba.GetLampUsingFileCache(lampId, 0);
                                        _lampCache.Add(lampId, lampGeo);
                                    }

                                    // The whole infosToUse list is passed on, so the lamp writer
                                    // does its own filtering. info.Value names the category that
                                    // triggered the call.
                                    WriteLampInSearchTable(articleId, lampGeo, langIds, infosToUse, info.Value, nagMode);
                                }

                                break;
                            case ProductParts.Equipment:
                                // Distinct depends on the equality of the equipment type. The
                                // reader is chosen per equipment, absolute photometry or
                                // conventional.
                                var equipments = art.GetEquipments().Distinct().ToList();
                                // Each equipment gets a new reader. infoWritten ends as the result
                                // of the last reader, so a false from the last equipment marks the
                                // pair as unimplemented even if earlier readers wrote rows.
                                foreach (var equipment in equipments)
                                {
                                    // The reader type is chosen for each equipment, so one article
                                    // can use both absolute and conventional readers within the
                                    // same category.
                                    IEquipmentReader reader;
                                    if (IsAbsolutePhotometryEquipment(equipment))
                                        reader = new AbsolutePhotometryEquipmentReader();
                                    else
                                        reader = new ConventionalEquipmentReader();

                                    // infoWritten reflects only the last equipment read. With no
                                    // equipment it stays true.
                                    infoWritten = reader.AddEntries(info.Key, info.Value, langIds, ref entries, art, equipment, _dba);
                                }

                                break;
                            case ProductParts.EquipmentFirstSequence:
                                // Only the equipment with SortNo 0 counts. If none exists, nothing
                                // is written and the pair still counts as implemented.
                                var firstEquipment = art.GetEquipments().FirstOrDefault(eq => eq.SortNo == 0);
                                // FirstOrDefault takes the first equipment with SortNo 0 in the
                                // order of GetEquipments. A second equipment with SortNo 0 is
                                // ignored.
                                if (firstEquipment != null)
                                {
                                    IEquipmentReader reader;
                                    if (IsAbsolutePhotometryEquipment(firstEquipment))
                                        reader = new AbsolutePhotometryEquipmentReader();
                                    else
                                        reader = new ConventionalEquipmentReader();

                                    infoWritten = reader.AddEntries(info.Key, info.Value, langIds, ref entries, art, firstEquipment, _dba);
                                }

                                break;
                            case ProductParts.Module:
                                var moduleReader = new ModuleReader();
                                // ModuleReader decides which rows to add. Its return value
                                // replaces infoWritten, so false marks the pair as unimplemented.
                                infoWritten = moduleReader.AddEntries(info.Key, info.Value, langIds, ref entries, art, _dba);
                                break;
                            case ProductParts.Channel:
                                var channelReader = new ChannelReader();
                                // ChannelReader follows the same contract. Both readers receive
                                // the whole article and _dba.
                                infoWritten = channelReader.AddEntries(info.Key, info.Value, langIds, ref entries, art, _dba);
                                break;
                            case ProductParts.AblEquipment:
                            case ProductParts.Geraetestecker:
                            case ProductParts.Drehkappe:
                            case ProductParts.Raster:
                            case ProductParts.Anbauteil:
                            case ProductParts.AnbauteilErweiterungsmodell1:
                            case ProductParts.AnbauteilErweiterungsmodell2:
                            case ProductParts.AnbauteilErweiterungsmodell3:
                            case ProductParts.AnbauteilErweiterungsmodell4:
                            case ProductParts.AnbauteilErweiterungsmodell5:
                            case ProductParts.AnbauteilErweiterungsmodell6:
                            case ProductParts.AnbauteilErweiterungsmodell7:
                            case ProductParts.AnbauteilErweiterungsmodell8:
                            case ProductParts.AnbauteilErweiterungsmodell9:
                            case ProductParts.AnbauteilErweiterungsmodell10:
                            case ProductParts.Reflektor:
                            case ProductParts.Abdeckung:
                            case ProductParts.Gehaeuse:
                            case ProductParts.Blende:
                            case ProductParts.Befestigung:
                                // These parts read groups of the article itself rather than of a
                                // lamp, and write no lamp-keyed row.
                                foreach (var groupIndex in GetGroupIndex(art, info.Key))
                                {
                                    // Group indices here point into art.Groups, not into the
                                    // groups of a lamp. No lamp id is passed, so only
                                    // AddGroupEntry runs.
                                    var group = art.Groups[groupIndex];
                                    AddGroupEntry(group, info.Key, info.Value, langIds, articleId, ref entries);
                                }

                                break;
                            case ProductParts.Region:
                                // Regions support only the name category. Every other category
                                // marks the pair as unimplemented.
                                if (info.Value == SearchCategories.CategoryMasterLight)
                                {
                                    foreach (var region in art.Regions)
                                    {
                                        foreach (var langId in langIds)
                                        {
                                            // Example: two regions with langIds {1, 2} give four
                                            // entries. Each is owned by its region's ID and holds
                                            // the region name for that language.
                                            value = region.GetName(langId);
                                            var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, region.ID);
                                            if (!entries.Contains(searchTableEntry))
                                                entries.Add(searchTableEntry);
                                        }
                                    }
                                }
                                else
                                    infoWritten = false;

                                break;
                            // Accessory rows keep the article id as their first key and carry the
                            // accessory's id as the owner, so one accessory linked to several
                            // articles appears under each.
                            case ProductParts.Accessory:
                                switch (info.Value)
                                {
                                    case SearchCategories.CategoryMasterLight:
                                        // accAndCombiIds was fetched before the pair loop. Each
                                        // element carries an Accessory and a CombiId, and each
                                        // element is visited once per language.
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                value = element.Accessory.GetName(langId);
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.OrderIdentifier:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                // The combination id goes into the OrderIdentifier
                                                // column.
                                                value = element.CombiId;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.DateIdentifier:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                // GetNumber is called for each language, as for the
                                                // luminaire's DateIdentifier, but the rows are owned
                                                // by the accessory's ID.
                                                value = element.Accessory.GetNumber(langId);
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.ExplanationText:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                value = element.Accessory.GetDescription(langId);
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.EanNumber:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                // Ean is taken as stored and repeated for every
                                                // language under the accessory's ID.
                                                value = element.Accessory.Ean;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.LuminaireImage:
                                        // Accessories without a picture are filtered out before
                                        // the loop, so no -1 placeholder is written here, unlike
                                        // the luminaire image.
                                        foreach (var element in accAndCombiIds.Where(acc => acc.Accessory.Picture != null))
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                value = element.Accessory.Picture.ID;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.DimensionalDrawing:
                                        // Picture2 supplies the DimensionalDrawing id. Accessories
                                        // without one are filtered out before the loops.
                                        foreach (var element in accAndCombiIds.Where(acc => acc.Accessory.Picture2 != null))
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                value = element.Accessory.Picture2.ID;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.AccessoryCategory:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                // AccessoryType is converted with ToString, so the
                                                // stored value is its text form and is the same for
                                                // every language.
                                                value = element.Accessory.AccessoryType.ToString();
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    case SearchCategories.OverallLoad:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langId in langIds)
                                            {
                                                // OverallLoad stores the accessory's flux correction
                                                // factor.
                                                value = element.Accessory.FluxCorrectionFactor;
                                                var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                if (!entries.Contains(searchTableEntry))
                                                    entries.Add(searchTableEntry);
                                            }
                                        }

                                        break;
                                    // The text cases below apply the same first-match,
                                    // DialDefined-only rule to each accessory's own infos.
                                    case SearchCategories.IntOptic:
                                        // The break leaves only the current accessory's scan. The
                                        // next accessory is searched again, so each accessory can
                                        // add its own first match.
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.IntOptic && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.ExtOptic:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                // Example: two accessories, each with one matching
                                                // ExtOptic info, and langIds {1, 2} give four
                                                // entries, two for each accessory owner.
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.ExtOptic && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.LightSource:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                // The accessory text cases mirror the luminaire ones
                                                // but read element.Accessory.LangDepInfos and use
                                                // the accessory's ID as owner.
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.LightSource && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part2Luminaire:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part2Luminaire && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part3Compliance:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                // With no elements in accAndCombiIds, every
                                                // accessory case adds nothing and still counts as
                                                // implemented.
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part3Compliance && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part4Glare:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part4Glare && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part5Maintenance:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part5Maintenance && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part6Control:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part6Control && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part8Installation:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part8Installation && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part9DesignMarketing:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                // The accessory text cases cover Part2 to Part18 and
                                                // PDFText1 to 4 but not the additional texts.
                                                // Requesting AdditionalText21 for Accessory reaches
                                                // the default and is recorded as unimplemented.
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part9DesignMarketing && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part10SafetyInformation:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part10SafetyInformation && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part11EscapeRoll:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part11EscapeRoll && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part13EnergyEfficiencyCharts:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part13EnergyEfficiencyCharts && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part16LogisticDataPallets:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part16LogisticDataPallets && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part17LogisticDataGeneral:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part17LogisticalDataGeneral && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.Part18AirFlow:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.Part18AirFlow && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.PDFText1:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                // As in the luminaire case, the unnumbered PdfText
                                                // maps to PDFText1.
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.PdfText && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.PDFText2:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.PdfText2 && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.PDFText3:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.PdfText3 && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    case SearchCategories.PDFText4:
                                        foreach (var element in accAndCombiIds)
                                        {
                                            foreach (var langDepInfo in element.Accessory.LangDepInfos)
                                            {
                                                if (langDepInfo.InformationTypeID == (int) StructureEnums.InfoTypes.PdfText4 && langDepInfo.DialDefined == 1)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        value = langDepInfo.GetContent(langId);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, element.Accessory.ID);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }

                                                    break;
                                                }
                                            }
                                        }

                                        break;
                                    default:
                                        infoWritten = false;
                                        break;
                                }

                                break;
                            // Modifications are grouped by combination id. The infos and files of
                            // all modifications of one group are merged, and rows are keyed by
                            // that combination id.
                            case ProductParts.Modification:
                                // Each key is a combination id and becomes the owner of the rows
                                // below.
                                foreach (var id in combiIdsWithMods.Keys)
                                {
                                    var modifications = combiIdsWithMods[id];
                                    // Infos and files are flattened in the order of the
                                    // modifications, so FirstOrDefault below prefers the earliest
                                    // modification in the group.
                                    var allLangInfo = modifications.SelectMany(mod => mod.LangDepInfos).ToList();
                                    var allFiles = modifications.SelectMany(mod => mod.Files).ToList();

                                    switch (info.Value)
                                    {
                                        case SearchCategories.CategoryMasterLight:
                                            foreach (var langId in langIds)
                                            {
                                                // For each language, the first Text info in that
                                                // language among the merged modifications wins. A
                                                // language without one gets no row.
                                                var langInfo = allLangInfo.FirstOrDefault(l => l.LangID == langId && l.InformationTypeID == (int) StructureEnums.InfoTypes.Text);
                                                if (langInfo != null)
                                                {
                                                    value = langInfo.Content;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, id);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }

                                            break;
                                        case SearchCategories.DateIdentifier:
                                            foreach (var langId in langIds)
                                            {
                                                // DateIdentifier for a modification comes from its
                                                // Title info, and ExplanationText from its SubTitle
                                                // info.
                                                var langInfo = allLangInfo.FirstOrDefault(l => l.LangID == langId && l.InformationTypeID == (int) StructureEnums.InfoTypes.Title);
                                                if (langInfo != null)
                                                {
                                                    value = langInfo.Content;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, id);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }

                                            break;
                                        case SearchCategories.ExplanationText:
                                            foreach (var langId in langIds)
                                            {
                                                // SubTitle supplies ExplanationText. A language that
                                                // has no SubTitle info in any modification of the
                                                // group gets no row.
                                                var langInfo = allLangInfo.FirstOrDefault(l => l.LangID == langId && l.InformationTypeID == (int) StructureEnums.InfoTypes.SubTitle);
                                                if (langInfo != null)
                                                {
                                                    value = langInfo.Content;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, id);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }

                                            break;
                                        case SearchCategories.FNumber:
                                            // Only modifications that have a preview picture file
                                            // produce LDC rows, one per modification and per
                                            // language, all under the same combination id.
                                            if (modifications.Any(mod => mod.Files.Any(f => f.FileCategory == (int) StructureEnums.FileCategory.PreviewPicture)))
                                            {
                                                foreach (var langId in langIds)
                                                {
                                                    foreach (var mod in modifications.Where(mod => mod.Files.Any(f => f.FileCategory == (int) StructureEnums.FileCategory.PreviewPicture)))
                                                    {
                                                        // GetLdcModificationEntry runs for each language and
                                                        // each modification, so its value is recomputed once
                                                        // per language.
                                                        value = GetLdcModificationEntry(mod);
                                                        var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, id);
                                                        if (!entries.Contains(searchTableEntry))
                                                            entries.Add(searchTableEntry);
                                                    }
                                                }
                                            }

                                            break;
                                        case SearchCategories.LuminaireImage:
                                            foreach (var langId in langIds)
                                            {
                                                // The file does not depend on the language, so every
                                                // language row gets the same image id.
                                                var file = allFiles.FirstOrDefault(f => f.NodeSubType == (int) FileSubType.Image);
                                                if (file != null)
                                                {
                                                    value = file.ID;
                                                    var searchTableEntry = new SearchTableEntry(articleId, langId, info.Key, info.Value, value, id);
                                                    if (!entries.Contains(searchTableEntry))
                                                        entries.Add(searchTableEntry);
                                                }
                                            }

                                            break;
                                        default:
                                            infoWritten = false;
                                            break;
                                    }
                                }

                                // If any case above threw, control next reaches the per-pair
                                // catch, which logs language -1 with the pair. Rows that case
                                // added before throwing stay in entries and are inserted with the
                                // rest. The pair is then checked against
                                // _unimplementedCombinations. After the last pair, the distinct
                                // entries are inserted one by one, each in its own try. Entries
                                // whose IsNullOrEmpty is true are skipped without a log entry.
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // -1 as the language marks a failure of the whole category rather than of
                        // one language row.
                        AddErrorToList(new EntryError(articleId, -1, info.Value, info.Key, e, e.Message, art.InternalIdentifier));
                    }

                    // Each unknown pair is recorded once for the whole run, however many articles
                    // hit it.
                    if (!infoWritten && !_unimplementedCombinations.Contains(info))
                        _unimplementedCombinations.Add(info);
                }

                // Distinct uses the entry's equality, so two categories that produce the same row
                // insert it once.
                foreach (var entry in entries.Distinct())
                    try
                    {
                        // Empty entries are dropped here, at write time, so every case may add
                        // them freely.
                        if (!entry.IsNullOrEmpty)
                        {
                            // In per-language mode the row goes to the database of its language.
                            // _langDepAccesses must have a key for every language in langIds,
                            // otherwise the lookup throws and that row is logged as an error.
                            if (_useSearchTablesDxbs)
                                _langDepAccesses[entry.LangId].ExecuteDBNonQuery(SqlCommands.InsertSearchTableEntry, entry.ToParamCollection(), false);
                            else
                                _oleDatabaseAccess.ExecuteDBNonQuery(SqlCommands.InsertSearchTableEntry, entry.ToParamCollection());
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed insert is logged with its language and category, and the
                        // remaining rows are still inserted.
                        AddErrorToList(new EntryError(articleId, entry.LangId, entry.Category, entry.Part, e, e.Message, art.InternalIdentifier));
                    }

                //If none of this writing stuff went wrong
                if (!nagMode || res != NonQueryResult.IndexItemNotFound)
                    res = NonQueryResult.Success;
            }
            catch
            {
                // The bare catch turns any failure outside the inner handlers into GeneralError,
                // without logging the exception.
                res = NonQueryResult.GeneralError;
            }

            // res is NoEntryWritten when a connection was not open, GeneralError when the bare
            // catch fired, and otherwise whatever the nagMode test after the insert loop set.
            // Per-pair and per-row failures are only logged, so a returned Success can come with
            // errors in the list.
            return res;
        }
    }
}
