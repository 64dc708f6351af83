/*
 * Turns one group's data into search-table rows for a single product part and search category, and
 * appends them to a list the caller owns. A switch on the category decides where the content comes
 * from. It can be a group property or a numeric info value, the first ContentList object that
 * passes a fixed type test, or every text object in ContentList whose TypeName carries a number
 * above 20. It can also be a preset row handed to AddGroupAdditionalFileIdToEntry, which may
 * change the row and whose result decides whether the row is kept. Most branches build one row per
 * language ID and add it only when the list holds no equal row. A category with no branch adds
 * nothing, and its part and category pair is logged once in the _unimplementedCombinations field.
 */
using Structure;
using StructureEnums;
using System;
using System.Collections.Generic;
using SearchTableWorksEnums;
using File = Structure.File;

namespace SearchTableWorks
{
    public partial class SearchTableManager : IDisposable
    {
        #region Methods

        /// <summary>
        /// Appends to entries the search-table rows for one category of one group, one row per
        /// language in langIds, each tagged with the article, part and group ID. The list is only
        /// grown here, never cleared or reordered. With an empty langIds no row is added for any
        /// category, but an unhandled category is still recorded. A category without a case adds
        /// nothing and is remembered together with the part in _unimplementedCombinations.
        /// </summary>
        private void AddGroupEntry(Group group, ProductParts part, SearchCategories searchCategory, IEnumerable<int> langIds, int articleId, ref List<SearchTableEntry> entries)
        {
            // Starts as true and is cleared only by the default branch. Every listed case counts
            // as handled, even when it finds no content and adds nothing.
            var catFound = true;
            // Declared once for the whole switch and reused by every branch, with no initial
            // value. C#'s definite-assignment rule makes each branch assign it before any read.
            SearchTableEntry newEntry;
            // Held as object so one variable can carry a name, a numeric ID or a description text,
            // and a value-type ID is boxed when stored. The AdditionalPicture, AdditionalPdf,
            // AdditionalFile, AudioFileId and default branches never assign it.
            object entryContent;

            // Most cases follow one shape. They pick the content, build one entry per language,
            // and add it only if entries does not already contain an equal entry. What counts as
            // equal is defined by SearchTableEntry, so the duplicate check follows its equality.
            switch (searchCategory)
            {
                case SearchCategories.GroupNames:

                    // With an empty langIds the body never runs and no name is read. A null
                    // langIds throws NullReferenceException as soon as the foreach starts, because
                    // foreach calls GetEnumerator on it.
                    foreach (var id in langIds)
                    {
                        // The name is read per language, so each language's row can carry a
                        // different text.
                        entryContent = group.GetName(id);
                        // Across this loop only id and the name change. articleId, part,
                        // searchCategory and group.ID are the same in every row it builds.
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                        // List.Contains walks entries from the start using the default equality
                        // comparer of SearchTableEntry. Each test therefore costs time in
                        // proportion to the list's length, and filling a large table this way
                        // grows roughly with the square of its row count.
                        if (!entries.Contains(newEntry))
                        {
                            // entries is never reassigned in this method, so the caller's variable
                            // still points at the same list. The new row goes to its end, in the
                            // order languages arrive from langIds.
                            entries.Add(newEntry);
                        }
                    }
                    // Ends the switch section. C# forbids falling through into the next case
                    // label, so every section here needs its own break.
                    break;

                case SearchCategories.GroupNumber:

                    // The group ID does not depend on language. It is read once and the same value
                    // goes into every language's row.
                    entryContent = group.ID;
                    // Assigned before the loop, so every row of this category receives the same
                    // content object. The ID is read even when langIds is empty.
                    foreach (var id in langIds)
                    {
                        // Here the ID appears twice in each row: once as the indexed content and
                        // again as the group tag in the last argument.
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                        if (!entries.Contains(newEntry))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                // A null ContentList makes the foreach below throw NullReferenceException, and so
                // does a null element once its Content is read. A null Content only fails the is
                // test and is skipped.
                case SearchCategories.OriginalPicture:
                    #region OriginalPicture

                    // Walks ContentList in order and takes only the first object that passes the
                    // test. An empty list, or one with no match, adds nothing.
                    foreach (var nObj in group.ContentList)
                    {
                        // SortNo is the only thing that separates this from OriginalPDF: 0 here, 1
                        // there. FileCategory, NodeType and NodeSubType must match the same three
                        // values in both cases.
                        if ((nObj.Content is File content)
                            && nObj.SortNo == 0
                            && content.FileCategory == 1
                            && content.NodeType == 5
                            && content.NodeSubType == 18)
                        {
                            // The file's ID is the indexed content, identical for every language's
                            // row.
                            entryContent = content.ID;
                            // langIds is enumerated only inside a match. When no file qualifies,
                            // the language list is never read, and even a null langIds passes
                            // without error.
                            foreach (var id in langIds)
                            {
                                // The row's content is the matching file's ID, not text read from
                                // the file, and it is the same for every language.
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            // Leaves the ContentList loop after the first match, so a second
                            // qualifying file is never indexed.
                            break;
                        }
                    }
                    // This break ends the switch section. The break inside the if only left the
                    // ContentList loop.
                    break;

                #endregion OriginalPicture

                // A separate copy of the OriginalPicture loop, not shared code, so a change to the
                // file test has to be made in both cases to keep them alike.
                case SearchCategories.OriginalPDF:
                    #region OriginalPdf

                    foreach (var nObj in group.ContentList)
                    {
                        // Same test as OriginalPicture except that SortNo must be 1.
                        if ((nObj.Content is File content)
                            && nObj.SortNo == 1
                            && content.FileCategory == 1
                            && content.NodeType == 5
                            && content.NodeSubType == 18)
                        {
                            entryContent = content.ID;
                            foreach (var id in langIds)
                            {
                                // Tagged with searchCategory, which is OriginalPDF here. As in the
                                // picture case, the content is only the file ID.
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            // Stops at the first SortNo 1 file. Of two such files, only the one
                            // earlier in ContentList is indexed.
                            break;
                        }
                    }
                    break;

                #endregion OriginalPdf

                case SearchCategories.GroupDescriptions:
                    #region GroupDescriptions

                    // Read into a local once, so the null test and every per-language GetContent
                    // call work on the same description object.
                    var groupDescription = group.Description;
                    // A group without a description adds no rows for this category, yet the
                    // category still counts as handled.
                    if (!(groupDescription is null))
                    {
                        // With a description present but langIds empty, GetContent is never called
                        // and nothing is added.
                        foreach (var id in langIds)
                        {
                            // The description text is read per language, so rows for one group can
                            // differ by language.
                            entryContent = groupDescription.GetContent(id);
                            // Whatever GetContent returns for a language is passed on as the
                            // content with no check here, so a null or empty text reaches the
                            // constructor unchanged.
                            newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion GroupDescriptions

                case SearchCategories.AudioFileId:
                    #region AudioFileId

                    // The description's ID is the content here, the same value for every language.
                    if (group.Description is Information audioInfo)
                    {
                        // The is pattern fails both for a null description and for one that is not
                        // an Information, and either way no row is added. GroupDescriptions, by
                        // contrast, tests only for null.
                        var audioFileId = audioInfo.ID;
                        foreach (var id in langIds)
                        {
                            newEntry = new SearchTableEntry(articleId, id, part, searchCategory, audioFileId, group.ID);
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AudioFileId

                // AdditionalFileName1 to 10 map to InformationTypeID 12 to 21, which is the suffix
                // plus 11. AdditionalFileName1 looks for 12, AdditionalFileName4 for 15, and
                // AdditionalFileName10 for 21.
                case SearchCategories.AdditionalFileName1:
                    #region AdditionalFileName

                    // The test needs both fields. An object with InformationTypeID 12 but
                    // DialDefined other than 1 is passed over and the scan continues, so a later
                    // object with both values can still be taken.
                    foreach (var nObj in group.ContentList)
                    {
                        // Only LanguageDependentInformation with DialDefined 1 qualifies. Among
                        // those, the first object in list order with the matching type ID wins,
                        // and later ones are ignored.
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 12)
                        {
                            // A foreach enumerates langIds anew each time it reaches it. If
                            // langIds is a deferred query, the query runs again here.
                            foreach (var id in langIds)
                            {
                                // The text is read per language. Rows built from one object may
                                // carry different content, and each is checked for duplicates
                                // separately.
                                entryContent = content.GetContent(id);
                                // Rows carry the enum value AdditionalFileName1 as their category.
                                // AdditionalPictureWithDescription11 rows carry a built string
                                // instead.
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            // Without this break, a second type-12 object in ContentList would add
                            // rows of its own for the same languages and category.
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                // Looks for InformationTypeID 13, which is the suffix 2 plus 11.
                case SearchCategories.AdditionalFileName2:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        // DialDefined and InformationTypeID are read only after the is test
                        // succeeds, because && stops at the first false operand.
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 13)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName3:
                    #region AdditionalFileName

                    // Order matters. If ContentList holds two qualifying type-14 objects,
                    // reordering the list changes which one's text is indexed.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 14)
                        {
                            foreach (var id in langIds)
                            {
                                // GetContent is asked once per language. With three language IDs,
                                // one qualifying object leads to three calls and up to three rows,
                                // fewer when some rows already sit in entries.
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName4:
                    #region AdditionalFileName

                    // Content of any type other than LanguageDependentInformation is skipped,
                    // whatever IDs it carries, because the type pattern is tested first.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 15)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                // The same id goes to both GetContent and the constructor, so each
                                // row's text and language tag always come from one language.
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName5:
                    #region AdditionalFileName

                    // A scan with no match reads the whole of ContentList and leaves entries
                    // untouched. That is the longest this loop can run.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 16)
                        {
                            // If GetContent throws for some language, the method stops there. Rows
                            // already added for earlier languages stay in entries.
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName
                #region AdditionalFileName

                // This #region directive sits above the label instead of below it. Directives only
                // mark folding for editors and do not change how the switch compiles.
                case SearchCategories.AdditionalFileName6:
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 17)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName7:
                    #region AdditionalFileName

                    // Each AdditionalFileName case rescans ContentList from its start. Asking for
                    // all twenty of these categories for one group walks the list twenty times.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 18)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName8:
                    #region AdditionalFileName

                    // Only the integer InformationTypeID is compared here. TypeName is never
                    // consulted, unlike in the AdditionalFilesGroupName cases further down.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 19)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName9:
                    #region AdditionalFileName

                    // Type 20 here is an InformationTypeID. The "above 20" test further down reads
                    // a number out of TypeName, which is a different field.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 20)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName10:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 21)
                        {
                            foreach (var id in langIds)
                            {
                                // If langIds repeats an ID, GetContent is called twice for it, and
                                // the second row is kept only when Contains finds no equal row.
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                // From AdditionalFileName26 on, the suffix equals the InformationTypeID, covering
                // 26 through 35. None of the cases here looks for IDs 22 to 25.
                case SearchCategories.AdditionalFileName26:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 26)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                // Contains compares against every row already collected, including
                                // rows from other categories and from earlier calls, not only
                                // those built in this loop.
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName27:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 27)
                        {
                            foreach (var id in langIds)
                            {
                                // An object qualifies here only by type ID 27. Its TypeName may be
                                // anything, even a name that the
                                // AdditionalPictureWithDescription11 case also parses and indexes.
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName28:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 28)
                        {
                            foreach (var id in langIds)
                            {
                                // Content is read fresh from the object for each language. This
                                // method keeps nothing between languages or between cases.
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName29:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 29)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    // Ends the switch section after the scan, whether or not a match was found.
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName30:
                    #region AdditionalFileName

                    // The comparison is an exact int equality. There is no range and no fallback
                    // to a nearby type ID.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 30)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName31:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 31)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName32:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 32)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName33:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 33)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName34:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 34)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFileName35:
                    #region AdditionalFileName

                    // Type 35 is the highest InformationTypeID any case here looks for. Objects
                    // with higher IDs match none of the AdditionalFileName cases.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.InformationTypeID == 35)
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                // AdditionalFilesGroupName1 to 10 match on TypeName instead of type ID, from
                // "text21" to "text30". The number is the suffix plus 20, so
                // AdditionalFilesGroupName4 looks for "text24". The first match ends the search.
                case SearchCategories.AdditionalFilesGroupName1:
                    #region AdditionalFileName

                    // A null TypeName makes == return false instead of throwing, so such objects
                    // are skipped here. The AdditionalPictureWithDescription11 test calls Contains
                    // on TypeName and throws on the same object once it gets that far.
                    foreach (var nObj in group.ContentList)
                    {
                        // String == compares ordinally and case-sensitively, so "Text21" or
                        // "text21 " would not match.
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text21")
                        {
                            foreach (var id in langIds)
                            {
                                // Matching here depends on TypeName, not on the type ID. An object
                                // with InformationTypeID 12 and TypeName "text21" is indexed by
                                // both AdditionalFileName1 and this case, when it is the first
                                // match in each.
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            // The first "text21" object wins. A second one is reached only by
                            // AdditionalPictureWithDescription11, which does not stop early.
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName2:
                    #region AdditionalFileName

                    // The match is exact. "text22" matches, but "text022" does not, although the
                    // AdditionalPictureWithDescription11 case would parse both to 22.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text22")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName3:
                    #region AdditionalFileName

                    // Rows from this case carry AdditionalFilesGroupName3 as their category. The
                    // same "text23" object under AdditionalPictureWithDescription11 yields rows
                    // named "AdditionalText23".
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text23")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName4:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text24")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName5:
                    #region AdditionalFileName

                    // Matching "text25" does not depend on InformationTypeID, which may hold any
                    // value on the chosen object.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text25")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName6:
                    #region AdditionalFileName

                    // A TypeName with trailing text, such as "text26a", fails here. Because "26a"
                    // does not parse, the same object makes the AdditionalPictureWithDescription11
                    // case throw if it reaches it.
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text26")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;
                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName7:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text27")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName8:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text28")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName9:
                    #region AdditionalFileName

                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text29")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                case SearchCategories.AdditionalFilesGroupName10:
                    #region AdditionalFileName

                    // "text30" is the highest name any of these cases accepts. "text31" and above
                    // are indexed only by AdditionalPictureWithDescription11, under names such as
                    // "AdditionalText31".
                    foreach (var nObj in group.ContentList)
                    {
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName == "text30")
                        {
                            foreach (var id in langIds)
                            {
                                entryContent = content.GetContent(id);
                                newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                            break;
                        }
                    }
                    break;

                #endregion AdditionalFileName

                // Unlike the other text cases, this one does not stop at the first match. Every
                // qualifying object in ContentList adds its own rows. The category stored is a
                // name built from the TypeName number, not this enum value. Objects found by the
                // AdditionalFilesGroupName cases ("text21" to "text30") pass this test too, so
                // they can be indexed a second time under the built name.
                case SearchCategories.AdditionalPictureWithDescription11:
                    #region AdditionalPictureWithDescriptionText

                    // Some worked cases for the test below: "text23" leaves "23" and passes, and
                    // "texttext23" also leaves "23". "mytext23" leaves "my23" and throws
                    // FormatException, and "text" alone leaves an empty string and throws as well.
                    // Parsing uses the current culture and allows surrounding white space and a
                    // leading sign. So "text 25" gives 25 and passes, while "text-25" gives -25
                    // and fails.
                    foreach (var nObj in group.ContentList)
                    {
                        // TypeName must be "text" followed only by digits. Replace removes every
                        // "text" in the name, and what remains goes to Convert.ToInt32. A
                        // remainder that is not numeric throws FormatException, and one beyond the
                        // int range throws OverflowException; either ends the whole call, not just
                        // this object. Because && short-circuits, the conversion runs only on
                        // LanguageDependentInformation objects with DialDefined 1 whose TypeName
                        // contains "text". Contains compares ordinally and case-sensitively, so
                        // "Text23" is not picked up. Only numbers above 20 pass: "text20" and
                        // "text5" are skipped, "text21" is taken.
                        if (nObj.Content is LanguageDependentInformation content
                            && content.DialDefined == 1
                            && content.TypeName.Contains("text")
                            && Convert.ToInt32(content.TypeName.Replace("text", string.Empty)) > 20)
                        {
                            // Parses the same TypeName again, giving the number that just passed
                            // the test above.
                            var textNumberAdd = Convert.ToInt32(content.TypeName.Replace("text", string.Empty));
                            // No break follows this loop, so langIds is enumerated once for every
                            // qualifying object. Three qualifying objects and two languages build
                            // six rows.
                            foreach (var id in langIds)
                            {
                                // Only this case calls GetContent with a second argument, passing
                                // true.
                                entryContent = content.GetContent(id, true);
                                // For example, TypeName "text23" gives 23 and the category name
                                // "AdditionalText23", while "text105" gives "AdditionalText105".
                                var textTypeAdd = $"AdditionalText{textNumberAdd}";
                                // The category goes in as a string through a different constructor
                                // overload. These rows are tagged with the built name, not with
                                // AdditionalPictureWithDescription11.
                                newEntry = new SearchTableEntry(articleId, id, part, textTypeAdd, entryContent, group.ID);
                                // Two objects with the same TypeName give rows with the same built
                                // category for each language. The second row is kept only when
                                // Contains finds no equal one.
                                if (!entries.Contains(newEntry))
                                {
                                    entries.Add(newEntry);
                                }
                            }
                        }
                    }
                    // searchCategory itself is never written to a row in this case, so
                    // AdditionalPictureWithDescription11 does not appear as a category in the
                    // table.
                    break;

                #endregion AdditionalPictureWithDescriptionText

                // The picture, PDF and file cases build each row with -1 as its content, then hand
                // it to AddGroupAdditionalFileIdToEntry along with a key. The row is kept only
                // when that call returns true. Keys follow the category suffix: "Pic1" to "Pic10",
                // "Pdf1" to "Pdf10" and "File1" to "File10".
                case SearchCategories.AdditionalPicture1:
                    #region AdditionalPicture

                    // A row is built for each language before the call decides whether it is kept.
                    // A false return discards only that language's row, and the next language is
                    // tried afresh.
                    foreach (var id in langIds)
                    {
                        // The content starts as a boxed -1. If the call returns true and leaves
                        // the content as it is, the row enters entries with -1 as its content.
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        // Both group and newEntry go by ref, so the call may replace either of
                        // them. The Contains test below sees whatever entry the call left behind,
                        // not the one built with -1. The call runs once per language.
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic1", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                // group here is this method's own by-value parameter, so any replacement made
                // through ref stays inside this call. Later languages then build their rows with
                // the replaced group's ID.
                case SearchCategories.AdditionalPicture2:
                    #region AdditionalPicture

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic2", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                // The key string is written out in each case and is not derived from
                // searchCategory, so "Pic3" must be kept in step with AdditionalPicture3 by hand.
                case SearchCategories.AdditionalPicture3:
                    #region AdditionalPicture

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic3", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                // Unlike the text cases, nothing here reads ContentList directly. Any lookup in
                // the group is left to AddGroupAdditionalFileIdToEntry.
                case SearchCategories.AdditionalPicture4:
                    #region AdditionalPicture

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic4", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                // The call runs once per language even though its key is the same each time, so
                // its cost repeats for every language ID.
                case SearchCategories.AdditionalPicture5:
                    #region AdditionalPicture

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic5", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                #region AdditionalPicture

                case SearchCategories.AdditionalPicture6:
                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic6", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                case SearchCategories.AdditionalPicture7:
                    #region AdditionalPicture

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic7", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                case SearchCategories.AdditionalPicture8:
                    #region AdditionalPicture

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic8", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                #region AdditionalPicture

                case SearchCategories.AdditionalPicture9:
                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic9", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    break;

                #endregion AdditionalPicture

                case SearchCategories.AdditionalPicture10:
                    #region AdditionalPicture

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pic10", ref newEntry, articleId))
                        {
                            if (!entries.Contains(newEntry))
                            {
                                entries.Add(newEntry);
                            }
                        }
                    }
                    // Ends the last picture case. The PDF and file cases below use the same call
                    // pattern with different keys.
                    break;

                #endregion AdditionalPicture

                // The PDF cases add the row as soon as AddGroupAdditionalFileIdToEntry returns
                // true, with no Contains check. A row equal to one already in entries is therefore
                // added again.
                case SearchCategories.AdditionalPdf1:
                    #region AdditionalPdf

                    // An exception from AddGroupAdditionalFileIdToEntry ends the whole method.
                    // Rows already added for earlier languages stay in entries.
                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf1", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                case SearchCategories.AdditionalPdf2:
                    #region AdditionalPdf

                    foreach (var id in langIds)
                    {
                        // Content starts at -1 just as in the picture cases. Besides the missing
                        // Contains test, only the key prefix "Pdf" differs.
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf2", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                case SearchCategories.AdditionalPdf3:
                    #region AdditionalPdf

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf3", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                // Each language triggers its own call. If it returns true for the first language
                // and false for the second, only the first language gets a row.
                case SearchCategories.AdditionalPdf4:
                    #region AdditionalPdf

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf4", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                case SearchCategories.AdditionalPdf5:
                    #region AdditionalPdf

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf5", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                #region AdditionalPdf

                case SearchCategories.AdditionalPdf6:
                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf6", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                case SearchCategories.AdditionalPdf7:
                    #region AdditionalPdf

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf7", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                case SearchCategories.AdditionalPdf8:
                    #region AdditionalPdf

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf8", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                #region AdditionalPdf

                case SearchCategories.AdditionalPdf9:
                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf9", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                case SearchCategories.AdditionalPdf10:
                    #region AdditionalPdf

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "Pdf10", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalPdf

                // Like the PDF cases, the file cases add the row without first checking entries
                // for an equal one.
                case SearchCategories.AdditionalFile1:
                    #region AdditionalFile

                    // Keys "File1" to "File10" go to the same AddGroupAdditionalFileIdToEntry as
                    // the picture and PDF keys. This method does not look at what a key selects.
                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File1", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile2:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File2", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile3:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File3", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile4:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File4", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile5:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File5", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile6:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File6", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile7:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File7", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile8:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File8", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile9:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File9", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion AdditionalFile

                case SearchCategories.AdditionalFile10:
                    #region AdditionalFile

                    foreach (var id in langIds)
                    {
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, -1, group.ID);
                        if (AddGroupAdditionalFileIdToEntry(ref group, "File10", ref newEntry, articleId))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    // Ends the last of the thirty cases that hand their row to
                    // AddGroupAdditionalFileIdToEntry.
                    break;

                #endregion AdditionalFile

                // The only case that reads through GetInfoNumericContent. The read and the zero
                // test run before langIds is touched, so they happen even when no row is built.
                case SearchCategories.GroupOrderSymbols:
                    #region GroupOrderSymbols

                    // Reads the group's order-symbol value through the order-symbol info type.
                    entryContent = GetInfoNumericContent(group, InfoTypes.OrderSymbolInfoTypeId);
                    // A value that converts to 0 counts as missing, and the group's SortNo takes
                    // its place. Convert.ToInt32 of a null object also gives 0, so an absent value
                    // falls back as well. If the value is a double, Convert.ToInt32 rounds to
                    // nearest with ties to even, so anything from -0.5 to 0.5 reads as 0. For
                    // example, 0.4 and 0.5 both fall back to SortNo, while 0.6 rounds to 1 and is
                    // kept. A string that does not parse as a number throws.
                    if (Convert.ToInt32(entryContent) == 0)
                    {
                        // Stored boxed as a double, whatever type SortNo itself has.
                        entryContent = Convert.ToDouble(group.SortNo);
                    }
                    // A value that is not replaced keeps its original type. For example, 0.6
                    // passes the test as 1, but the row holds 0.6. Convert.ToInt32 throws
                    // OverflowException for values outside the int range, such as a double NaN or
                    // 3e9, and then no row is added for any language.
                    foreach (var id in langIds)
                    {
                        // One row per language, all carrying the same order value.
                        newEntry = new SearchTableEntry(articleId, id, part, searchCategory, entryContent, group.ID);
                        if (!entries.Contains(newEntry))
                        {
                            entries.Add(newEntry);
                        }
                    }
                    break;

                #endregion GroupOrderSymbols

                // Any category without its own case, for any part, ends here with nothing added to
                // entries.
                default:
                    // Only this branch records a miss. Nothing is thrown, so the caller sees
                    // entries unchanged for a category without a case.
                    catFound = false;
                    break;
            }

            // Recording happens after the switch, so it runs even when langIds is empty.
            if (!catFound)
            {
                // KeyValuePair is a struct with field-wise equality. When later groups or calls
                // reach the same part and category pair again, it is not added a second time.
                var speCombi = new KeyValuePair<ProductParts, SearchCategories>(part, searchCategory);
                if (!_unimplementedCombinations.Contains(speCombi))
                {
                    // Only the part and category are recorded. The group, article and languages of
                    // this call leave no trace, so the log cannot tell which group first reached
                    // the pair.
                    _unimplementedCombinations.Add(speCombi);
                }
            }
        }
        #endregion
    }
}
