using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Landeno.PlugInComponents.Model;
using ZipDeCompressor;

namespace Landeno.PlugInComponents
{
    /// <summary>
    /// Builds the plug-in's article graph from a search table zip (SearchTable(lcid).zip beside the
    /// catalogue database: the table's schema and rows as DataTable XML). Each row holds one value of
    /// one part of an article: ProductPart names the part (Article, Lamp, Equipment, Region,
    /// Group1..Group10), Category the member of the part (for example Article/Name or Lamp/Power, the
    /// names the plug-in's search criteria are written in), and Value, NumericValue and Id the value
    /// by its type. ParentId is the node id of the part the row belongs to (the article itself for
    /// article rows, the lamp, equipment, region or group element otherwise).
    /// </summary>
    public class ArticleStructureGenerator
    {
        private readonly string _searchTableZipPath;

        public ConcurrentDictionary<int, Article> Articles { get; private set; }

        public ConcurrentDictionary<int, Region> Regions { get; private set; }

        public ConcurrentDictionary<string, Group> Groups { get; private set; }

        /// <summary>
        /// Raised once all rows are read and the dictionaries hold the new structure.
        /// </summary>
        public event Action StructureCreated;

        public ArticleStructureGenerator(string searchTableZipPath)
        {
            _searchTableZipPath = searchTableZipPath;
            Articles = new ConcurrentDictionary<int, Article>();
            Regions = new ConcurrentDictionary<int, Region>();
            Groups = new ConcurrentDictionary<string, Group>();
        }

        /// <summary>
        /// Reads the zip and builds the structure, on a worker thread when inBackground is set.
        /// </summary>
        public void ReadArticles(bool inBackground)
        {
            if (inBackground)
                Task.Run(() => CreateStructure());
            else
                CreateStructure();
        }

        private void CreateStructure()
        {
            var table = ReadSearchTable();
            var articles = new ConcurrentDictionary<int, Article>();
            var regions = new ConcurrentDictionary<int, Region>();
            var groups = new ConcurrentDictionary<string, Group>();
            var lamps = new Dictionary<int, Lamp>();
            var equipments = new Dictionary<int, Equipment>();

            foreach (DataRow row in table.Rows)
            {
                var article = articles.GetOrAdd(Convert.ToInt32(row["ArticleNodeId"]), NewArticle);
                var part = row["ProductPart"].ToString();
                var category = row["Category"].ToString();
                var parentId = row["ParentId"] == DBNull.Value ? article.NodeId : Convert.ToInt32(row["ParentId"]);

                if (part.Equals("Article", StringComparison.OrdinalIgnoreCase))
                {
                    SetMember(article, category, row);
                }
                else if (part.Equals("Lamp", StringComparison.OrdinalIgnoreCase))
                {
                    if (!lamps.TryGetValue(parentId, out var lamp))
                        lamps[parentId] = lamp = Initialise(new Lamp { NodeId = parentId });
                    if (!article.Lamps.Contains(lamp))
                    {
                        article.Lamps.Add(lamp);
                        lamp.UsedInArticles.Add(article);
                    }
                    SetMember(lamp, category, row);
                }
                else if (part.Equals("Equipment", StringComparison.OrdinalIgnoreCase))
                {
                    if (!equipments.TryGetValue(parentId, out var equipment))
                        equipments[parentId] = equipment = Initialise(new Equipment { NodeId = parentId, UsedInArticle = article });
                    if (!article.Equipments.Contains(equipment))
                        article.Equipments.Add(equipment);
                    SetMember(equipment, category, row);
                }
                else if (part.Equals("Region", StringComparison.OrdinalIgnoreCase))
                {
                    var region = regions.GetOrAdd(parentId, id => Initialise(new Region { NodeId = id }));
                    region.Name = row["Value"].ToString();
                    if (!article.Regions.Contains(region))
                    {
                        article.Regions.Add(region);
                        region.UsedInArticles.Add(article);
                    }
                }
                else if (part.StartsWith("Group", StringComparison.OrdinalIgnoreCase))
                {
                    var groupName = "Group" + part.Substring(5);
                    var group = groups.GetOrAdd(groupName, name => new Group { Name = name, Elements = new ConcurrentDictionary<int, GroupElement>() });
                    var element = group.Elements.GetOrAdd(parentId, id => Initialise(new GroupElement { NodeId = id }));
                    var articleGroup = article.Groups.GetOrAdd(groupName, name => new Group { Name = name, Elements = new ConcurrentDictionary<int, GroupElement>() });
                    articleGroup.Elements[parentId] = element;
                    if (!element.UsedInArticles.Contains(article))
                        element.UsedInArticles.Add(article);
                    SetMember(element, category, row);
                }
            }

            Articles = articles;
            Regions = regions;
            Groups = groups;
            StructureCreated?.Invoke();
        }

