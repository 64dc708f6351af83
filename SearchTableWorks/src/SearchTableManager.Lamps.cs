/***********************/
// SearchTableWorks.cs //
/***********************/
// Desc: Class for searching lamps by all kinds of properties and methods for data manipulation

using Landeno.PhotometrySuite;
using Landeno.PhotometrySuite.Analytics;
using Landeno.PhotometrySuite.Analytics.DataInterface.Files;
using Landeno.PhotometrySuite.Core;
using Landeno.PhotometrySuite.Import;
using Structure;
using Newtonsoft.Json;
using SearchTableWorks.ExtractingTools;
using SearchTableWorks.ImportOnServer;
using SearchTableWorksEnums;
using SearchTableWorksModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Imaging;
using System.Linq;
using Landeno.Data.OleDatabases;
using ZipDeCompressor;
using StructureEnums;

namespace SearchTableWorks
{
    /// <summary>
    /// Writes the searchable properties of lamps into search tables, either into one database or
    /// into one database per language, and collects write errors and part/category pairs that have
    /// no handling.
    /// </summary>
    public partial class SearchTableManager : IDisposable
    {
        #region Private Methods

        /// <summary>
        /// Builds all search-table entries of one lamp for the given part/category combinations and
        /// languages, then inserts them one by one. Returns NotExecuted when a connection is closed
        /// or the lamp is skipped at the start, Failed on an exception the inner handlers do not
        /// catch, otherwise Success. Errors of single combinations and inserts go to AddErrorToList
        /// and do not change the result.
        /// </summary>
        private NonQueryResult WriteLampInSearchTable(int articleNodeId, LampGeometry lamp,
                                                      IEnumerable<int> langIds, IEnumerable<KeyValuePair<ProductParts, SearchCategories>> infosToUse,
                                                      SearchCategories category, bool nagMode)
        {
            // langIds is enumerated again for every combination, so a lazily built sequence is
            // re-evaluated each time.
            if (langIds == null)
                throw new ArgumentNullException("langIds");
            // The null checks run before the connection checks and before lamp is touched, so a
            // null langIds or infosToUse always throws ArgumentNullException to the caller, even
            // when every database is closed and the method would otherwise have returned
            // NotExecuted.
            if (infosToUse == null)
                throw new ArgumentNullException("infosToUse");
            // Stays NotExecuted on the early returns below.
            NonQueryResult retVal = NonQueryResult.NotExecuted;
            // This check runs before the try and dereferences lamp, so a null lamp throws to the
            // caller instead of returning Failed. A negative article node id together with
            // absolute photometry returns NotExecuted and writes nothing.
            if (articleNodeId < 0 && lamp.LampData.IsAbsolutePhotometry == true)//object weitergeben von lampen ohne lampenObj
                return retVal;

            // The outer try covers the connection checks, the building loop and the insert loop.
            // Anything that escapes both inner catches ends up in the bare catch at the end and
            // makes the result Failed. That includes an exception while enumerating infosToUse,
            // one from reading lamp.LampData.IsHidden, or one thrown by AddErrorToList itself.
            try
            {
                // Every language database must be open, not only those in langIds, because inserts
                // are routed by each entry's LangId. One closed connection makes the whole lamp
                // return NotExecuted before any entry is built.
                if (_useSearchTablesDxbs == true)
                {
                    // In per-language mode _oleDatabaseAccess is never looked at; only the values
                    // in _langDepAccesses decide. If that collection has no values, this loop
                    // returns nothing and the method goes on to build entries, whose inserts then
                    // depend entirely on the lookup by LangId further down.
                    foreach (var langDepAccess in _langDepAccesses.Values)
                    {
                        // Any state other than Open counts as not ready, not only Closed. A
                        // connection reported as busy or broken therefore also makes the whole
                        // lamp return NotExecuted, and nothing is built or written for it.
                        if (langDepAccess.State != ConnectionState.Open)
                            return retVal;
                    }
                }
                else
                {
                    // Single-database mode checks only _oleDatabaseAccess; the state of the
                    // per-language accesses does not matter here, because in this mode every
                    // insert goes through this one access.
                    if (_oleDatabaseAccess.State != ConnectionState.Open)
                        return retVal; 
                }

                // The lamp search table is keyed by the lamp's own ID, every other table type by
                // the article node. lamp.ID is still passed to each entry as its lamp search table
                // ID.
                int entryId = (_searchTableType == SearchTableType.LampSearchTable ? lamp.ID : articleNodeId);
                // Declared once, outside the combination loop, so that the test after the inner
                // catch can still read it. It is assigned at the start of every combination, so no
                // value carries over from the previous one.
                bool check;
                // Set to true only in the default branch of the part switch. Every other path
                // leaves it false, including a combination whose building threw.
                bool wrongCombination;

                // collect all parameters for insert statement in this list
                List<SearchTableEntry> updateList = new List<SearchTableEntry>();
                // iterate all combinations of Products and SearchCategories
                foreach (var productAndPart in infosToUse)
                {
                    // Hidden lamps get no rows in the lamp search table. The continue comes before
                    // the flags are reset, so a hidden lamp adds nothing to the unimplemented
                    // list, and the method still ends with Success.
                    if (lamp.LampData.IsHidden && _searchTableType == SearchTableType.LampSearchTable)
                        continue;
                    // Reset for every combination. check false means the Lamp category had no
                    // case; wrongCombination means the part itself had none. Both are read at the
                    // end of this iteration.
                    wrongCombination = false;
                    // check starts true and is cleared only by the two default branches. A case
                    // that adds no entries, such as PictureThumbId on a lamp without a picture or
                    // ProductUrl without a matching info, still counts as handled and is never
                    // recorded as unimplemented.
                    check = true;

                    // The inner try limits an exception to the current combination. Entries that
                    // earlier combinations added to updateList stay there. So do entries this
                    // combination added for earlier languages before it threw. All of them are
                    // still inserted in the second loop.
                    try
                    {
                        // The part decides where the data comes from. Lamp reads the lamp's own
                        // data by category. Group1 to Group10 hand each matching group to
                        // AddGroupEntry. Any other part goes to the default branch.
                        switch (productAndPart.Key)
                        {

                            // Lamp

                            case ProductParts.Lamp:
                                // For the Lamp part only the combination whose category equals the
                                // requested one is processed; when Groups is requested every Lamp
                                // category passes. The continue leaves the foreach, not the
                                // switch, so a skipped combination is never recorded as
                                // unimplemented below.
                                if (productAndPart.Value != category && category != SearchCategories.Groups)
                                    continue;
                                // Each category case builds one SearchTableEntry per language in
                                // langIds. With langIds {0, 1, 2} and a category whose value does
                                // not depend on language, such as Fluxes, three entries are added
                                // that differ only in LangId. An empty langIds adds nothing for
                                // any category, and the combination still counts as handled.
                                switch (productAndPart.Value)
                                {
                                    // Name

                                    case SearchCategories.Names:
                                        // Names, Numbers, Descriptions and LampColour are the
                                        // categories whose getter takes the language, so their
                                        // value can differ from one language to the next. The
                                        // getter is called once per language inside the loop, not
                                        // once before it.
                                        foreach (var langId in langIds)
                                        {
                                            // Whatever GetName returns for a language goes into
                                            // the entry unchanged. An entry that reports
                                            // IsNullOrEmpty is dropped later, before the insert,
                                            // and no error is recorded for it.
                                            var value = lamp.GetName(langId);
                                            // The first argument is entryId, which is the lamp ID
                                            // or the article node depending on the table type. The
                                            // last argument is always lamp.ID. In the lamp search
                                            // table both therefore hold the same number.
                                            var sEntry = new SearchTableEntry(entryId, langId,
                                                                              productAndPart.Key, productAndPart.Value,
                                                                              value, lamp.ID);
                                            // An entry is added only if the list holds no equal
                                            // entry yet, by the equality SearchTableEntry defines,
                                            // so a combination repeated in infosToUse does not
                                            // lead to a second insert.
                                            if (updateList.Contains(sEntry) == false)
                                                updateList.Add(sEntry);
                                        }
                                        // This break ends only the category switch. The break
                                        // after that switch then leaves the part switch, and
                                        // control reaches the unimplemented-combination test with
                                        // check still true.
                                        break;

                                    // Numbers follows the same pattern as Names, with the
                                    // per-language value from GetNumber.
                                    case SearchCategories.Numbers:
                                        foreach (var langId in langIds)
                                        {
                                            var value = lamp.GetNumber(langId);
                                            var sEntry = new SearchTableEntry(entryId, langId,
                                                                              productAndPart.Key, productAndPart.Value,
                                                                              value, lamp.ID);
                                            if (updateList.Contains(sEntry) == false)
                                                updateList.Add(sEntry);
                                        }
                                        break;

                                    case SearchCategories.Descriptions:
                                        foreach (var langId in langIds)
                                        {
                                            // The description is read per language, like the name,
                                            // and is subject to the same IsNullOrEmpty filter at
                                            // insert time.
                                            var value = lamp.GetDescription(langId);
                                            var sEntry = new SearchTableEntry(entryId, langId,
                                                                              productAndPart.Key, productAndPart.Value,
                                                                              value, lamp.ID);
                                            if (updateList.Contains(sEntry) == false)
                                                updateList.Add(sEntry);
                                        }
                                        break;

                                    case SearchCategories.ProductUrl:
                                        // Only the first ProductURL info is used: the inner break
                                        // leaves the scan of LangDepInfos. The value is the info's
                                        // ID, not its text, and is the same for every language.
                                        // Without such an info no entry is added.
                                        foreach (var langInfo in lamp.LangDepInfos)
                                        {
                                            // The info type is compared as an int against the
                                            // ProductURL enum value. Unlike the free-text helper,
                                            // there is no DialDefined test here, so the first
                                            // ProductURL info is taken whatever its status.
                                            if (langInfo.InformationTypeID == (int)InformationType.ItProductURL)
                                            {
                                                // The info's own ID is read once. All language
                                                // entries below therefore share it, even though the
                                                // info sits in LangDepInfos.
                                                var value = langInfo.ID;
                                                foreach (var langId in langIds)
                                                {
                                                    // One entry per language with the same ID value. For
                                                    // three languages that is three rows pointing to one
                                                    // ProductURL info.
                                                    var sEntry = new SearchTableEntry(entryId, langId,
                                                                              productAndPart.Key, productAndPart.Value,
                                                                              value, lamp.ID);
                                                    if (updateList.Contains(sEntry) == false)
                                                        updateList.Add(sEntry);
                                                }
                                                break;
                                            }
                                        }
                                        break;

                                    // Flux

                                    case SearchCategories.Fluxes:
                                        {
                                            // Flux is rounded to a whole number with Math.Round's
                                            // default to-even rule, e.g. 1234.5 gives 1234 and
                                            // 1235.5 gives 1236.
                                            var value = Math.Round(lamp.LampData.Flux);
                                            // Values that do not depend on the language are still
                                            // written once per language, since each language can
                                            // have its own database when _useSearchTablesDxbs is
                                            // set.
                                            foreach (var langId in langIds)
                                            {
                                                // The rounded flux is computed once, before the
                                                // loop, so every language's entry holds exactly the
                                                // same number.
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Power

                                    case SearchCategories.Powers:
                                        {
                                            // Power keeps two decimals, e.g. 7.456 becomes 7.46.
                                            var value = Math.Round(lamp.LampData.Power, 2);
                                            // Like flux, the rounded power is computed once and
                                            // then shared by every language's entry.
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // LampType

                                    case SearchCategories.LampTypes:
                                        {
                                            // The design category is looked up once for all
                                            // languages. If the lookup returns null, dc.GetName
                                            // throws and the catch below records one error for
                                            // this combination.
                                            var dc = _dba.GetDesignCategory(lamp.LampTypeID);
                                            // dc.DxID is read inside the loop for every language.
                                            // A null design category therefore fails on the first
                                            // language, and no LampTypes entry is added at all.
                                            foreach (var langId in langIds)
                                            {
                                                // If GetName returns null for a language, the
                                                // ToString call throws. That ends the combination at
                                                // the catch below, but entries already added for
                                                // earlier languages are kept. The stored text has
                                                // its first letter passed through
                                                // FirstLetterToUpper, so it can differ in case from
                                                // the design category data.
                                                var val = FirstLetterToUpper(dc.GetName(langId).ToString());
                                                // This constructor takes the text, a null, the
                                                // design category's DxID and lamp.ID. So each
                                                // language's LampTypes row carries the same DxID
                                                // next to its own localized name.
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    val.ToString(),
                                                                                    null, dc.DxID, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // ILCOS

                                    case SearchCategories.ILCOS:
                                        {
                                            // The ILCOS code is stored as it comes from LampData,
                                            // without trimming or case change. ZVEI, Manufacturer
                                            // and the other plain LampData values below are
                                            // handled the same way.
                                            var value = lamp.LampData.ILCOS;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // ZVEI

                                    case SearchCategories.ZVEI:
                                        {
                                            var value = lamp.LampData.Zvei;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Manufacturer

                                    case SearchCategories.Manufacturer:
                                        {
                                            // The manufacturer is one value for all languages,
                                            // taken from LampData rather than from a
                                            // language-dependent info.
                                            var value = lamp.LampData.Manufacturer;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Efficacy

                                    case SearchCategories.Efficacy:
                                        {
                                            // Declared as object because the branches below can
                                            // hold different numeric types. That boxed value is
                                            // what goes into every language's entry.
                                            object value;
                                            // A positive stored efficacy wins; otherwise it is
                                            // derived as flux per watt, e.g. 800 lm / 10 W = 80.
                                            // Without a positive power the value is 0 instead of a
                                            // division. That 0 is a boxed int, while the other
                                            // branches box the type of Efficacy or of the
                                            // division.
                                            if (lamp.LampData.Efficacy > 0)
                                                value = lamp.LampData.Efficacy;
                                            else if (lamp.LampData.Power > 0)
                                                value = lamp.LampData.Flux / lamp.LampData.Power;
                                            else
                                                value = 0;
                                            // All languages get the same efficacy. For flux 800
                                            // and power 0 with no stored efficacy, every language
                                            // gets the boxed 0.
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // EnergyLabel

                                    case SearchCategories.EnergyLabel:
                                        {
                                            // The energy label is copied unchanged from LampData,
                                            // the same for every language.
                                            var value = lamp.LampData.EnergyLabel;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // SocketBase

                                    case SearchCategories.SocketBase:
                                        {
                                            // The SocketBase category stores LampData.SocketType.
                                            var value = lamp.LampData.SocketType;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // LampColour

                                    case SearchCategories.LampColour:
                                        foreach (var langId in langIds)
                                        {
                                            // The colour comes from GetLampColor per language, so,
                                            // unlike ColourTemperature, it can differ between
                                            // languages.
                                            var value = lamp.GetLampColor(langId);
                                            var sEntry = new SearchTableEntry(entryId, langId,
                                                                              productAndPart.Key, productAndPart.Value,
                                                                              value, lamp.ID);
                                            if (updateList.Contains(sEntry) == false)
                                                updateList.Add(sEntry);
                                        }
                                        break;

                                    // Colour temperature

                                    case SearchCategories.ColourTemperature:
                                        {
                                            // The colour temperature is stored unrounded, unlike
                                            // Flux and Power, so the stored value keeps any
                                            // fraction LampData holds.
                                            var value = lamp.LampData.ColorTemperature;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Colourindex Ra

                                    case SearchCategories.ColourIndexRa:
                                        {
                                            // The colour index is taken from LampData.ColorIndex
                                            // unchanged.
                                            var value = lamp.LampData.ColorIndex;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // BeamAngle

                                    case SearchCategories.BeamAngle:
                                        {
                                            // The beam angle is stored as read, without rounding.
                                            var value = lamp.LampData.BeamAngle;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // UtilityFrequency

                                    case SearchCategories.UtilityFrequency:
                                        {
                                            // Utility frequency, integrated ballast and required
                                            // ballast below are copied straight from LampData,
                                            // once per language.
                                            var value = lamp.LampData.UtilityFrequency;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // IntegratedBallast

                                    case SearchCategories.IntegratedBallast:
                                        {
                                            var value = lamp.LampData.IntegratedBallast;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // RequiredBallast

                                    case SearchCategories.RequiredBallast:
                                        {
                                            var value = lamp.LampData.RequiredBallast;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // PictureID

                                    case SearchCategories.PictureThumbId:
                                        {
                                            // Without a picture no entry is written for this
                                            // category.
                                            if (lamp.Picture == null) break;

                                            // lamp.Picture has just been checked for null, so
                                            // reading its ID cannot fail on a missing picture.
                                            var value = lamp.Picture.ID;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // LampHeadID

                                    case SearchCategories.LampHeadId:
                                        {
                                            // Skipped without a picture, like PictureThumbId, and
                                            // stores the same lamp.Picture.ID.
                                            if (lamp.Picture == null) break;

                                            var value = lamp.Picture.ID;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // DiagramID

                                    case SearchCategories.DiagramId:
                                        {
                                            // Without a photometry file no entry is written for
                                            // this category.
                                            if (lamp.PhotometryFile == null) break;

                                            // lamp.PhotometryFile has just been checked for null.
                                            // Its ID is the value every language's DiagramId entry
                                            // holds.
                                            var value = lamp.PhotometryFile.ID;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Length

                                    case SearchCategories.Length:
                                        {
                                            // Length, Width and Height are stored unrounded from
                                            // LampData, one identical entry per language.
                                            var value = lamp.LampData.Length;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Width

                                    case SearchCategories.Width:
                                        {
                                            var value = lamp.LampData.Width;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Height

                                    case SearchCategories.Height:
                                        {
                                            var value = lamp.LampData.Height;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // LampLifeTime

                                    case SearchCategories.LampLife:
                                        {
                                            // The LampLife category stores LampData.LifeTime.
                                            var value = lamp.LampData.LifeTime;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Voltage

                                    case SearchCategories.Voltage:
                                        {
                                            // The voltage is copied as read, once per language.
                                            var value = lamp.LampData.Voltage;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key,
                                                                                    productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // Text1

                                    case SearchCategories.Performance:
                                        // AddFreeTextEntries takes the first set-defined info of
                                        // the given type and writes its per-language content.
                                        // Performance reads free text 1, Performance2 free text 2,
                                        // Features 3, Range 4 and Design 5.
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText1, updateList);
                                        break;

                                    // Text2

                                    case SearchCategories.Performance2:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText2, updateList);
                                        break;

                                    // Text3

                                    case SearchCategories.Features:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText3, updateList);
                                        break;

                                    // Text4

                                    case SearchCategories.Range:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText4, updateList);
                                        break;

                                    // Text5

                                    case SearchCategories.Design:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText5, updateList);
                                        break;

                                    // Text6

                                    case SearchCategories.AdditionalText1:
                                        // The AdditionalText cases read the free text five places
                                        // higher; for example, AdditionalText7 reads ItFreeText12.
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText6, updateList);
                                        break;

                                    // Text7

                                    case SearchCategories.AdditionalText2:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText7, updateList);
                                        break;

                                    // Text8

                                    case SearchCategories.AdditionalText3:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText8, updateList);
                                        break;

                                    // Text9

                                    case SearchCategories.AdditionalText4:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText9, updateList);
                                        break;

                                    // Text10

                                    case SearchCategories.AdditionalText5:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText10, updateList);
                                        break;

                                    // Text11

                                    case SearchCategories.AdditionalText6:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText11, updateList);
                                        break;

                                    // Text12

                                    case SearchCategories.AdditionalText7:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText12, updateList);
                                        break;

                                    // Text13

                                    case SearchCategories.AdditionalText8:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText13, updateList);
                                        break;

                                    // Text14

                                    case SearchCategories.AdditionalText9:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText14, updateList);
                                        break;

                                    // Text15

                                    case SearchCategories.AdditionalText10:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText15, updateList);
                                        break;

                                    // Text16

                                    case SearchCategories.AdditionalText11:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText16, updateList);
                                        break;

                                    // Text17

                                    case SearchCategories.AdditionalText12:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText17, updateList);
                                        break;

                                    // Text18

                                    case SearchCategories.AdditionalText13:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText18, updateList);
                                        break;

                                    // Text19

                                    case SearchCategories.AdditionalText14:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText19, updateList);
                                        break;

                                    // Text20

                                    case SearchCategories.AdditionalText15:
                                        AddFreeTextEntries(lamp, langIds, productAndPart, entryId,
                                                           (int)InformationType.ItFreeText20, updateList);
                                        break;

                                    // Texts beyond 20

                                    case SearchCategories.AdditionalTexts:
                                        // Free texts 1 to 20 have their own cases; this one takes
                                        // every set-defined info whose TypeName contains "text"
                                        // and whose number is above 20. The match is
                                        // case-sensitive, so a TypeName spelled "Text23" is
                                        // ignored.
                                        foreach (var langInfo in lamp.LangDepInfos)
                                        {
                                            // The status test comes first. So TypeName is read
                                            // only for set-defined infos, and a null TypeName on
                                            // another info is never touched.
                                            if (langInfo.DialDefined == Convert.ToInt32(SpecialStatus.SetDefined) &&
                                                langInfo.TypeName.Contains("text"))
                                            {
                                                // Every occurrence of "text" is removed and the rest
                                                // is parsed, e.g. "text23" gives 23. A rest that is
                                                // not an integer throws, which ends this combination
                                                // at the catch below; entries already added from
                                                // earlier infos stay in the list and are still
                                                // inserted.
                                                int textNumber = Convert.ToInt32(langInfo.TypeName.Replace("text", string.Empty));
                                                // Numbers of 20 or less are skipped, because those
                                                // free texts already have their own cases. For
                                                // example, "text5" is parsed to 5 and skipped, while
                                                // "text21" gives 21 and is written.
                                                if (textNumber > 20)
                                                {
                                                    foreach (var langId in langIds)
                                                    {
                                                        // Unlike AddFreeTextEntries, which calls GetContent
                                                        // with the language only, this call passes true as a
                                                        // second argument.
                                                        var value = langInfo.GetContent(langId, true);
                                                        // The category goes in as a string built from the
                                                        // number, e.g. 23 gives "AdditionalText23". This
                                                        // numbering differs from the enum cases above, where
                                                        // free text 6 is AdditionalText1 and free text 20 is
                                                        // AdditionalText15.
                                                        string categoryName = string.Format("AdditionalText{0}", textNumber);
                                                        // This constructor call passes the built string in
                                                        // place of productAndPart.Value. Infos with
                                                        // different numbers therefore yield different
                                                        // categories under one AdditionalTexts combination,
                                                        // and the duplicate check does not merge them.
                                                        var sEntry = new SearchTableEntry(entryId, langId,
                                                                                          productAndPart.Key,
                                                                                          categoryName,
                                                                                          value, lamp.ID);
                                                        // Two infos with the same number, for example two
                                                        // "text23" infos, can still produce two entries if
                                                        // their contents differ, since the check compares
                                                        // whole entries.
                                                        if (updateList.Contains(sEntry) == false)
                                                            updateList.Add(sEntry);
                                                    }
                                                }
                                            }
                                        }
                                        break;

                                    // Bilder in SearchTable Eintragen
                                    case SearchCategories.Productpicture1:
                                        // lamp goes by ref, so if the callee replaces it, every
                                        // later combination of this call and its error entries use
                                        // the replacement.
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic1", updateList);
                                        break;

                                    case SearchCategories.Productpicture2:
                                        // Productpicture2 to Productpicture10 pass the keys "Pic2"
                                        // to "Pic10" in the same way. Whether an entry results
                                        // depends on AddLampAdditionalFileIdToEntry.
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic2", updateList);
                                        break;

                                    case SearchCategories.Productpicture3:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic3", updateList);
                                        break;

                                    case SearchCategories.Productpicture4:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic4", updateList);
                                        break;

                                    case SearchCategories.Productpicture5:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic5", updateList);
                                        break;

                                    case SearchCategories.Productpicture6:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic6", updateList);
                                        break;

                                    case SearchCategories.Productpicture7:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic7", updateList);
                                        break;

                                    case SearchCategories.Productpicture8:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic8", updateList);
                                        break;

                                    case SearchCategories.Productpicture9:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic9", updateList);
                                        break;

                                    case SearchCategories.Productpicture10:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "Pic10", updateList);
                                        break;

                                    // PDFs in SearchTable eintragen
                                    case SearchCategories.SearchableDocument1:
                                        // The ten searchable documents use the keys "PDF1" to
                                        // "PDF10" through the same helper as the pictures. Only
                                        // the key string differs.
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF1", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument2:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF2", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument3:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF3", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument4:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF4", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument5:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF5", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument6:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF6", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument7:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF7", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument8:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF8", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument9:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF9", updateList);
                                        break;

                                    case SearchCategories.SearchableDocument10:
                                        AddAdditionalFileEntries(ref lamp, langIds, productAndPart, entryId, "PDF10", updateList);
                                        break;

                                    // EAN

                                    case SearchCategories.EANGTIN:
                                        {
                                            // EanGtin is read from the lamp itself, not from
                                            // LampData.
                                            var value = lamp.EanGtin;
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key, productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;

                                    // ExpertLamp

                                    case SearchCategories.Expertlamps:
                                        {
                                            // Absolute photometry is stored as 1.0, anything else
                                            // as 0.0.
                                            var value = Convert.ToDouble(lamp.LampData.IsAbsolutePhotometry == true ? 1 : 0);
                                            // Each language gets the same 1.0 or 0.0. A lamp with
                                            // absolute photometry and a negative article node
                                            // never gets here, because the method returned
                                            // NotExecuted at the start.
                                            foreach (var langId in langIds)
                                            {
                                                var sEntry = new SearchTableEntry(entryId, langId,
                                                                                    productAndPart.Key, productAndPart.Value,
                                                                                    value, lamp.ID);
                                                if (updateList.Contains(sEntry) == false)
                                                    updateList.Add(sEntry);
                                            }
                                        }
                                        break;
                                    case SearchCategories.LampSuspensionType:
                                        {
                                            // Unlike the free texts, this reads Infos through the
                                            // BasicObject view and takes every matching
                                            // set-defined info, not only the first, so a lamp can
                                            // get several rows here. The content is the same for
                                            // every language. If lamp is not a BasicObject the
                                            // cast yields null and the catch below records the
                                            // error.
                                            foreach (var info in (lamp as BasicObject).Infos)
                                            {
                                                // Both the type and the set-defined status must
                                                // match. An info of the right type with another
                                                // status is ignored.
                                                if (info.InformationTypeID == (int)InformationType.ItLampSuspensionType &&
                                                    info.DialDefined == Convert.ToInt32(SpecialStatus.SetDefined))
                                                {
                                                    // Content is read without a language, unlike
                                                    // GetContent, which is why every language's entry
                                                    // holds the same text.
                                                    var value = info.Content;
                                                    foreach (var langId in langIds)
                                                    {
                                                        var sEntry = new SearchTableEntry(entryId, langId,
                                                                                          productAndPart.Key, productAndPart.Value,
                                                                                          value, lamp.ID);
                                                        if (updateList.Contains(sEntry) == false)
                                                            updateList.Add(sEntry);
                                                    }

                                                }
                                            }
                                           
                                        }
                                        break;

                                    // A Lamp category without a case clears check, so the pair is
                                    // recorded as unimplemented after the switch.
                                    default:
                                        check = false;
                                        break;
                                }
                                // This break leaves the part switch after the category switch.
                                // With check true, the combination counts as handled; with check
                                // false, it is recorded below.
                                break;

                            // Groups

                            case ProductParts.Group1:
                            case ProductParts.Group2:
                            case ProductParts.Group3:
                            case ProductParts.Group4:
                            case ProductParts.Group5:
                            case ProductParts.Group6:
                            case ProductParts.Group7:
                            case ProductParts.Group8:
                            case ProductParts.Group9:
                            // Unlike the Lamp part, group parts are not filtered by the category
                            // argument. Every group combination in infosToUse is processed on
                            // every call.
                            case ProductParts.Group10:
                                // GetGroupIndex gives the positions in lamp.Groups that belong to
                                // this group part; each of those groups adds its own entries. No
                                // positions means no entries.
                                foreach (int j in GetGroupIndex(lamp, productAndPart.Key))
                                {
                                    Group group = lamp.Groups[j];
                                    // updateList goes by ref, so if AddGroupEntry replaces the
                                    // list, later combinations add to the replacement, and the
                                    // insert loop writes that one.
                                    AddGroupEntry(group, productAndPart.Key, productAndPart.Value, langIds,
                                                  entryId, ref updateList);
                                }
                                break;

                            // Combination was not handled
                            default:
                                // A part that is neither Lamp nor one of the ten groups is
                                // skipped; wrongCombination keeps it out of the unimplemented
                                // list.
                                wrongCombination = true;
                                check = false;
                                break;
                        }
                    }
                    catch (Exception eee)
                    {
                        // Errors while building entries carry LangId -1, as they are not tied to
                        // one language, and the lamp name in language 0. The loop then moves on to
                        // the next combination.
                        AddErrorToList((new EntryError(
                                            entryId, -1,
                                            productAndPart.Value, productAndPart.Key,
                                            eee, eee.Message, lamp.GetName(0))));
                    }

                    // Only a Lamp category without a case arrives here with check false and
                    // wrongCombination false, and the pair is stored once. Parts without a case
                    // set wrongCombination and are never stored, and a combination that threw
                    // keeps check true and is not stored either.
                    if (wrongCombination == false && check == false
                        && _unimplementedCombinations.Contains(productAndPart) == false)
                        _unimplementedCombinations.Add(productAndPart);
                }

                // try to write parameter entries in LampSearchTable
                foreach (SearchTableEntry sEntry in updateList)
                {
                    // Each entry is inserted on its own; a failing insert is recorded and the
                    // remaining entries are still written.
                    try
                    {
                        // Entries reporting IsNullOrEmpty are skipped without an error.
                        if (sEntry.IsNullOrEmpty == false)
                        {
                            // The same flag that chose which connections to check now chooses the
                            // target for every single entry, so both decisions always agree within
                            // one call.
                            if (_useSearchTablesDxbs == true)
                            {
                                // With per-language databases the target is chosen by the entry's
                                // LangId; a language without an access fails here and is recorded
                                // by the catch below. In single-database mode every language goes
                                // into the same database.
                                _langDepAccesses[sEntry.LangId].ExecuteDBNonQuery(
                                    SqlCommands.InsertSearchTableEntry,
                                    sEntry.ToParamCollection(), false);
                            }
                            else
                            {
                                // Every language's entries go through this one access, each with
                                // its own parameter collection from ToParamCollection.
                                _oleDatabaseAccess.ExecuteDBNonQuery(
                                    SqlCommands.InsertSearchTableEntry,
                                    sEntry.ToParamCollection(), false);
                            }
                        }
                    }
                    catch (Exception eee)
                    {
                        // Insert errors keep the entry's own language, category and part.
                        AddErrorToList((new EntryError(
                                            entryId, sEntry.LangId, sEntry.Category, sEntry.Part,
                                            eee, eee.Message, lamp.GetName(0))));
                    }
                }

                // retVal is still NotExecuted at this point, so this always sets Success once both
                // loops finish, whatever nagMode is. Failures of single combinations or single
                // inserts only show up in the error list, never in the result.
                if (nagMode == false || retVal != NonQueryResult.NagHasValues)
                    retVal = NonQueryResult.Success;
            }
            catch
            {
                // The exception is discarded without an EntryError. A Failed result therefore
                // carries no message, and entries inserted before the exception are not removed
                // here.
                retVal = NonQueryResult.Failed;
            }

            // The only results this method produces are NotExecuted, Success and Failed.
            // NagHasValues is never assigned anywhere in it.
            return retVal;
        }

        // adds the content of the first matching free text of the lamp for every language
        private void AddFreeTextEntries(LampGeometry lamp, IEnumerable<int> langIds,
                                        KeyValuePair<ProductParts, SearchCategories> productAndPart,
                                        int entryId, int informationTypeId, List<SearchTableEntry> updateList)
        {
            // Infos are scanned in the order LangDepInfos yields them. "First" here means first in
            // that order.
            foreach (var langInfo in lamp.LangDepInfos)
            {
                // Both the information type and the set-defined status must match. A matching type
                // with another status is skipped, and the scan goes on.
                if (langInfo.InformationTypeID == informationTypeId &&
                    langInfo.DialDefined == Convert.ToInt32(SpecialStatus.SetDefined))
                {
                    foreach (var langId in langIds)
                    {
                        // The content is fetched per language, so a free text can hold different
                        // words in each language while sharing one info.
                        var value = langInfo.GetContent(langId);
                        // Built the same way as the inline cases: entryId, language, part,
                        // category, value and lamp.ID.
                        var sEntry = new SearchTableEntry(entryId, langId,
                                                          productAndPart.Key,
                                                          productAndPart.Value,
                                                          value, lamp.ID);
                        // Duplicates are judged by SearchTableEntry's own equality, so a
                        // combination listed twice in infosToUse still adds each language only
                        // once.
                        if (updateList.Contains(sEntry) == false)
                            updateList.Add(sEntry);
                    }
                    // Only the first set-defined info of the requested type is used; later infos
                    // of the same type are ignored. With no such info nothing is added.
                    break;
                }
            }
        }

        // adds the id of an additional file (picture or document) of the lamp for every language
        private void AddAdditionalFileEntries(ref LampGeometry lamp, IEnumerable<int> langIds,
                                              KeyValuePair<ProductParts, SearchCategories> productAndPart,
                                              int entryId, string fileKey, List<SearchTableEntry> updateList)
        {
            // An empty langIds adds nothing and never calls AddLampAdditionalFileIdToEntry, so a
            // change that call makes to lamp cannot happen then.
            foreach (var langId in langIds)
            {
                // A fresh entry is created for every language, so a value one call writes into its
                // entry never carries over into the next language's entry.
                SearchTableEntry entry = new SearchTableEntry(
                                entryId, langId,
                                productAndPart.Key, productAndPart.Value,
                                (int?)-1, lamp.ID);
                // Each entry starts with -1 and is passed by ref to
                // AddLampAdditionalFileIdToEntry. It is kept only when that call returns true, and
                // the duplicate check runs after the call, so it compares the entry as the call
                // left it.
                if (AddLampAdditionalFileIdToEntry(ref lamp, fileKey, ref entry, entryId) == true
                    && updateList.Contains(entry) == false)
                    updateList.Add(entry);
            }
        }

        #endregion
    }
}
