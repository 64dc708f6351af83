/*
 * Loads the catalogue's search table into in-memory dictionaries for the rest of the program.
 * RunStructureGenerator creates the DBA from PathToDatabase if none was set, and builds the search
 * table when it is empty. Then, on a background task, it reads every row of one language. Each row
 * is attached to its article, lamp, region or group element by its product part, and SetValue
 * writes it into the member its category names. The dictionaries are only added to, never cleared,
 * and are complete only once SearchTableParsed has been raised.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Landeno.Data.OleDatabases;
using Landeno.Infrastructure.Logging;
using Landeno.PlugInComponents;
using Landeno.PlugInComponents.Model;
using SearchTableWorks;
using SearchTableWorksEnums;
using DbaConnectionScope = Structure.DbaConnectionScope;
using DBA = Structure.DBA;
using ULDEngine = Structure.ULDEngine;

namespace Landeno.Fennorix.Catalogue.Services
{
    /// <summary>
    /// The catalogue data of the program: the database (Catalogue.dxb beside the program unless
    /// PathToDatabase is set) through Structure's DBA, and the article structure generated from its
    /// search table. The search table is built with the program's profile when the database holds
    /// none; its rows (article, product part, category, value, owner id) in the UI language, else in the
    /// base language 0, become the articles with their lamps and group elements.
    /// </summary>
    public class DatabaseAccessService : IDatabaseAccessService
    {
        /// <summary>
        /// Combined with the program's base directory in the constructor. Set PathToDatabase before
        /// RunStructureGenerator, since both the DBA and the search table build read it there.
        /// </summary>
        private const string DatabaseFileName = "Catalogue.dxb";

        /// <summary>Search table categories that fill a member of another name.</summary>
        private static readonly Dictionary<string, string> MemberOfCategory = new Dictionary<string, string>
        {
            { "Names", "Name" }, { "CategoryMasterLight", "Name" }, { "GroupNames", "Name" }, { "Numbers", "Number" },
            { "DateIdentifier", "Number" }, { "FNumber", "Ldc" }, { "GroupOrderSymbols", "SortNo" },
            { "LuminairePicture", "Picture" }, { "LuminaireImage", "Picture" }, { "OriginalPicture", "Picture" },
            { "DCMountingType", "MountingTypes" }, { "MountingType", "MountingTypes" },
            { "ColourTemperature", "ColorTemperature" }, { "ColourIndexRa", "ColorIndex" },
            { "LampColour", "Color" }, { "Colour", "Color" }
        };

        private readonly ILogger _logger;

        /// <summary>
        /// Keyed by ArticleNodeId. Lamps, regions and group elements are keyed by the row's
        /// ParentId, so an object reached from several articles is one shared instance.
        /// </summary>
        public ConcurrentDictionary<int, Article> Articles { get; } = new ConcurrentDictionary<int, Article>();
        public ConcurrentDictionary<int, Lamp> Lamps { get; } = new ConcurrentDictionary<int, Lamp>();
        /// <summary>
        /// Keyed by product part names starting with "Group". Each article holds its own Group
        /// objects of the same names, which share these GroupElement instances.
        /// </summary>
        public ConcurrentDictionary<string, Group> Groups { get; } = new ConcurrentDictionary<string, Group>();
        public ConcurrentDictionary<int, Leo> Leos { get; } = new ConcurrentDictionary<int, Leo>();
        public ConcurrentDictionary<int, Region> Regions { get; } = new ConcurrentDictionary<int, Region>();
        public string PathToDatabase { get; set; }
        /// <summary>
        /// Created in RunStructureGenerator only while still null, so a DBA set beforehand is kept;
        /// the connection it opens stays open afterwards.
        /// </summary>
        public DBA Dba { get; set; }

        public event Action SearchTableParsed;

        public DatabaseAccessService(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.CreateForType<DatabaseAccessService>();
            PathToDatabase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DatabaseFileName);
        }

        /// <summary>
        /// Runs in the background and raises SearchTableParsed when done; a failure is logged and
        /// leaves the dictionaries as far as they got.
        /// </summary>
        public void RunStructureGenerator(byte[] searchTableProfile)
        {
            var profile = SearchTableProfile.CreateFromBinary(searchTableProfile);
            // The profile and the UI language are taken on the calling thread, because inside
            // Task.Run the pool thread's UI culture would be used instead.
            var languageId = Thread.CurrentThread.CurrentUICulture.LCID;
            Dba = Dba ?? new DBA(PathToDatabase);

            Task.Run(() =>
            {
                // Counting without a language looks at all rows, so only a completely empty table
                // triggers a build.
                if (CountRows(null) == 0)
                {
                    // The continuation starts its own task, so the generation doesn't run inside
                    // the worker's completion event.
                    BuildSearchTable(profile, () => Task.Run(() => GenerateStructureAndRaise(languageId)));
                }
                else
                {
                    GenerateStructureAndRaise(languageId);
                }
            });
        }

        private void GenerateStructureAndRaise(int languageId)
        {
            try
            {
                // The connection stays open for the program's readers (files, ULD export, labels).
                if (Dba.State != ConnectionState.Open)
                {
                    Dba.OpenDBConnection();
                }

                // When the UI language has no rows, the base language 0 is read; if that has none
                // either, no row is read and the dictionaries stay as they were.
                GenerateStructure(CountRows(languageId) > 0 ? languageId : 0);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Could not read the search table of " + PathToDatabase);
            }

            // Raised after success and after a logged failure alike, so subscribers can't tell
            // from it whether the data is complete.
            SearchTableParsed?.Invoke();
        }

        public byte[] GetFileContentById(int pictureId)
        {
            // Reads within a DbaConnectionScope, as every query in this class does.
            using (var scope = new DbaConnectionScope(Dba))
            {
                return scope.Dba.GetFile(pictureId, true).BinaryContent;
            }
        }

        public void SaveAsUld(Structure.Article structureArticle, string fileName)
        {
            ULDEngine.SaveAsUld(structureArticle, fileName);
        }

        /// <summary>
        /// Builds the search table with the profile; the continuation runs once the manager is done
        /// with the database, or at once when the build could not start.
        /// </summary>
        private void BuildSearchTable(SearchTableProfile profile, Action continuation)
        {
            var manager = new SearchTableManager(PathToDatabase, string.Empty, profile.SearchTableType);
            // The log line shows the error's message when the build failed, and otherwise the
            // manager's result.
            manager.OnFinished += (sender, e) => _logger.Info("Search table of " + PathToDatabase + " built: " + (e.Error?.Message ?? e.Result));
            // Subscribed after the manager's own handler, so this runs once it has closed and compacted the database.
            manager.BackgroundWorker.RunWorkerCompleted += (sender, e) => continuation();
            if (manager.BuildSearchTableInDb(profile.Languages, profile.Criteria, profile.Settings, true, false) != NonQueryResult.Success)
            {
                // When the build can't start, the continuation runs at once, reads the still-empty
                // table and so raises SearchTableParsed with nothing added.
                continuation();
            }
        }

        private int CountRows(int? languageId)
        {
            using (var scope = new DbaConnectionScope(Dba))
            {
                var table = languageId == null
                    ? scope.Dba.ExecuteDBQuery("SELECT COUNT(*) FROM SearchTable")
                    : scope.Dba.ExecuteDBQuery("SELECT COUNT(*) FROM SearchTable WHERE LanguageId = [LanguageId:]", LanguageParameter(languageId.Value));
                // COUNT(*) yields one row with one value, and Convert accepts whatever numeric
                // type the provider returns.
                return Convert.ToInt32(table.Rows[0][0], CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The parameter name matches the [LanguageId:] placeholder used in the queries.
        /// </summary>
        private static OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> LanguageParameter(int languageId)
        {
            return new OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter>
            {
                new OleDatabaseCommandParameter("LanguageId", OleDbType.Integer, languageId)
            };
        }

        private void GenerateStructure(int languageId)
        {
            DataTable rows;
            using (var scope = new DbaConnectionScope(Dba))
            {
                // Rows are ordered by article and owner, so all rows of one object arrive
                // together. The whole table is loaded before processing, which runs after the
                // scope has ended.
                rows = scope.Dba.ExecuteDBQuery(
                    "SELECT ArticleNodeId, ProductPart, Category, [Value], NumericValue, Id, ParentId FROM SearchTable WHERE LanguageId = [LanguageId:] ORDER BY ArticleNodeId, ParentId",
                    LanguageParameter(languageId));
            }

            foreach (DataRow row in rows.Rows)
            {
                var article = Articles.GetOrAdd(Convert.ToInt32(row["ArticleNodeId"], CultureInfo.InvariantCulture), NewArticle);
                var part = Convert.ToString(row["ProductPart"], CultureInfo.InvariantCulture);
                var category = Convert.ToString(row["Category"], CultureInfo.InvariantCulture);
                // A row holds its value as text, number or id (file ids, indices); ParentId is its owner.
                var value = new[] { row["Value"], row["NumericValue"], row["Id"] }
                    .Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).FirstOrDefault(v => v.Length > 0) ?? string.Empty;
                // A missing ParentId becomes 0, so all such rows of one part share a single object
                // with id 0. The value above is the first non-empty text among Value, NumericValue
                // and Id: a null Value with NumericValue 12.5 gives "12.5".
                var id = row["ParentId"] == DBNull.Value ? 0 : Convert.ToInt32(row["ParentId"], CultureInfo.InvariantCulture);

                // Parts are compared with the enum member names, case-sensitively; a part that
                // matches none of them and doesn't start with "Group" is skipped.
                if (part == nameof(ProductParts.Luminaire))
                {
                    SetValue(article, category, value);
                }
                else if (part == nameof(ProductParts.Lamp))
                {
                    // A lamp is linked both ways, from the article and back. Every category of a
                    // lamp arrives as its own row, so AddOnce keeps each link single.
                    var lamp = Lamps.GetOrAdd(id, lampId => new Lamp { NodeId = lampId, UsedInArticles = new List<Article>(), AdditionalInfos = new Dictionary<string, string>() });
                    AddOnce(article.Lamps, lamp);
                    AddOnce(lamp.UsedInArticles, article);
                    SetValue(lamp, category, value);
                }
                else if (part == nameof(ProductParts.Region))
                {
                    // Regions get no link back to their articles.
                    var region = Regions.GetOrAdd(id, regionId => new Region { NodeId = regionId });
                    AddOnce(article.Regions, region);
                    SetValue(region, category, value);
                }
                else if (part.StartsWith("Group", StringComparison.Ordinal))
                {
                    var element = NewGroup(Groups, part).Elements.GetOrAdd(id, elementId => new GroupElement
                    {
                        NodeId = elementId,
                        UsedInArticles = new List<BaseArticle>(),
                        AdditionalInfos = new Dictionary<string, string>()
                    });
                    // The article's own group of this name stores the same element instance as the
                    // global group, so values set later show in both.
                    NewGroup(article.Groups, part).Elements[id] = element;
                    AddOnce(element.UsedInArticles, article);
                    SetValue(element, category, value);
                }
            }
        }

        private static Group NewGroup(ConcurrentDictionary<string, Group> groups, string name)
        {
            return groups.GetOrAdd(name, groupName => new Group { Name = groupName, Elements = new ConcurrentDictionary<int, GroupElement>() });
        }

        private static Article NewArticle(int nodeId)
        {
            // Every list and dictionary is created here, so AddOnce and SetValue never meet null
            // in them; Leos starts empty and is not filled by this class.
            return new Article
            {
                NodeId = nodeId,
                Groups = new ConcurrentDictionary<string, Group>(),
                AdditionalInfos = new Dictionary<string, string>(),
                Lamps = new List<Lamp>(),
                Regions = new List<Region>(),
                Leos = new List<Leo>(),
                Accessories = new List<Accessory>(),
                MountingTypes = new List<Mounting>(),
                DCProtection = new List<DcItem>(),
                DCLightDistribution = new List<DcItem>(),
                Application = new List<LumSearchAttribute>(),
                IntegratedSensors = new List<LumSearchAttribute>(),
                LumDistType = new List<string>()
            };
        }

        private static void AddOnce<T>(List<T> list, T item)
        {
            // Contains uses equality as the type defines it, which recognises the shared instances
            // from the dictionaries; each check scans the whole list.
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Puts one value into the member the category names: additional infos under their key,
        /// texts and numbers as they are, list members get one more item.
        /// </summary>
        private static void SetValue(object target, string category, string value)
        {
            // A category starting with "Additional" is stored under its full name, and a repeated
            // category replaces the earlier value. Targets without IHaveAdditionalInfos go on to
            // the property lookup below.
            if (category.StartsWith("Additional", StringComparison.Ordinal) && target is IHaveAdditionalInfos infos)
            {
                (infos.AdditionalInfos ?? (infos.AdditionalInfos = new Dictionary<string, string>()))[category] = value;
                return;
            }

            // MemberOfCategory maps categories to public properties of another name: "Numbers" and
            // "DateIdentifier" both fill Number, and the row read later wins. Other categories
            // must match a property name exactly, and unknown or read-only properties are ignored.
            var property = target.GetType().GetProperty(MemberOfCategory.TryGetValue(category, out var member) ? member : category);
            if (property == null || !property.CanWrite)
            {
                return;
            }

            // Ints are parsed as doubles and truncated, so "12.7" gives 12. An empty or
            // non-numeric value throws and ends the whole read in GenerateStructureAndRaise. Bools
            // are true for "1" or "true" in any case, and false otherwise.
            var type = property.PropertyType;
            if (type == typeof(string))
                property.SetValue(target, value);
            else if (type == typeof(int))
                property.SetValue(target, (int)double.Parse(value, CultureInfo.InvariantCulture));
            else if (type == typeof(double))
                property.SetValue(target, double.Parse(value, CultureInfo.InvariantCulture));
            else if (type == typeof(bool))
                property.SetValue(target, value == "1" || bool.TryParse(value, out var flag) && flag);
            else if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                // An existing list is reused; otherwise one is created and stored. Each row adds
                // one item, duplicates included, and lists of other item types get nothing.
                var list = (IList)(property.GetValue(target) ?? Activator.CreateInstance(type));
                property.SetValue(target, list);
                var itemType = type.GetGenericArguments()[0];
                if (itemType == typeof(string))
                    list.Add(value);
                else if (itemType == typeof(DcItem))
                    list.Add(new DcItem(value));
                else if (itemType == typeof(LumSearchAttribute))
                    list.Add(new LumSearchAttribute(value));
                else if (itemType == typeof(Mounting))
                    list.Add(new Mounting { MountingType = value });
            }
        }
    }
}