        /// <summary>
        /// The zip holds SearchTableSchema(lcid).xml and SearchTable(lcid).xml; the schema is read
        /// first so the rows keep their column types.
        /// </summary>
        private DataTable ReadSearchTable()
        {
            var folder = Path.Combine(Path.GetTempPath(), "SearchTable-" + Guid.NewGuid());
            try
            {
                Directory.CreateDirectory(folder);
                if (!DeCompressor.DecompressToDirectory(_searchTableZipPath, folder, out var files))
                    throw new InvalidDataException("The search table " + _searchTableZipPath + " could not be unpacked.");

                var table = new DataTable();
                table.ReadXmlSchema(files.Single(f => Path.GetFileName(f).StartsWith("SearchTableSchema(", StringComparison.OrdinalIgnoreCase)));
                table.ReadXml(files.Single(f => Path.GetFileName(f).StartsWith("SearchTable(", StringComparison.OrdinalIgnoreCase)));
                return table;
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        private static Article NewArticle(int nodeId)
        {
            return Initialise(new Article { NodeId = nodeId });
        }

        /// <summary>
        /// Gives every list and dictionary of the part an empty instance: the search and the result
        /// list read them without null checks.
        /// </summary>
        private static T Initialise<T>(T part)
        {
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanWrite && p.GetValue(part) == null))
            {
                var type = property.PropertyType;
                if (type.IsGenericType && (typeof(IList).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type)))
                    property.SetValue(part, Activator.CreateInstance(type));
            }
            return part;
        }

        /// <summary>
        /// Sets the member the category names (case-insensitive; DCControllable is the model's
        /// DCControlable, AdditionalTextN goes into AdditionalInfos). Lists get the row's value added.
        /// </summary>
        private static void SetMember(object part, string category, DataRow row)
        {
            var text = row["Value"] == DBNull.Value ? null : row["Value"].ToString();
            var number = row["NumericValue"] == DBNull.Value ? (double?)null : Convert.ToDouble(row["NumericValue"]);
            var id = row["Id"] == DBNull.Value ? (int?)null : Convert.ToInt32(row["Id"]);

            if (category.StartsWith("AdditionalText", StringComparison.OrdinalIgnoreCase) && part is IHaveAdditionalInfos withInfos)
            {
                withInfos.AdditionalInfos["AdditionalText" + category.Substring(14)] = text;
                return;
            }

            var name = category.Equals("DCControllable", StringComparison.OrdinalIgnoreCase) ? "DCControlable" : category;
            var property = part.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null)
                return;

            var type = property.PropertyType;
            if (type == typeof(string))
                property.SetValue(part, text ?? number?.ToString() ?? id?.ToString());
            else if (type == typeof(int))
                property.SetValue(part, id ?? (int)(number ?? double.Parse(text, CultureInfo.InvariantCulture)));
            else if (type == typeof(double))
                property.SetValue(part, number ?? double.Parse(text, CultureInfo.InvariantCulture));
            else if (type == typeof(bool))
                property.SetValue(part, (number ?? id ?? double.Parse(text, CultureInfo.InvariantCulture)) != 0);
            else if (type == typeof(Tuple<string, double>))
                property.SetValue(part, Tuple.Create(text, number ?? 0));
            else if (type == typeof(List<string>))
                ((List<string>)property.GetValue(part)).Add(text);
            else if (type == typeof(List<double>))
                ((List<double>)property.GetValue(part)).Add(number ?? double.Parse(text, CultureInfo.InvariantCulture));
            else if (type == typeof(List<DcItem>))
                ((List<DcItem>)property.GetValue(part)).Add(new DcItem(text, id ?? 0));
            else if (type == typeof(List<LumSearchAttribute>))
                ((List<LumSearchAttribute>)property.GetValue(part)).Add(new LumSearchAttribute(text, id ?? 0));
            else if (type == typeof(List<Mounting>))
                ((List<Mounting>)property.GetValue(part)).Add(new Mounting { MountingType = text, MountingTypeId = id ?? 0 });
        }
    }
}
