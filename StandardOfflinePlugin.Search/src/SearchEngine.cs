/*
 * Builds the choosable values for each search criterion from a list of articles, and then narrows
 * an article list by the values a user picked. GetSearchValues maps each criterion name to an
 * article, lamp, equipment or group property, and matches the name regardless of case. It gathers
 * the distinct non-empty string forms into a HashSet through the Add* helpers, sorts them and puts
 * "*" in front. FilterArticles takes the picked value for each criterion and hands matching
 * property selectors to an ArticleFilter, with the same current-culture formatting. Each criterion
 * narrows the result of the one before it. GetRegions collects regions with a "*" entry first, and
 * an unknown criterion in either switch is logged and thrown as
 * SearchCriteriaNotImplementedException.
 */
namespace StandardOfflinePlugin.Search
{
    using System.Collections.Generic;
    using System.Linq;
    using Landeno.PlugInComponents.Model;
    using Landeno.Infrastructure.Logging;
    using Landeno.Infrastructure.Logging.Impl;
    using System;
    using Translations.Resources;
    using System.Globalization;

    /// <summary>
    /// Keeps no search state between calls except the logger and the logging flag; each public
    /// method works only on the lists passed to it, so one instance can serve repeated searches.
    /// </summary>
    public class SearchEngine
    {
        /// <summary>
        /// Created once in the constructor and used only to record exceptions just before they are
        /// thrown.
        /// </summary>
        private ILogger _logger;
        /// <summary>
        /// When false, invalid input still throws, but the exception is not written to the log
        /// first.
        /// </summary>
        private bool _logging;
        public SearchEngine(bool logging = true)
        {
            // The log file path is built under the user's Personal folder, and the text logger
            // factory is wrapped in a level filter configured with LogLevel.Warn.
            var loggerFactory = new LogLevelFilterFactory(new SimpleTextLoggerFactory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Example Vendor\Logs\StandardOfflineCatalogue.txt")), LogLevel.Warn);
            // The logger is created for the SearchEngine type, so its entries are attributed to
            // this class.
            this._logger = loggerFactory.CreateForType<SearchEngine>();
            this._logging = logging;
        }

        // The search page asks for region support by name; GetRegions serves regions either way.
        public SearchEngine(bool enableRegions, bool logging = true) : this(logging)
        {
        }

        /// <summary>
        /// Returns one entry per distinct criterion string, keyed exactly as passed, whose list
        /// holds "*" followed by the sorted distinct values. Example: criteria ["article_power"]
        /// over articles with Power 100, 40 and 75 yields {"article_power": ["*", "40", "75",
        /// "100"]}.
        /// </summary>
        public Dictionary<string, List<string>> GetSearchValues(List<Article> articles, List<string> criteria)
        {

            // Both lists must be non-null and non-empty; otherwise an ArgumentException is logged
            // as Fatal (when logging is on) and thrown before any work is done.
            if (articles == null || !articles.Any() || criteria == null || !criteria.Any())
            {
                var ex = new ArgumentException(ErrorMessages.NoArticlesOrSearchCriteriaGiven);
                if (this._logging)
                {
                    this._logger.Fatal(ex);
                }
                throw ex;
            }

            var dict = new Dictionary<string, List<string>>();

            foreach (var crit in criteria)
            {
                // Repeats are detected by the exact key text, while the switch below lowercases
                // it, so "Article_Name" and "article_name" give two entries with the same values;
                // the check also keeps dict.Add from throwing on an exact repeat.
                if (dict.Keys.Contains(crit))
                {
                    continue;
                }

                // A HashSet drops repeats while values are gathered across all articles; each Add*
                // helper returns the set it was given, which is assigned back to values.
                var values = new HashSet<string>();

                // Group criteria are handled once for all articles, not per article, so they sit
                // outside the per-article switch.
                if (crit.ToLower().Equals("group1_name"))
                {
                    // Articles without a Group1 key are removed by the Where, so the indexer never
                    // looks up a missing key. The element values are ordered by SortNo, then Name,
                    // and their names are added; the set merges equal names whatever Distinct
                    // keeps.
                    articles.Where(x => x.Groups.ContainsKey("Group1")).SelectMany(a => a.Groups["Group1"].Elements.Select(e => e.Value)).Distinct().OrderBy(e => e.SortNo).ThenBy(e => e.Name).Select(e => e.Name).ToList().ForEach(e =>
                    {
                        values.Add(e);
                    });
                }
                else if (crit.ToLower().Equals("group2_name"))
                {
                    // Same as the Group1 branch, reading the Group2 key instead.
                    articles.Where(x => x.Groups.ContainsKey("Group2")).SelectMany(a => a.Groups["Group2"].Elements.Select(e => e.Value)).Distinct().OrderBy(e => e.SortNo).ThenBy(e => e.Name).Select(e => e.Name).ToList().ForEach(e =>
                    {
                        values.Add(e);
                    });
                }
                else
                {
                    //we will add to this list all values
                    foreach (var article in articles)
                    {
                        // Runs once per article for the current criterion, and every case adds
                        // that article's contribution to the shared set. Lowercasing makes the
                        // match independent of case.
                        switch (crit.ToLower())
                        {
                            case "article_name":
                                values = this.AddStringValue(article.Name, values);
                                break;
                            case "article_number":
                                values = this.AddStringValue(article.Number, values);
                                break;
                            case "article_eannumber":
                                values = this.AddStringValue(article.EanNumber, values);
                                break;
                            case "article_mountingtype":
                                // Every mounting type of the article is offered; null or empty
                                // entries are dropped by AddStringValue.
                                values = this.AddStringValues(article.MountingTypes.Select(x => x.MountingType), values);
                                break;
                            case "article_dclightdistribution":
                                // AddDCItems adds the Value of each DcItem; a null list leaves the
                                // set unchanged.
                                values = this.AddDCItems(article.DCLightDistribution, values);
                                break;
                            case "article_dcmountingtype":
                                values = this.AddDCItems(article.DCMountingType, values);
                                break;
                            case "article_dcmountingplace":
                                values = this.AddDCItems(article.DCMountingPlace, values);
                                break;
                            case "article_dcadjustability":
                                values = this.AddDCItems(article.DCAdjustability, values);
                                break;
                            case "article_dcdesign":
                            case "article_dcshape":
                                // article_dcdesign falls through to article_dcshape and reads
                                // DCShape; FilterArticles maps both names to DCShape as well, so
                                // the offered and filtered values agree.
                                values = this.AddDCItems(article.DCShape, values);
                                break;
                            case "article_dcprotection":
                                values = this.AddDCItems(article.DCProtection, values);
                                break;
                            case "article_dccontrolable":
                                values = this.AddDCItems(article.DCControlable, values);
                                break;
                            case "article_lightsourcename":
                                values = this.AddStringValue(article.LightSourceName, values);
                                break;
                            case "article_lor":
                                // LOR values are scaled by 100 and formatted with the current
                                // culture, e.g. 0.5 becomes "50". The article_lor filter builds
                                // the same strings and compares them exactly, so both conversions
                                // must change together.
                                values = this.AddStringValues(article.Lor.Select(x => (x * 100).ToString(CultureInfo.CurrentCulture)).ToList(), values);
                                break;
                            case "article_lsapplication":
                                values = this.AddLSValues(article.Application, values);
                                break;
                            case "article_lsimpressionofsurface":
                                values = this.AddLSValues(article.ImpressionOfSurface, values);
                                break;
                            case "article_producttypename":
                                // Only the first product type name is offered; an empty collection
                                // gives null, which AddStringValue skips.
                                values = this.AddStringValue(article.ProductTypeName.FirstOrDefault(), values);
                                break;
                            case "article_nrlamps":
                                // Numbers become strings with the current culture; FilterArticles
                                // formats the same properties the same way, so a value picked from
                                // this list compares equal there.
                                values = this.AddStringValue(article.NrLamps.ToString(CultureInfo.CurrentCulture), values);
                                break;
                            case "article_nrleos":
                                values = this.AddStringValue(article.NrLeos.ToString(CultureInfo.CurrentCulture), values);
                                break;
                            case "article_ikrating":
                                values = this.AddStringValue(article.IkRating, values);
                                break;
                            case "article_applianceclass":
                                values = this.AddStringValue(article.ApplianceClass, values);
                                break;
                            case "article_nominalvoltage":
                                values = this.AddStringValue(article.NominalVoltage, values);
                                break;
                            case "article_additionaltext1":
                                // Offers the text stored under the AdditionalText1 key; a null or
                                // empty text adds nothing.
                                values = this.AddStringValue(article.AdditionalInfos.FirstOrDefault(k => k.Key == "AdditionalText1").Value, values);
                                break;
                            case "article_flux":
                                values = this.AddStringValue(article.Flux.ToString(CultureInfo.CurrentCulture), values);
                                break;
                            case "article_totalflux":
                                values = this.AddStringValue(article.TotalFlux.ToString(CultureInfo.CurrentCulture), values);
                                break;
                            case "article_totalpower":
                            case "article_power":
                                // Both names read Power, matching FilterArticles, where
                                // article_totalpower also selects Power.
                                values = this.AddStringValue(article.Power.ToString(CultureInfo.CurrentCulture), values);
                                break;
                            case "lamp_name":
                                // Lamp criteria collect one value per lamp through a selector; a
                                // null Lamps list leaves the set as it is.
                                values = this.AddLampData(article.Lamps, values, l => l.Name);
                                break;
                            case "lamp_colortemperature":
                                values = this.AddLampData(article.Lamps, values, l => l.ColorTemperature);
                                break;
                            case "lamp_power":
                                values = this.AddLampData(article.Lamps, values, l => l.Power.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_dclamptype":
                                values = this.AddLampData(article.Lamps, values, l => l.DCLampType);
                                break;
                            case "lamp_flux":
                                values = this.AddLampData(article.Lamps, values, l => l.Flux.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_ilcos":
                                values = this.AddLampData(article.Lamps, values, l => l.ILCOS);
                                break;
                            case "lamp_manufacturer":
                                values = this.AddLampData(article.Lamps, values, l => l.Manufacturer);
                                break;
                            case "lamp_efficacy":
                                values = this.AddLampData(article.Lamps, values, l => l.Efficacy.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_socket":
                                values = this.AddLampData(article.Lamps, values, l => l.Socket);
                                break;
                            case "lamp_color":
                                values = this.AddLampData(article.Lamps, values, l => l.Color);
                                break;
                            case "lamp_colorindex":
                                values = this.AddLampData(article.Lamps, values, l => l.ColorIndex.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_halfspreaddivergence":
                                values = this.AddLampData(article.Lamps, values, l => l.HalfSpreadDivergence.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_utilityfrequency":
                                values = this.AddLampData(article.Lamps, values, l => l.UtilityFrequency);
                                break;
                            case "lamp_integratedballast":
                                values = this.AddLampData(article.Lamps, values, l => l.IntegratedBallast.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_requiredballast":
                                values = this.AddLampData(article.Lamps, values, l => l.RequiredBallast.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_length":
                                values = this.AddLampData(article.Lamps, values, l => l.Length.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_width":
                                values = this.AddLampData(article.Lamps, values, l => l.Width.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_height":
                                values = this.AddLampData(article.Lamps, values, l => l.Height.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_lifetime":
                                values = this.AddLampData(article.Lamps, values, l => l.LifeTime.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "lamp_voltage":
                                values = this.AddLampData(article.Lamps, values, l => l.Voltage.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "equipment_power":
                                // Equipment criteria work like the lamp ones, with one value per
                                // equipment entry.
                                values = this.AddEquipmentData(article.Equipments, values, e => e.Power.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "equipment_nrlamps":
                                values = this.AddEquipmentData(article.Equipments, values, e => e.NrLamps.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "equipment_nrlampsandname":
                                values = this.AddEquipmentData(article.Equipments, values, e => e.NrLampsAndName);
                                break;
                            case "equipment_nrlampsandpower":
                                // For the tuple properties only Item1 is offered; the
                                // null-conditional gives null for a missing tuple, which
                                // AddStringValue skips. FilterArticles uses the same selector.
                                values = this.AddEquipmentData(article.Equipments, values, e => e.NrLampsAndPower?.Item1.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "equipment_nrlampsandnameandpower":
                                values = this.AddEquipmentData(article.Equipments, values, e => e.NrLampsAndNameAndPower?.Item1.ToString(CultureInfo.CurrentCulture));
                                break;
                            case "article_firstdataitemwithleosizeinmeter":
                                values = this.AddStringValue(article.FirstDataItemWithLeoSizeInMeter, values);
                                break;
                            case "article_firstdataitemwithleosizeinmillimeter":
                                values = this.AddStringValue(article.FirstDataItemWithLeoSizeInMillimeter, values);
                                break;
                            default:
                                // Any name not listed throws, even after earlier criteria were
                                // gathered, so the caller receives no partial dictionary. This
                                // includes article_descriptiontext, which FilterArticles accepts
                                // but this switch does not list.
                                this.ThrowSearchCriterionNotImplemented(crit);
                                break;
                        }
                    }
                }

                // The set is copied into a list so that it can be sorted and given the leading
                // "*".
                var valueList = new List<string>();

                foreach (var value in values)
                {
                    valueList.Add(value);
                }

                // A numeric sort is used only when every value parses as a double in the current
                // culture, so "40" sorts before "100"; a single non-numeric value switches to a
                // string sort. An empty list passes All, and sorting it does nothing.
                if (valueList.All(x =>
                {
                    double d;
                    return Double.TryParse(x, out d);
                }))
                {
                    // Double.Parse uses the same current culture as TryParse above, so values that
                    // passed the check parse here too.
                    valueList.Sort((x, y) => Double.Parse(x).CompareTo(Double.Parse(y)));
                }
                else if (!crit.ToLower().StartsWith("group"))
                {
                    // Group values skip this string sort, so they keep the SortNo-then-Name order
                    // built in their branch; group names that are all numeric are still sorted
                    // numerically by the branch above. The default string comparer used here
                    // follows the current culture.
                    valueList.Sort();
                }

                // "*" is inserted after sorting so it always stays first, even when no values were
                // found.
                valueList.Insert(0, "*");
                dict.Add(crit, valueList);
            }

            return dict;
        }

        /// <summary>
        /// Adds each string through AddStringValue, so null and empty entries are skipped;
        /// valuesToAdd itself is enumerated without a null check and must not be null.
        /// </summary>
        private HashSet<string> AddStringValues(IEnumerable<string> valuesToAdd, HashSet<string> values)
        {
            foreach (var value in valuesToAdd)
            {
                values = this.AddStringValue(value, values);
            }
            return values;
            
        }

        /// <summary>
        /// Adds the Value of each attribute. A null attribute list returns the set unchanged, and a
        /// null set yields a new empty set with nothing added.
        /// </summary>
        private HashSet<string> AddLSValues(List<LumSearchAttribute> articleApplications, HashSet<string> values)
        {
            if (articleApplications == null || values == null)
            {
                return values ?? new HashSet<string>();
            }
            foreach (var application in articleApplications)
            {
                values = this.AddStringValue(application.Value, values);
            }

            return values;
        }

        #region Lampe
        /// <summary>
        /// Applies the selector to each lamp and adds the non-empty results. With a null lamp list
        /// or selector the set comes back unchanged; with a null set a new empty one is returned.
        /// </summary>
        internal HashSet<string> AddLampData(List<Lamp> lamps, HashSet<string> values, Func<Lamp, string> callback)
        {
            if (lamps == null || values == null || callback == null)
            {
                return values ?? new HashSet<string>();
            }
            foreach (var lamp in lamps)
            {

                // The selector may return null, for instance for an unset string property;
                // AddStringValue ignores it.
                var strValue = callback.Invoke(lamp);
                values = this.AddStringValue(strValue, values);
            }
            
            return values;
        }
        #endregion

        #region Equipment

        /// <summary>
        /// Same contract as AddLampData, applied to equipment entries: a null list or selector
        /// leaves the set unchanged, and a null set gives a new empty one.
        /// </summary>
        internal HashSet<string> AddEquipmentData(List<Equipment> equipments, HashSet<string> values, Func<Equipment, string> callback)
        {
            if (equipments == null || values == null || callback == null)
            {
                return values ?? new HashSet<string>();
            }
            foreach (var item in equipments)
            {
                values = this.AddStringValue(callback.Invoke(item), values);
            }
            return values;
        }

        #endregion

        /// <summary>
        /// Adds the Value of each DcItem, skipping null or empty values; a null list leaves the set
        /// unchanged and a null set gives a new empty one.
        /// </summary>
        internal HashSet<string> AddDCItems(List<DcItem> dataList, HashSet<string> values)
        {
            if (dataList == null || values == null)
            {
                return values ?? new HashSet<string>();
            }
            if (dataList.Any())
            {
                foreach (var item in dataList)
                {
                    values = this.AddStringValue(item.Value, values);
                }
            }
            return values;
        }

        /// <summary>
        /// Adds one value and returns the set, so callers can assign the result back to their
        /// variable. A null set is answered with a new empty set and the value is not added; null
        /// or empty strings are never added.
        /// </summary>
        internal HashSet<string> AddStringValue(string value, HashSet<string> values)
        {
            if (values == null)
            {
                return new HashSet<string>();
            }
            if (!string.IsNullOrEmpty(value))
            {
                values.Add(value);
            }
            return values;
        }

        /// <summary>
        /// Appends the names of the elements in the group keyed groupName, ordered by SortNo then
        /// Name, and skips names already in the list. Because values is a List, entries added
        /// earlier stay in front; it must not be null.
        /// </summary>
        internal List<string> AddGroupName(string groupName, Article article, List<string> values)
        {
            if (!article.Groups.IsEmpty)
            {
                // The group is found by an exact, case-sensitive comparison of the key with
                // groupName.
                var group = article.Groups.FirstOrDefault(g => g.Key == groupName).Value;
                // A group that has no elements leaves the list unchanged.
                if (group?.Elements != null)
                {
                    foreach (var element in group.Elements.OrderBy(e => e.Value.SortNo).ThenBy(e => e.Value.Name))
                    {
                        if (values.Contains(element.Value.Name) == false)
                        {
                            values.Add(element.Value.Name);
                        }
                    }
                }
            }
            return values;
        }

        #region Artikelfilter
        /// <summary>
        /// Narrows the articles step by step. Each recognized key hands the current list, the whole
        /// selection dictionary and a property selector to the matching ArticleFilter method, and
        /// the result becomes the input for the next key. The selectors and formatting mirror
        /// GetSearchValues, so picked values compare equal.
        /// </summary>
        public List<Article> FilterArticles(List<Article> articles, Dictionary<string, string> selectedSearchValues)
        {
            // Null arguments are logged as Fatal when logging is on and thrown as
            // ArgumentNullException. An empty dictionary skips the loop and returns the articles
            // as given.
            if (articles == null || selectedSearchValues == null)
            {
                var ex = new ArgumentNullException(ErrorMessages.ArgumentsNull);
                if (this._logging)
                {
                    this._logger.Fatal(ex);
                }
                throw ex;
            }

            // One ArticleFilter instance serves every criterion of this call.
            var filter = new ArticleFilter();
            
            for (int i = 0; i < selectedSearchValues.Keys.Count; i++)
            {
                // Only the first six keys in the dictionary's enumeration order (indexes 0 to 5)
                // are applied; any further selections are ignored without an error.
                if (i > 5)
                {
                    break;
                }
                // ElementAt walks the key collection from the start on each pass, which stays
                // short because at most six keys are applied.
                var key = selectedSearchValues.Keys.ElementAt(i);

                // Keys match regardless of case; each case passes its own lowercase criterion name
                // to the filter along with the full selection dictionary.
                switch (key.ToLower())
                {
                    #region Artikel-ArticleSearchAttribute
                    // 1. Artikel-ArticleSearchAttribute
                    case "article_name":
                        articles = filter.ByArticleData("article_name", selectedSearchValues, articles, a => a.Name);
                        break;
                    case "article_number":
                        articles = filter.ByArticleData("article_number", selectedSearchValues, articles, a => a.Number);
                        break;
                    case "article_eannumber":
                        articles = filter.ByArticleData("article_eannumber", selectedSearchValues, articles, a => a.EanNumber);
                        break;
                    case "article_mountingtype":
                        articles = filter.ByArticleData("article_mountingtype", selectedSearchValues, articles, a => a.MountingTypes.Select(x => x.MountingType));
                        break;
                    case "article_dclightdistribution":
                        articles = filter.ByArticleData("article_dclightdistribution", selectedSearchValues, articles, a => a.DCLightDistribution.Select(x => x.Value));
                        break;
                    case "article_dcmountingtype":
                        articles = filter.ByArticleData("article_dcmountingtype", selectedSearchValues, articles, a => a.DCMountingType.Select(x => x.Value));
                        break;
                    case "article_dcmountingplace":
                        articles = filter.ByArticleData("article_dcmountingplace", selectedSearchValues, articles, a => a.DCMountingPlace.Select(x => x.Value));
                        break;
                    case "article_dcadjustability":
                        articles = filter.ByArticleData("article_dcadjustability", selectedSearchValues, articles, a => a.DCAdjustability.Select(x => x.Value));
                        break;
                    case "article_dcshape":
                        articles = filter.ByArticleData("article_dcshape", selectedSearchValues, articles, a => a.DCShape.Select(x => x.Value));
                        break;
                    case "article_dcdesign":
                        // Reads DCShape, as article_dcshape does, matching the fall-through in
                        // GetSearchValues.
                        articles = filter.ByArticleData("article_dcdesign", selectedSearchValues, articles, a => a.DCShape.Select(x => x.Value));
                        break;
                    case "article_dcprotection":
                        articles = filter.ByArticleData("article_dcprotection", selectedSearchValues, articles, a => a.DCProtection.Select(x => x.Value));
                        break;
                    case "article_dccontrolable":
                        articles = filter.ByArticleData("article_dccontrolable", selectedSearchValues, articles, a => a.DCControlable.Select(x => x.Value));
                        break;
                    case "article_lightsourcename":
                        articles = filter.ByArticleData("article_lightsourcename", selectedSearchValues, articles, a => a.LightSourceName);
                        break;
                    case "article_lor":
                        // LOR is matched with a predicate, not a selector. It is true when any of
                        // the article's LOR values, scaled by 100 and formatted as in
                        // GetSearchValues, equals the selected string val; e.g. 0.5 matches "50".
                        articles = filter.ByBoolean("article_lor", selectedSearchValues, articles, (a, val) => a.Lor.Select(x => (x * 100).ToString(CultureInfo.CurrentCulture)).Any(x => x == val));
                        break;
                    case "article_lsapplication":
                        articles = filter.ByArticleData("article_lsapplication", selectedSearchValues, articles, a => a.Application.Select(x => x.Value));
                        break;
                    case "article_lsimpressionofsurface":
                        articles = filter.ByArticleData("article_lsimpressionofsurface", selectedSearchValues, articles, a => a.ImpressionOfSurface.Select(x => x.Value));
                        break;
                    case "article_producttypename":
                        // The whole ProductTypeName collection is handed to the filter, while
                        // GetSearchValues offers only its first entry.
                        articles = filter.ByArticleData("article_producttypename", selectedSearchValues, articles, a => a.ProductTypeName);
                        break;
                    case "article_nrlamps":
                        articles = filter.ByArticleData("article_nrlamps", selectedSearchValues, articles, a => a.NrLamps.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "article_nrleos":
                        articles = filter.ByArticleData("article_nrleos", selectedSearchValues, articles, a => a.NrLeos.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "article_ikrating":
                        articles = filter.ByArticleData("article_ikrating", selectedSearchValues, articles, a => a.IkRating);
                        break;
                    case "article_applianceclass":
                        articles = filter.ByArticleData("article_applianceclass", selectedSearchValues, articles, a => a.ApplianceClass);
                        break;
                    case "article_nominalvoltage":
                        articles = filter.ByArticleData("article_nominalvoltage", selectedSearchValues, articles, a => a.NominalVoltage);
                        break;
                    case "article_additionaltext1":
                        articles = filter.ByArticleData("article_additionaltext1", selectedSearchValues, articles, a => a.AdditionalInfos.FirstOrDefault(k => k.Key == "AdditionalText1").Value);
                        break;
                    case "article_flux":
                        articles = filter.ByArticleData("article_flux", selectedSearchValues, articles, a => a.Flux.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "article_totalflux":
                        articles = filter.ByArticleData("article_totalflux", selectedSearchValues, articles, a => a.TotalFlux.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "article_power":
                        articles = filter.ByArticleData("article_power", selectedSearchValues, articles, a => a.Power.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "article_totalpower":
                        // Reads Power, like article_power, matching the fall-through in
                        // GetSearchValues.
                        articles = filter.ByArticleData("article_totalpower", selectedSearchValues, articles, a => a.Power.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "article_descriptiontext":
                        // Only this method accepts article_descriptiontext; GetSearchValues throws
                        // for it.
                        articles = filter.ByArticleData("article_descriptiontext", selectedSearchValues, articles, a => a.DescriptionText.ToString(CultureInfo.CurrentCulture));
                        break;
                    #endregion
                    #region Gruppendaten
                    case "group1_name":
                        // Group criteria filter on the Name of group elements, with the group key
                        // passed in lowercase.
                        articles = filter.ByGroupElementData("group1", selectedSearchValues, articles, e => e.Name);
                        break;
                    case "group2_name":
                        articles = filter.ByGroupElementData("group2", selectedSearchValues, articles, e => e.Name);
                        break;
                    #endregion
                    #region Lampendaten
                    case "lamp_name":
                        // Lamp cases use the same selectors and formatting as the lamp cases in
                        // GetSearchValues.
                        articles = filter.ByLampData("lamp_name", selectedSearchValues, articles, l => l.Name);
                        break;
                    case "lamp_colortemperature":
                        articles = filter.ByLampData("lamp_colortemperature", selectedSearchValues, articles, l => l.ColorTemperature);
                        break;
                    case "lamp_power":
                        articles = filter.ByLampData("lamp_power", selectedSearchValues, articles, l => l.Power.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_dclamptype":
                        articles = filter.ByLampData("lamp_dclamptype", selectedSearchValues, articles, l => l.DCLampType);
                        break;
                    case "lamp_flux":
                        articles = filter.ByLampData("lamp_flux", selectedSearchValues, articles, l => l.Flux.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_ilcos":
                        articles = filter.ByLampData("lamp_ilcos", selectedSearchValues, articles, l => l.ILCOS);
                        break;
                    case "lamp_manufacturer":
                        articles = filter.ByLampData("lamp_manufacturer", selectedSearchValues, articles, l => l.Manufacturer);
                        break;
                    case "lamp_efficacy":
                        articles = filter.ByLampData("lamp_efficacy", selectedSearchValues, articles, l => l.Efficacy.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_socket":
                        articles = filter.ByLampData("lamp_socket", selectedSearchValues, articles, l => l.Socket);
                        break;
                    case "lamp_color":
                        articles = filter.ByLampData("lamp_color", selectedSearchValues, articles, l => l.Color);
                        break;
                    case "lamp_colorindex":
                        articles = filter.ByLampData("lamp_colorindex", selectedSearchValues, articles, l => l.ColorIndex.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_halfspreaddivergence":
                        articles = filter.ByLampData("lamp_halfspreaddivergence", selectedSearchValues, articles, l => l.HalfSpreadDivergence.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_utilityfrequency":
                        articles = filter.ByLampData("lamp_utilityfrequency", selectedSearchValues, articles, l => l.UtilityFrequency);
                        break;
                    case "lamp_integratedballast":
                        articles = filter.ByLampData("lamp_integratedballast", selectedSearchValues, articles, l => l.IntegratedBallast.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_requiredballast":
                        articles = filter.ByLampData("lamp_requiredballast", selectedSearchValues, articles, l => l.RequiredBallast.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_length":
                        articles = filter.ByLampData("lamp_length", selectedSearchValues, articles, l => l.Length.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_width":
                        articles = filter.ByLampData("lamp_width", selectedSearchValues, articles, l => l.Width.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_height":
                        articles = filter.ByLampData("lamp_height", selectedSearchValues, articles, l => l.Height.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_lifetime":
                        articles = filter.ByLampData("lamp_lifetime", selectedSearchValues, articles, l => l.LifeTime.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "lamp_voltage":
                        articles = filter.ByLampData("lamp_voltage", selectedSearchValues, articles, l => l.Voltage.ToString(CultureInfo.CurrentCulture));
                        break;
                    #endregion
                    #region Equipment
                    case "equipment_power":
                        articles = filter.ByEquipmentData("equipment_power", selectedSearchValues, articles, e => e.Power.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "equipment_nrlamps":
                        articles = filter.ByEquipmentData("equipment_nrlamps", selectedSearchValues, articles, e => e.NrLamps.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "equipment_nrlampsandname":
                        articles = filter.ByEquipmentData("equipment_nrlampsandname", selectedSearchValues, articles, e => e.NrLampsAndName);
                        break;
                    case "equipment_nrlampsandpower":
                        // Only Item1 of the tuple is compared, as in GetSearchValues; a missing
                        // tuple gives null.
                        articles = filter.ByEquipmentData("equipment_nrlampsandpower", selectedSearchValues, articles, e => e.NrLampsAndPower?.Item1.ToString(CultureInfo.CurrentCulture));
                        break;
                    case "equipment_nrlampsandnameandpower":
                        articles = filter.ByEquipmentData("equipment_nrlampsandnameandpower", selectedSearchValues, articles, e => e.NrLampsAndNameAndPower?.Item1.ToString(CultureInfo.CurrentCulture));
                        break;
                    #endregion
                    case "article_firstdataitemwithleosizeinmeter":
                        articles = filter.ByArticleData("article_firstdataitemwithleosizeinmeter", selectedSearchValues, articles, a => a.FirstDataItemWithLeoSizeInMeter);
                        break;
                    case "article_firstdataitemwithleosizeinmillimeter":
                        articles = filter.ByArticleData("article_firstdataitemwithleosizeinmillimeter", selectedSearchValues, articles, a => a.FirstDataItemWithLeoSizeInMillimeter);
                        break;
                    default:
                        // An unrecognized key throws after the earlier keys were applied, so no
                        // partly filtered list is returned.
                        this.ThrowSearchCriterionNotImplemented(key);
                        break;
                }
            }

            return articles;
        }

        #endregion

        /// <summary>
        /// Gathers every article's regions, removes repeats according to Region's own equality, and
        /// puts a "*" region with NodeId 0 and no UsedInArticles in front. An empty article list
        /// gives a list holding only "*"; a null one makes SelectMany throw ArgumentNullException.
        /// </summary>
        public List<Region> GetRegions(List<Article> articles)
        {
            var regions = articles.SelectMany(a => a.Regions).Distinct().ToList();
            regions.Insert(0, new Region()
            {
                Name = "*",
                NodeId = 0,
                UsedInArticles = null
            });

            return regions;
        }

        /// <summary>
        /// Never returns: it logs at Error level when logging is on and then throws, so the break
        /// after each call in the switches is never reached.
        /// </summary>
        private void ThrowSearchCriterionNotImplemented(string criterion)
        {
            // The message comes from a resource format string that has the criterion text
            // inserted.
            var ex = new SearchCriteriaNotImplementedException(string.Format(ErrorMessages.SearchCriterionNotImplemented, criterion));
            if (this._logging)
            {
                this._logger.Error(ex);
            }
            throw ex;
        }

        /// <summary>
        /// Nested in SearchEngine, so callers catch it as
        /// SearchEngine.SearchCriteriaNotImplementedException.
        /// </summary>
        public class SearchCriteriaNotImplementedException : Exception
        {
            public SearchCriteriaNotImplementedException()
            {
            }

            public SearchCriteriaNotImplementedException(string message)
                : base(message)
            {
            }
        }
    }
}
